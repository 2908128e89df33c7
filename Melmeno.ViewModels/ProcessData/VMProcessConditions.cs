/*
 * View model for a dialog that edits a gas composition and the process conditions for pressure and
 * temperature, and shows AGA-based results calculated from them. The constructor copies the
 * supplied GasComposition and ProcessConditions into local proxies, so edits stay inside this view
 * model until an accept or save writes them back through AcceptGasCompositionData. Whenever the
 * pressure, the temperature or a complete 100 % composition changes, CalculateAGAProperties
 * recomputes the speed of sound, compressibility, density and viscosity from Aga8Compositions and
 * the settings. Load and save go through the MGas model and a file dialog, and normalization
 * scales the mole percentages to a total of 100 when the sum is within half a percent of it.
 */
namespace Melmeno.ViewModels.ProcessData
{
    using System;
    using System.IO;
    using System.Linq;
    using Midafen.MVVM;
    using Midafen.MVVM.Enums;
    using Melmeno.Common;
    using Melmeno.Common.Constants;
    using Melmeno.Common.DebugLog;
    using Melmeno.Common.Enums;
    using Melmeno.Common.GasData;
    using Melmeno.Common.Maths;
    using Melmeno.Common.ProcessData;
    using Melmeno.Common.SettingsData;
    using Melmeno.ModelInterface;
    using Melmeno.ViewModels.GasData;
    using Gas = Melmeno.ViewModels.GasData.Gas;
    
    /// <summary>
    /// View model for the process data gas composition.
    /// </summary>
    public class VMProcessConditions : ViewModelBase
    {
        // Holds settings and gascomposition for model
        private readonly ProcessConditions mCurrentProcessConditions;
        /// <summary>
        /// The composition, conditions and settings passed to the constructor;
        /// AcceptGasCompositionData writes the edited values back into these instances, and the
        /// settings supply atmospheric pressure and unit for the AGA calls.
        /// </summary>
        private readonly GasComposition mCurrentGasComposition;
        private readonly Settings mCurrentSettings;

        // Model
        private readonly IGasComposition mGasCompositionModel;

        // Local proxies
        private GasList mGasComposition;
        /// <summary>
        /// Working copies of the process conditions; they are copied back to
        /// mCurrentProcessConditions only in AcceptGasCompositionData.
        /// </summary>
        private double mProcessPressure;
        private double mProcessTemperature;
        private double mBasePressure;
        private double mBaseTemperature;
        private double mCombTemperature;
        /// <summary>
        /// Results of CalculateAGAProperties, held for display and not written back to any model
        /// object.
        /// </summary>
        private double mAGA10VOS;
        private double mAGA8LineCompressibility;
        private double mAGA8LineDensity;
        private double mViscosityCalculated;

        /// <summary>
        /// Text the view binds to; each string setter parses its value and pushes it into the
        /// matching numeric property.
        /// </summary>
        private string mProcessPressureString;
        private string mProcessTemperatureString;
        private string mBasePressureString;
        private string mBaseTemperatureString;
        private string mCombTemperatureString;

        /// <summary>
        /// Gets the gas composition
        /// </summary>
        public GasList GasComposition
        {
            get
            {
                return this.mGasComposition;
            }

            set
            {
                // Replacing the list raises notifications for the list and for Total, because
                // Total is derived from whatever list is current.
                this.mGasComposition = value;
                this.NotifyPropertyChanged("GasComposition");
                this.NotifyPropertyChanged("Total");

                // Only calculate AGAProperties when component contains all
                // gas and have the correct total
                if (this.GasComposition.Count == this.mCurrentGasComposition.Gases.Count())
                {
                    // Total is rounded to two decimals, so an exact comparison with 100 still
                    // matches a sum such as 99.999999 after normalization, since it rounds to
                    // 100.00.
                    if (this.Total == 100)
                    {
                        this.CalculateAGAProperties();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the total percentage gas.
        /// </summary>
        public double Total
        {
            get
            {
                // Sums MolPct over every gas, starting from 0.0, so an empty list gives 0.
                double total = this.mGasComposition.Aggregate(0.0, (current, gas) => current + gas.MolPct);
                // Rounding to two decimals makes the equality checks against 100 reliable: for
                // example 33.333 + 33.333 + 33.3339 = 100.0009, which rounds to 100.
                total = Math.Round(total, 2);

                return total;
            }
        }

        /// <summary>
        /// Gets or sets Symbols for different languages
        /// </summary>
        public Symbols Symbols { get; private set; }

        /// <summary>
        /// Gets or sets the process pressure
        /// </summary>
        public double ProcessPressure
        {
            get
            {
                return this.mProcessPressure;
            }

            set
            {
                // Unlike the composition path, this recalculates with no check on gas count or
                // total, so results are computed from whatever composition is present.
                this.mProcessPressure = value;
                this.CalculateAGAProperties();
                this.NotifyPropertyChanged("ProcessPressure");
            }
        }

        /// <summary>
        /// Gets or sets the process pressure string
        /// </summary>
        public string ProcessPressureString
        {
            get
            {
                return this.mProcessPressureString;
            }

            set
            {
                this.mProcessPressureString = value;
                this.ProcessPressure = Convert.ToDouble(value);
                this.NotifyPropertyChanged("ProcessPressureString");
            }
        }

        /// <summary>
        /// Gets or sets the process temperature
        /// </summary>
        public double ProcessTemperature
        {
            get
            {
                return this.mProcessTemperature;
            }

            set
            {
                this.mProcessTemperature = value;
                this.CalculateAGAProperties();
                this.NotifyPropertyChanged("ProcessTemperature");
            }
        }

        /// <summary>
        /// Gets or sets the process temperature string
        /// </summary>
        public string ProcessTemperatureString
        {
            get
            {
                return this.mProcessTemperatureString;
            }

            set
            {
                this.mProcessTemperatureString = value;
                // Same parse order as ProcessPressureString; a successful parse goes through the
                // ProcessTemperature setter and triggers a recalculation.
                this.ProcessTemperature = Convert.ToDouble(value);
                this.NotifyPropertyChanged("ProcessTemperatureString");
            }
        }

        /// <summary>
        /// Gets or sets the base pressure
        /// </summary>
        public double BasePressure
        {
            get
            {
                return this.mBasePressure;
            }

            set
            {
                // Base pressure is not an input to CalculateAGAProperties, so no recalculation
                // happens here; it is only carried back in AcceptGasCompositionData.
                this.mBasePressure = value;
                this.NotifyPropertyChanged("BasePressure");
            }
        }

        /// <summary>
        /// Gets or sets the base pressure string
        /// </summary>
        public string BasePressureString
        {
            get
            {
                return this.mBasePressureString;
            }

            set
            {
                this.mBasePressureString = value;
                // Parses with the current culture; a parse failure leaves BasePressure unchanged
                // while the new text is already stored.
                this.BasePressure = Convert.ToDouble(value);
                this.NotifyPropertyChanged("BasePressureString");
            }
        }

        /// <summary>
        /// Gets or sets the base temperature
        /// </summary>
        public double BaseTemperature
        {
            get
            {
                return this.mBaseTemperature;
            }

            set
            {
                // Like BasePressure, this value does not feed the AGA calculations and is only
                // written back on accept.
                this.mBaseTemperature = value;
                this.NotifyPropertyChanged("BaseTemperature");
            }
        }

        /// <summary>
        /// Gets or sets the base temperature string
        /// </summary>
        public string BaseTemperatureString
        {
            get
            {
                return this.mBaseTemperatureString;
            }

            set
            {
                this.mBaseTemperatureString = value;
                this.BaseTemperature = Convert.ToDouble(value);
                this.NotifyPropertyChanged("BaseTemperatureString");
            }
        }

        /// <summary>
        /// Gets or sets the comparison temperature
        /// </summary>
        public double CombTemperature
        {
            get
            {
                return this.mCombTemperature;
            }

            set
            {
                // Not used by the AGA calculations; it is copied to the process conditions on
                // accept.
                this.mCombTemperature = value;
                this.NotifyPropertyChanged("CombTemperature");
            }
        }

        /// <summary>
        /// Gets or sets the comparison temperature string
        /// </summary>
        public string CombTemperatureString
        {
            get
            {
                return this.mCombTemperatureString;
            }

            set
            {
                this.mCombTemperatureString = value;
                this.CombTemperature = Convert.ToDouble(value);
                this.NotifyPropertyChanged("CombTemperatureString");
            }
        }

        /// <summary>
        /// Gets or sets the AGA10VOS
        /// </summary>
        public double AGA10VOS
        {
            get
            {
                return this.mAGA10VOS;
            }

            set
            {
                // Set by CalculateAGAProperties; each assignment raises its own notification so
                // the bound display refreshes.
                this.mAGA10VOS = value;
                this.NotifyPropertyChanged("AGA10VOS");
            }
        }
        
        /// <summary>
        /// Gets or sets the AGA8 line compressibility
        /// </summary>
        public double AGA8LineCompressibility
        {
            get
            {
                return this.mAGA8LineCompressibility;
            }

            set
            {
                this.mAGA8LineCompressibility = value;
                this.NotifyPropertyChanged("AGA8LineCompressibility");
            }
        }

        /// <summary>
        /// Gets or sets the AGA8 calculated line density
        /// </summary>
        public double AGA8LineDensity
        {
            get
            {
                return this.mAGA8LineDensity;
            }

            set
            {
                this.mAGA8LineDensity = value;
                this.NotifyPropertyChanged("AGA8LineDensity");
            }
        }

        /// <summary>
        /// Gets or sets the viscosity
        /// </summary>
        public double  ViscosityCalculated
        {
            get
            {
                return this.mViscosityCalculated;
            }

            set
            {
                this.mViscosityCalculated = value;
                this.NotifyPropertyChanged("ViscosityCalculated");
            }
        }

        /// <summary>
        /// Gets or sets the commands
        /// </summary>
        public ViewModelCommand Save { get; set; }

        /// <summary>
        /// Gets or sets the commands
        /// </summary>
        public ViewModelCommand Load { get; set; }

        /// <summary>
        /// Gets or sets the commands
        /// </summary>
        public ViewModelCommand Accept { get; set; }

        /// <summary>
        /// Gets or sets the commands
        /// </summary>
        public ViewModelCommand Normalize { get; set; }

        /// <summary>
        /// Gets or sets the commands
        /// </summary>
        public ViewModelCommand Close { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="VMProcessConditions"/> class.
        /// </summary>
        /// <param name="gasComposition">The current gas composition</param>
        /// <param name="processConditions">The current process conditions</param>
        /// <param name="settings">The current settings</param>
        /// <param name="symbols">The symbols</param>
        public VMProcessConditions(
            GasComposition gasComposition, 
            ProcessConditions processConditions,
            Settings settings,
            Symbols symbols)
        {
            // Any exception during construction is logged and swallowed, which can leave the view
            // model partly initialised, for example without commands or gases.
            try
            {
                // Instantiate classes
                this.mCurrentGasComposition = gasComposition;
                this.mCurrentSettings = settings;
                this.mCurrentProcessConditions = processConditions;

                // The gas model is created here rather than passed in; Load and Save on it are the
                // only file access in this class.
                this.mGasCompositionModel = new Melmeno.GasModel.MGas();
                this.Symbols = symbols;

                // Instantiate commands
                this.Save = new ViewModelCommand(this.SaveGasComposition);
                // Each command wraps a private handler that ignores the command parameter.
                this.Load = new ViewModelCommand(this.LoadGasComposition);
                this.Accept = new ViewModelCommand(this.AcceptGasComposition);
                this.Normalize = new ViewModelCommand(this.NormalizeGasComponents);
                this.Close = new ViewModelCommand(this.CloseVMGas);

                // Prepare the gases in viewmodel
                this.GasComposition = new GasList();
                // Subscribing before the gases are added lets GasListUpdated recalculate totals
                // and AGA results as the list changes.
                this.GasComposition.GasUpdated += this.GasListUpdated;

                // Each model gas is copied into a new view Gas, so edits in the dialog do not
                // touch mCurrentGasComposition until it is accepted.
                for (int i = 0; i < this.mCurrentGasComposition.Gases.Count(); i++)
                {
                    this.GasComposition.Add(new Gas(this.mCurrentGasComposition.Gases[i].GasId, this.mCurrentGasComposition.Gases[i].Name, this.mCurrentGasComposition.Gases[i].Symbol, this.mCurrentGasComposition.Gases[i].MolPct));
                }

                // Raised explicitly because Add modifies the existing list and does not go through
                // the GasComposition setter.
                this.NotifyPropertyChanged("Total");

                // The ProcessPressure setter runs CalculateAGAProperties while ProcessTemperature
                // still holds its default 0. The next line sets the temperature and recalculates
                // with both real values.
                this.ProcessPressure = this.mCurrentProcessConditions.ProcessPressure;
                this.ProcessTemperature = this.mCurrentProcessConditions.ProcessTemperature;
                this.BasePressure = this.mCurrentProcessConditions.BasePressure;
                this.BaseTemperature = this.mCurrentProcessConditions.BaseTemperature;
                this.CombTemperature = this.mCurrentProcessConditions.CombTemperature;

                // Formatting with F4 and parsing back in the string setters round each value to
                // four decimals, for example 1.23456 becomes "1.2346" and then 1.2346. For
                // pressure and temperature this causes one more recalculation each.
                this.ProcessPressureString = this.ProcessPressure.ToString("F4");
                this.ProcessTemperatureString = this.ProcessTemperature.ToString("F4");
                this.BasePressureString = this.BasePressure.ToString("F4");
                this.BaseTemperatureString = this.BaseTemperature.ToString("F4");
                this.CombTemperatureString = this.CombTemperature.ToString("F4");
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }
        
        /// <summary>
        /// Notify property changed event if gas has been updated
        /// </summary>
        private void GasListUpdated()
        {
            // Applies the same guard as the GasComposition setter: AGA results are recalculated
            // only when every gas is present and the rounded total is exactly 100.
            this.NotifyPropertyChanged("Total");

            if (this.GasComposition.Count == this.mCurrentGasComposition.Gases.Count())
            {
                if (this.Total == 100)
                {
                    this.CalculateAGAProperties();
                }
            }
        }

        /// <summary>
        /// Close the gas view, don't accept changes made
        /// </summary>
        /// <param name="notused">not used</param>
        private void CloseVMGas(object notused)
        {
            // Closes with Cancel and copies nothing back, so edits made in the dialog are
            // discarded.
            ViewService.Instance.Close(Views.ProcessConditions, ViewResult.Cancel);
        }

        /// <summary>
        /// Normalize the components
        /// </summary>
        /// <param name="notused">not used</param>
        private void NormalizeGasComponents(object notused)
        {
            this.NormalizeGasComponents();
        }

        /// <summary>
        /// Accept changes made and close
        /// </summary>
        /// <param name="notused">not used</param> 
        private void AcceptGasComposition(object notused)
        {
            // The view closes only when AcceptGasCompositionData has run; a refusal or a failed
            // normalization keeps it open.
            if (this.AcceptGasComposition())
            {
                ViewService.Instance.Close(Views.ProcessConditions, ViewResult.Ok);
            }
        }

        /// <summary>
        /// Loads a gas composition from the file path chosen by the user.
        /// </summary>
        /// <param name="notused">Not used</param>
        private void LoadGasComposition(object notused)
        {
            try
            {
                string filename;
                // Starts the file dialog in the last folder used; a successful load updates that
                // folder below.
                string lastLocation = VMMain.GetLastLocation();

                filename = ViewService.Instance.OpenFile(lastLocation, string.Empty, FilesInfo.GasCompositionFileExtension, FilesInfo.GasCompositionFileFilter);
                // An empty file name is treated as no file chosen, and nothing else happens.
                if (filename != string.Empty)
                {
                    GasComposition model = this.mGasCompositionModel.Load(filename);

                    // An empty ErrLangMan marks a successful load; otherwise its value is a
                    // language key that is shown as the error text.
                    if (model.ErrLangMan == string.Empty)
                    {                    
                        foreach (var item in model.Gases)
                        {
                            // Only MolPct is copied, indexed by each loaded gas's GasId. Gases
                            // absent from the file keep their current percentages.
                            this.GasComposition[item.GasId].MolPct = item.MolPct;
                        }

                        // Raised directly rather than by assigning the property, so the setter's
                        // AGA recalculation check does not run here.
                        this.NotifyPropertyChanged("GasComposition");

                        // Saves the folder of the loaded file so the next open or save dialog
                        // starts there.
                        MelmeNoSettings.Default.LastLocation = Path.GetDirectoryName(filename);
                        MelmeNoSettings.Default.Save();

                        ViewService.Instance.ShowMessage(
                            this.LanguageManager.GetText(GasMessages.SuccessLoadGas),
                            this.LanguageManager.GetText(GasMessages.HeadingGasComposition),
                            MessageButton.OK,
                            MessageIcon.Information);

                        // A loaded composition that does not total 100 is kept as loaded, and the
                        // user is offered normalization.
                        if (this.Total != 100)
                        {
                            MessageResult res = ViewService.Instance.ShowMessage(
                             this.LanguageManager.GetText(GasMessages.ErrGasNotNormalized),
                                this.LanguageManager.GetText(GasMessages.HeadingGasComposition),
                                MessageButton.YesNo,
                                MessageIcon.Question);

                            switch (res)
                            {
                                case MessageResult.Yes:
                                    // Normalization can still refuse a total outside 99.5 to
                                    // 100.5, in which case the composition stays as loaded.
                                    this.NormalizeGasComponents();
                                    break;
                                case MessageResult.No:
                                    break;
                            }
                        }
                    }
                    else
                    {
                        ViewService.Instance.ShowMessage(
                            this.LanguageManager.GetText(model.ErrLangMan),
                            this.LanguageManager.GetText(GasMessages.HeadingGasComposition),
                            MessageButton.OK,
                            MessageIcon.Stop);
                    }
                }
            }
            catch (Exception ex)
            {
                // Load errors, including ones thrown by the model, are logged and not shown to the
                // user.
                Logger.WriteException(ex);                
            }
        }

        /// <summary>
        /// Saves the gas composition.
        /// </summary>
        /// <param name="notused">The command's parameter, which is not used.</param>
        private void SaveGasComposition(object notused)
        {
            this.SaveGasComposition();
        }

        /// <summary>
        /// Normalise the gas components
        /// </summary>
        private void NormalizeGasComponents()
        {
            // Only totals between 99.5 and 100.5 inclusive are scaled; anything else shows an
            // error and leaves every percentage unchanged.
            if (Total < 99.5 || Total > 100.5)
            {
                ViewService.Instance.ShowMessage(
                            this.LanguageManager.GetText(GasMessages.ErrOutSideValue),
                            this.LanguageManager.GetText(GasMessages.HeadingGasComposition),
                            MessageButton.OK,
                            MessageIcon.Stop);
                return;
            }
            else
            {
                // Total is read once because it is recomputed from the current percentages, and it
                // would drift while items are being scaled in the loop.
                double total = Total;

                foreach (var item in this.GasComposition)
                {
                    // Scales proportionally, for example with a total of 99.8 a methane value of
                    // 90 becomes 100 / 99.8 * 90 ≈ 90.1804.
                    item.MolPct = (100 / total) * item.MolPct;
                }
            }
        }

        /// <summary>
        /// Accept the gas composition
        /// </summary>
        /// <returns>If accepted</returns>
        private bool AcceptGasComposition()
        {
            // A total already at 100 is accepted without asking the user.
            if (this.Total == 100)
            {
                this.AcceptGasCompositionData();
                return true;
            }
            else
            {
                MessageResult res = ViewService.Instance.ShowMessage(
                            this.LanguageManager.GetText(GasMessages.ErrGasNotNormalized),
                            this.LanguageManager.GetText(GasMessages.HeadingGasComposition),
                            MessageButton.YesNo,
                            MessageIcon.Question);

                switch (res)
                {
                    case MessageResult.Yes:
                        // Normalization may refuse, so the total is checked again before
                        // accepting.
                        this.NormalizeGasComponents();
                        if (Total == 100)
                        {
                            this.AcceptGasCompositionData();
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    case MessageResult.No:
                        return false;
                }

                // Reached for any result other than Yes or No, and treated as not accepted.
                return false;
            }
        }

        /// <summary>
        /// Accept the gas composition data
        /// </summary>
        private void AcceptGasCompositionData()
        {
            // Matches each model gas to its view copy by Name and takes over only MolPct.
            for (int i = 0; i < this.mCurrentGasComposition.Gases.Count(); i++)
            {
                Melmeno.Common.GasData.Gas gas = this.mCurrentGasComposition.Gases[i];
                
                gas.MolPct = this.GasComposition.Find(gas.Name).MolPct;
                // Storing gas back at index i makes the change land in the list whether the
                // element type is a class or a struct.
                this.mCurrentGasComposition.Gases[i] = gas;
            }

            // The conditions are written only here, so Accept and Save are the only paths that
            // change the supplied ProcessConditions.
            this.mCurrentProcessConditions.BasePressure = this.BasePressure;
            this.mCurrentProcessConditions.BaseTemperature = this.BaseTemperature;
            this.mCurrentProcessConditions.CombTemperature = this.CombTemperature;
            this.mCurrentProcessConditions.ProcessPressure = this.ProcessPressure;
            this.mCurrentProcessConditions.ProcessTemperature = this.ProcessTemperature;
        }

        /// <summary>
        /// Saves the gas composition
        /// </summary>
        private void SaveGasComposition()
        {
            // Accepting before saving matters because SaveGasCompositionData writes
            // mCurrentGasComposition, not the view's list. The data is committed even if the file
            // dialog that follows is cancelled.
            if (this.Total == 100)
            {
                this.AcceptGasCompositionData();
                this.SaveGasCompositionData();
            }
            else
            {
                MessageResult res = ViewService.Instance.ShowMessage(
                            this.LanguageManager.GetText(GasMessages.ErrGasNotNormalized),
                            this.LanguageManager.GetText(GasMessages.HeadingGasComposition),
                            MessageButton.YesNo,
                            MessageIcon.Question);

                switch (res)
                {
                    case MessageResult.Yes:
                        this.NormalizeGasComponents();
                        // As in AcceptGasComposition, only a composition that normalized to 100
                        // is accepted and saved.
                        if (this.Total == 100)
                        {
                            // Same order as the first branch: commit first, then write the
                            // committed composition to file.
                            this.AcceptGasCompositionData();
                            this.SaveGasCompositionData();
                        }

                        break;
                    case MessageResult.No:
                        break;
                }
            }
        }

        /// <summary>
        /// Saves the gas composition data
        /// </summary>
        private void SaveGasCompositionData()
        {
            try
            {
                string filename;
                string lastLocation = VMMain.GetLastLocation();

                // As with loading, an empty file name from the dialog means nothing is saved.
                filename = ViewService.Instance.SaveFile(lastLocation, string.Empty, FilesInfo.GasCompositionFileExtension, FilesInfo.GasCompositionFileFilter);
                if (filename != string.Empty)
                {
                    EProcessResult result = EProcessResult.Failure;

                    // The result starts as Failure. Only Success counts, and any other value
                    // shows the save error.
                    result = this.mGasCompositionModel.Save(this.mCurrentGasComposition, filename);

                    if (result == EProcessResult.Success)
                    {
                        // Remembers the folder of the saved file for the next dialog.
                        MelmeNoSettings.Default.LastLocation = Path.GetDirectoryName(filename);
                        MelmeNoSettings.Default.Save();

                        ViewService.Instance.ShowMessage(
                            this.LanguageManager.GetText(GasMessages.SuccessSaveGas),
                            this.LanguageManager.GetText(GasMessages.HeadingGasComposition),
                            MessageButton.OK,
                            MessageIcon.Information);
                    }
                    else
                    {
                        ViewService.Instance.ShowMessage(
                            this.LanguageManager.GetText(GasMessages.ErrSaveGas),
                            this.LanguageManager.GetText(GasMessages.HeadingGasComposition),
                            MessageButton.OK,
                            MessageIcon.Stop);
                    }
                }
            }
            catch (Exception ex)
            {
                // Save errors are logged with a fixed message and are not shown to the user.
                Logger.WriteException(ex, "Error while saving settings to file.");
            }
        }

        /// <summary>
        /// Get the composition used in the AGA calculations
        /// </summary>
        public double[] Aga8Compositions 
        { 
            get 
            {
                // Builds a new array of 21 mole fractions on every get, each percentage divided by
                // 100 (90 % methane gives 0.9). Slots are positional, so their order must match
                // what the AGA calculations expect. N-pentane and neo-pentane share one slot as
                // their summed fraction.
                return new double[]
                    {
                        this.GasComposition.Find(GasComponents.Methane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.Nitrogen.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.CarbonDioxide.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.Ethane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.Propane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.Water.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.HydrogenSulphide.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.Hydrogen.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.CarbonMonoxide.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.Oxygen.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.IButane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.NButane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.IPentane.Name).MolPct / 100,
                        (this.GasComposition.Find(GasComponents.NPentane.Name).MolPct + this.GasComposition.Find(GasComponents.NeoPentane.Name).MolPct) / 100,
                        this.GasComposition.Find(GasComponents.NHexane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.NHeptane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.NOctane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.NNonane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.NDecane.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.Helium.Name).MolPct / 100,
                        this.GasComposition.Find(GasComponents.Argon.Name).MolPct / 100,
                    };
            } 
        }

        /// <summary>
        /// Calculates all the AGA properties
        /// </summary>
        private void CalculateAGAProperties()
        {
            // Each of the four calls reads Aga8Compositions again and so builds a new array. All
            // of them use the process pressure and temperature with the atmospheric pressure and
            // unit from the current settings.
            this.AGA10VOS = AGACalculations.AGA10VOS(this.ProcessPressure, this.ProcessTemperature, this.Aga8Compositions, this.mCurrentSettings.AtmosPressure, this.mCurrentSettings.Unit);
            this.AGA8LineCompressibility = AGACalculations.AGA8LineCompressibility(this.ProcessPressure, this.ProcessTemperature, this.Aga8Compositions, this.mCurrentSettings.AtmosPressure, this.mCurrentSettings.Unit);
            this.AGA8LineDensity = AGACalculations.AGA8LineDensity(this.ProcessPressure, this.ProcessTemperature, this.Aga8Compositions, this.mCurrentSettings.AtmosPressure, this.mCurrentSettings.Unit);
            this.ViscosityCalculated = AGACalculations.Viscosity(this.ProcessPressure, this.ProcessTemperature, this.Aga8Compositions, this.mCurrentSettings.AtmosPressure, this.mCurrentSettings.Unit);
        }
    }
}
