/*
 * Backs a settings dialog that edits serial-port, general and measurement-check settings stored in
 * a Settings object shared with the caller. Each setting has an applied property and a NewX
 * property that the view edits. Values picked from lists start as copies of the applied values,
 * while free-text fields start empty, and an empty text means "keep the applied value".
 * AcceptNewSettings parses the NewX values into the applied properties, writes those into the
 * shared Settings object and clears the text fields. Loading a file only fills the NewX fields, so
 * nothing is applied until Ok or Save runs, and Save applies the values before writing them to
 * disk.
 */
using Midafen.MVVM;
using Midafen.MVVM.Enums;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using Melmeno.Common;
using Melmeno.Common.DebugLog;
using Melmeno.Common.Enums;
using Melmeno.Common.SettingsData;
using Melmeno.ModelInterface;
using Melmeno.SettingsFileModel;

namespace Melmeno.ViewModels.SettingsData
{
    /// <summary>
    /// Holds no private copy of the applied settings: mCurrentSettings is the object passed to the
    /// constructor, so every accepted change is visible through the caller's own reference.
    /// </summary>
    public class VMSettings : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Unit chosen in the view, stored as a whole pair so the view can show its text while
        /// AcceptNewSettings applies only the Key.
        /// </summary>
        private KeyValuePair<EMeasurementUnits, string> mNewUnit;

        public KeyValuePair<EMeasurementUnits, string> NewUnit
        {
            get { return mNewUnit; }
            set { mNewUnit = value;
                NotifyPropertyChanged("NewUnit");
            }
        }

        private KeyValuePair<bool, string> mNewIsSimulateLogFile;

        public KeyValuePair<bool, string> NewIsSimulateLogFile
        {
            get { return mNewIsSimulateLogFile; }
            set
            {
                mNewIsSimulateLogFile = value;
                NotifyPropertyChanged("NewIsSimulateLogFile");
            }
        }

        #endregion Fields

        #region SettingsModel

        /// <summary>
        /// File reader and writer for settings, created in the constructor as an MSettingsFile;
        /// LoadSettingsFromFile and SaveSettingsToFile both go through it.
        /// </summary>
        private readonly ISettings mSettingsModel;

        #endregion SettingsModel

        #region "Application and General Settings (AppGeneralSection)"
        /// <summary>
        /// Fixed choice lists returned by the read-only properties below, for the view's selection
        /// controls; the port-related NewX properties take their values from these.
        /// </summary>
        private readonly int[] BAUD_RATES = new int[] { 4800, 9600, 19200, 38400 };
        private readonly string[] PARITY_BITS = new string[] { "Even", "Mark", "None", "Odd", "Space" };
        private readonly int[] DATA_BITS_AVAILABLE = new int[] { 5, 6, 7, 8 };
        private readonly double[] STOP_BITS_AVAILABLE = new double[] { 0, 1, 1.5, 2 };

        private readonly string[] PROTOCOLS_AVAILABLE = new string[] { "Uniform","Modbus" };

        /// <summary>
        /// Each entry pairs an enum value with its display text. The constructor and
        /// ProcessLoadResult look up NewUnit in this list by Key, so the view gets the same pair
        /// instance it shows.
        /// </summary>
        private readonly List<KeyValuePair<EMeasurementUnits, string>> MEASUREMENT_UNITS = new List<KeyValuePair<EMeasurementUnits, string>>() { 
                        new KeyValuePair<EMeasurementUnits, string>(EMeasurementUnits.Metric, "Metric"), 
                        new KeyValuePair<EMeasurementUnits, string>(EMeasurementUnits.ImperialAbsolute, "ImperialAbsolute"), 
                        new KeyValuePair<EMeasurementUnits, string>(EMeasurementUnits.ImperialGauge, "ImperialGauge") 
        };

        public List<KeyValuePair<EMeasurementUnits, string>> MeasurementUnits
        {
            get { return MEASUREMENT_UNITS; }
        }

        public int[] BaudRates
        {
            get { return BAUD_RATES; }
        }

        public string[] ParityBits
        {
            get { return PARITY_BITS; }
        }

        public int[] DataBitsAvailable
        {
            get { return DATA_BITS_AVAILABLE; }
        }

        public double[] StopBitsAvailable
        {
            get { return STOP_BITS_AVAILABLE; }
        }

        public string[] ProtocolsAvailable
        {
            get { return PROTOCOLS_AVAILABLE; }
        }

        /// <summary>
        /// Rebuilt on every read, so the list reflects the ports present at that moment. SIMULATOR
        /// always comes first, then the names from SerialPort.GetPortNames sorted by the number
        /// after COM: COM10, COM2, COM3 becomes COM2, COM3, COM10, where plain text order would put
        /// COM10 first.
        /// </summary>
        public List<string> PortsAvailable
        {
            get
            {
                List<string> availablePorts = new List<string>();
                availablePorts.Add("SIMULATOR");
                IOrderedEnumerable<string> ports = SerialPort.GetPortNames().OrderBy(port => Convert.ToInt32(port.Replace("COM", string.Empty)));

                availablePorts.AddRange(ports);

                return availablePorts;
            }
        }

        /// <summary>
        /// Record counts offered to the view for choosing the required record count.
        /// </summary>
        private  readonly int[] REQUIRED_RECORDS_AVAILABLE = new int[] { 60, 90, 120 };

        public int[] RequiredRecordsAvailable
        {
            get { return REQUIRED_RECORDS_AVAILABLE; }
        }

        /// <summary>
        /// Applied unit. It is a plain field with its own change notice rather than an MVVMProp;
        /// the constructor sets it from the settings, and AcceptNewSettings sets it from
        /// NewUnit.Key.
        /// </summary>
        private EMeasurementUnits mUnit;

        public EMeasurementUnits Unit
        {
            get { return mUnit; }
            set
            {
                mUnit = value;
                NotifyPropertyChanged("Unit");
            }
        }

        /// <summary>
        /// The applied value is a double, but its NewX partner is a string so the user can type
        /// freely. The text is parsed only when AcceptNewSettings runs, and the same double/string
        /// pairing is used for every check limit below.
        /// </summary>
        public MVVMProp<double> AtmosPressure
        {
            get;
            set;
        }
        public MVVMProp<string> NewAtmosPressure
        {
            get;
            set;
        }

        public MVVMProp<string> TestEngineer
        {
            get;
            set;
        }
        public MVVMProp<string> NewTestEngineer
        {
            get;
            set;
        }

        public MVVMProp<string> Notes
        {
            get;
            set;
        }
        public MVVMProp<string> NewNotes
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the text fields, NewRequiredRecords has the same int type as the applied value,
        /// so AcceptNewSettings always copies it and there is no empty-means-keep case.
        /// </summary>
        public MVVMProp<int> RequiredRecords
        {
            get;
            set;
        }
        public MVVMProp<int> NewRequiredRecords
        {
            get;
            set;
        }
        #endregion AppGeneralSection
        #region Fields

        /// <summary>
        /// SettingsName and IssHostName use string/string pairs. An empty NewX text keeps the
        /// applied value, so a name cannot be cleared to empty through the dialog.
        /// </summary>
        public MVVMProp<string> SettingsName
        {
            get;
            set;
        }
        public MVVMProp<string> NewSettingsName
        {
            get;
            set;
        }
        public MVVMProp<string> IssHostName
        {
            get;
            set;
        }
        public MVVMProp<string> NewIssHostName
        {
            get;
            set;
        }
        /// <summary>
        /// From here to Protocol, each NewX has the same type as its applied value and starts as a
        /// copy of it, because the view picks these from the lists above. AcceptNewSettings copies
        /// them with no empty check.
        /// </summary>
        public MVVMProp<string> SelectedPort
        {
            get;
            set;
        }

        public MVVMProp<string> NewSelectedPort
        {
            get;
            set;
        }

        public MVVMProp<int> BaudRate
        {
            get;
            set;
        }

        public MVVMProp<int> NewBaudRate
        {
            get;
            set;
        }

        public MVVMProp<string> ParityChar
        {
            get;
            set;
        }

        public MVVMProp<string> NewParityChar
        {
            get;
            set;
        }

        public MVVMProp<int> DataBits
        {
            get;
            set;
        }

        public MVVMProp<int> NewDataBits
        {
            get;
            set;
        }

        public MVVMProp<double> SelectedStopBits
        {
            get;
            set;
        }

        public MVVMProp<double> NewSelectedStopBits
        {
            get;
            set;
        }

        public MVVMProp<string> Protocol
        {
            get;
            set;
        }
        public MVVMProp<string> NewProtocol
        {
            get;
            set;
        }

        /// <summary>
        /// The applied ID is an int, but typed text is parsed with Convert.ToInt16, so only -32768
        /// to 32767 is accepted; UpdateRate follows the same rule.
        /// </summary>
        public MVVMProp<int> DeviceId
        {
            get;
            set;
        }
        public MVVMProp<string> NewDeviceId
        {
            get;
            set;
        }
        public MVVMProp<int> UpdateRate
        {
            get;
            set;
        }

        public MVVMProp<string> NewUpdateRate
        {
            get;
            set;
        }
        #endregion Fields

        #region Channel Checks (CCSection)

        /// <summary>
        /// Channel check values: each double is paired with a string. Every field is handled on its
        /// own in AcceptNewSettings, so blank fields keep their applied values while filled ones
        /// change.
        /// </summary>
        public MVVMProp<double> PathPerformance
        {
            get;
            set;
        }

        public MVVMProp<string> NewPathPerformance
        {
            get;
            set;
        }

        public MVVMProp<double> VOSvsAGA10Limit
        {
            get;
            set;
        }

        public MVVMProp<string> NewVOSvsAGA10Limit
        {
            get;
            set;
        }

        public MVVMProp<double> VOSFPRatioLimit
        {
            get;
            set;
        }

        public MVVMProp<string> NewVOSFPRatioLimit
        {
            get;
            set;
        }

        #endregion "Channel Checks (CCSection)"

        #region Profile Checks (PCSection)

        public MVVMProp<double> ProfileFactorValue
        {
            get;
            set;
        }

        public MVVMProp<string> NewProfileFactorValue
        {
            get;
            set;
        }

        public MVVMProp<double> ProfileFactorLimit
        {
            get;
            set;
        }

        public MVVMProp<string> NewProfileFactorLimit
        {
            get;
            set;
        }

        #endregion "Profile Checks (PCSection)"

        #region Asymmetry Checks (ACSection)

        public MVVMProp<double> AsymmetryLimit
        {
            get;
            set;
        }

        public MVVMProp<string> NewAsymmetryLimit
        {
            get;
            set;
        }

        #endregion "Asymmetry Checks (ACSection)"

        #region Swirl Checks (SCSection)

        public MVVMProp<double> SwirlAngleLimit
        {
            get;
            set;
        }

        public MVVMProp<string> NewSwirlAngleLimit
        {
            get;
            set;
        }

        #endregion Swirl Checks (SCSection)

        #region "Cross Flow Checks (CFCSection)"

        public MVVMProp<double> AxialVOGRatioValue
        {
            get;
            set;
        }

        public MVVMProp<string> NewAxialVOGRatioValue
        {
            get;
            set;
        }

        public MVVMProp<double> AxialVOGRatioLimit
        {
            get;
            set;
        }

        public MVVMProp<string> NewAxialVOGRatioLimit
        {
            get;
            set;
        }

        #endregion "Cross Flow Checks (CFCSection)"

        #region Swirl VOG Ratio Checks (SVOGRCSection)

        /// <summary>
        /// Two values and one limit, each parsed on its own; an empty NewSwirlVOGRatioValue2 keeps
        /// the applied value 2 even when value 1 changes.
        /// </summary>
        public MVVMProp<double> SwirlVOGRatioValue1
        {
            get;
            set;
        }

        public MVVMProp<string> NewSwirlVOGRatioValue1
        {
            get;
            set;
        }

        public MVVMProp<double> SwirlVOGRatioValue2
        {
            get;
            set;
        }

        public MVVMProp<string> NewSwirlVOGRatioValue2
        {
            get;
            set;
        }

        public MVVMProp<double> SwirlVOGRatioLimit
        {
            get;
            set;
        }

        public MVVMProp<string> NewSwirlVOGRatioLimit
        {
            get;
            set;
        }

        #endregion "Swirl VOG Ratio Checks (SVOGRCSection)"

        #region SettingsFile

        /// <summary>
        /// Load only fills the NewX fields from a file. Save applies the NewX values first and then
        /// writes the applied settings.
        /// </summary>
        public ViewModelCommand Load
        {
            get;
            set;
        }

        public ViewModelCommand Save
        {
            get;
            set;
        }

        #endregion SettingsFile

        #region SettingsDialog

        /// <summary>
        /// Ok applies the edits and closes the view. Cancel closes it without touching
        /// mCurrentSettings, so the unapplied NewX edits are dropped with the view model.
        /// </summary>
        public ViewModelCommand Ok
        {
            get;
            set;
        }

        public ViewModelCommand Cancel
        {
            get;
            set;
        }

        #endregion SettingsDialog

        #region c'tor
        /// <summary>
        /// appliedSettings is stored by reference, not copied. The applied properties are built
        /// from it once here, and from then on AcceptNewSettings writes back into it.
        /// </summary>
        public VMSettings(Settings appliedSettings)
            : base()
        {
            mSettingsModel = new MSettingsFile();

            mCurrentSettings = appliedSettings;

            Load = new ViewModelCommand(LoadSettingsFromFile);
            Save = new ViewModelCommand(SaveSettingsToFile);

            Ok = new ViewModelCommand(AcceptNewSettings);
            Cancel = new ViewModelCommand(CloseSettings);

            // List.Find returns the default pair (default enum Key, null text) when no entry has
            // the current unit as Key.
            NewUnit = MeasurementUnits.Find(unit => unit.Key == mCurrentSettings.Unit);
            // string.Copy throws ArgumentNullException on a null argument, so SelectedPort,
            // ParityChar, Protocol and Notes in the passed settings must not be null when the
            // dialog is built.
            NewSelectedPort = new MVVMProp<string>(string.Copy(mCurrentSettings.SelectedPort));
            NewBaudRate = new MVVMProp<int>(mCurrentSettings.BaudRate);
            NewParityChar = new MVVMProp<string>(string.Copy(mCurrentSettings.ParityChar));
            NewDataBits = new MVVMProp<int>(mCurrentSettings.DataBits);
            NewSelectedStopBits = new MVVMProp<double>(mCurrentSettings.SelectedStopBits);
            NewProtocol = new MVVMProp<string>(string.Copy(mCurrentSettings.Protocol));
            NewNotes = new MVVMProp<string>(string.Copy(mCurrentSettings.Notes));
            NewRequiredRecords = new MVVMProp<int>(mCurrentSettings.RequiredRecords);
            // Free-text fields start empty. Because an empty text keeps the applied value on
            // accept, pressing Ok without typing leaves all of these settings as they were.
            NewIssHostName = new MVVMProp<string>(string.Empty);
            NewSettingsName = new MVVMProp<string>(string.Empty);
            NewAtmosPressure = new MVVMProp<string>(string.Empty);
            NewTestEngineer = new MVVMProp<string>(string.Empty);
            NewDeviceId = new MVVMProp<string>(string.Empty);
            NewUpdateRate = new MVVMProp<string>(string.Empty);
            NewPathPerformance = new MVVMProp<string>(string.Empty);
            NewVOSvsAGA10Limit = new MVVMProp<string>(string.Empty);
            NewVOSFPRatioLimit = new MVVMProp<string>(string.Empty);
            NewProfileFactorValue = new MVVMProp<string>(string.Empty);
            NewProfileFactorLimit = new MVVMProp<string>(string.Empty);
            NewAsymmetryLimit = new MVVMProp<string>(string.Empty);
            NewSwirlAngleLimit = new MVVMProp<string>(string.Empty);
            NewAxialVOGRatioValue = new MVVMProp<string>(string.Empty);
            NewAxialVOGRatioLimit = new MVVMProp<string>(string.Empty);
            NewSwirlVOGRatioValue1 = new MVVMProp<string>(string.Empty);
            NewSwirlVOGRatioValue2 = new MVVMProp<string>(string.Empty);
            NewSwirlVOGRatioLimit = new MVVMProp<string>(string.Empty);  

            // Applied copies of the current settings. AcceptNewSettings uses them as the fallback
            // for empty texts and as the source it writes back into mCurrentSettings.
            Unit = mCurrentSettings.Unit;
            SelectedPort = new MVVMProp<string>(string.Copy(mCurrentSettings.SelectedPort));
            BaudRate = new MVVMProp<int>(mCurrentSettings.BaudRate);
            ParityChar = new MVVMProp<string>(string.Copy(mCurrentSettings.ParityChar));
            DataBits = new MVVMProp<int>(mCurrentSettings.DataBits);
            SelectedStopBits = new MVVMProp<double>(mCurrentSettings.SelectedStopBits);
            Protocol = new MVVMProp<string>(string.Copy(mCurrentSettings.Protocol));
            Notes = new MVVMProp<string>(string.Copy(mCurrentSettings.Notes));

            AtmosPressure = new MVVMProp<double>(mCurrentSettings.AtmosPressure);
            TestEngineer = new MVVMProp<string>(string.Copy(mCurrentSettings.TestEngineer));
            RequiredRecords = new MVVMProp<int>(mCurrentSettings.RequiredRecords);

            DeviceId = new MVVMProp<int>(mCurrentSettings.DeviceId);
            UpdateRate = new MVVMProp<int>(mCurrentSettings.UpdateRate);

            SettingsName = new MVVMProp<string>(mCurrentSettings.SettingsName);
            IssHostName = new MVVMProp<string>(mCurrentSettings.IssHost);   

            PathPerformance = new MVVMProp<double>(mCurrentSettings.PathPerformance);
            VOSvsAGA10Limit = new MVVMProp<double>(mCurrentSettings.VOSvsAGA10Limit);
            VOSFPRatioLimit = new MVVMProp<double>(mCurrentSettings.VOSFPRatioLimit);

            ProfileFactorValue = new MVVMProp<double>(mCurrentSettings.ProfileFactorValue);
            ProfileFactorLimit = new MVVMProp<double>(mCurrentSettings.ProfileFactorLimit);

            AsymmetryLimit = new MVVMProp<double>(mCurrentSettings.AsymmetryLimit);

            SwirlAngleLimit = new MVVMProp<double>(mCurrentSettings.SwirlAngleLimit);

            AxialVOGRatioValue = new MVVMProp<double>(mCurrentSettings.AxialVOGRatioValue);
            AxialVOGRatioLimit = new MVVMProp<double>(mCurrentSettings.AxialVOGRatioLimit);

            SwirlVOGRatioValue1 = new MVVMProp<double>(mCurrentSettings.SwirlVOGRatioValue1);
            SwirlVOGRatioValue2 = new MVVMProp<double>(mCurrentSettings.SwirlVOGRatioValue2);
            SwirlVOGRatioLimit = new MVVMProp<double>(mCurrentSettings.SwirlVOGRatioLimit);  
        }
        #endregion

        /// <summary>
        /// The caller's Settings object. readonly only fixes the reference; AcceptNewSettings
        /// changes its properties.
        /// </summary>
        private readonly Settings mCurrentSettings;

        #region SettingsFile

        /// <summary>
        /// Opens a save dialog that starts in the folder from GetLastSettingsLocation. If SaveFile
        /// returns an empty path, nothing is applied or written. Any exception is logged and
        /// swallowed, so the command never fails out to the view.
        /// </summary>
        private void SaveSettingsToFile(object parameter)
        {
            try
            {
                string settingsLocation = GetLastSettingsLocation();

                string settingsPath = ViewService.Instance.SaveFile(settingsLocation,
                                                            string.Empty,
                                                            SettingsMessages.MelmenoSettingsFile,
                                                            SettingsMessages.MelmenoSettingsFilter);
                if (settingsPath != string.Empty)
                {
                    // This must run before mSettingsModel.Save, because Save writes
                    // mCurrentSettings and not the NewX fields. If AcceptNewSettings fails to
                    // parse a value, it shows its own error, mCurrentSettings is unchanged and
                    // nothing is written.
                    if (!AcceptNewSettings())
                    {
                        return;
                    }

                    EProcessResult result = mSettingsModel.Save(mCurrentSettings, settingsPath);

                    // Only Success shows a success message and records the folder. IOExeption and
                    // any other result just show an error. In every case the applied values are
                    // already changed, because AcceptNewSettings ran before the write.
                    switch (result)
                    {
                        case EProcessResult.Success:
                            ViewService.Instance.ShowMessage(LanguageManager.GetText(SettingsMessages.SuccessSaveSettings),
                                LanguageManager.GetText(SettingsMessages.HeadingMelmenoSettings));
                            // Stores the chosen file's folder in the user settings, and the
                            // following Save() persists it beyond this session.
                            MelmeNoSettings.Default.LastLocation = System.IO.Path.GetDirectoryName(settingsPath);
                            MelmeNoSettings.Default.Save();
                            break;

                        case EProcessResult.IOExeption:
                            ViewService.Instance.ShowMessage(LanguageManager.GetText(SettingsMessages.ErrIOSaveSettings),
                                               LanguageManager.GetText(SettingsMessages.HeadingMelmenoSettings));
                            break;

                        default:
                            ViewService.Instance.ShowMessage(LanguageManager.GetText(SettingsMessages.ErrUnknownSaveSettings),
                                                    LanguageManager.GetText(SettingsMessages.HeadingMelmenoSettings));
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.WriteException(exception);
            }
        }

        /// <summary>
        /// Returns a fixed folder under the machine-wide common application data folder, creating
        /// it first if it is absent, so the file dialogs always have an existing folder to start
        /// in. Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        private string GetLastSettingsLocation()
        {
            string commonFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (!System.IO.Directory.Exists(commonFolder + "\\ExampleVendor\\Melmeno"))
            {
                System.IO.Directory.CreateDirectory(commonFolder + "\\ExampleVendor\\Melmeno");
                
            }

            return commonFolder + "\\ExampleVendor\\Melmeno";
        }


        /// <summary>
        /// Lets the user pick a file and fills the NewX fields from it. A null from
        /// mSettingsModel.Load counts as a failed read and shows an error. mCurrentSettings is not
        /// touched until Ok or Save applies the loaded values.
        /// </summary>
        private void LoadSettingsFromFile(object parameter)
        {
            try
            {
                string settingsLocation = GetLastSettingsLocation();

                string settingsPath = ViewService.Instance.OpenFile(settingsLocation,
                                                             string.Empty,
                                                             SettingsMessages.MelmenoSettingsFile,
                                                             SettingsMessages.MelmenoSettingsFilter);

                if (settingsPath != string.Empty)
                {
                    Settings settingsFromFile = mSettingsModel.Load(settingsPath);
                    if (settingsFromFile == null)
                    {
                        ViewService.Instance.ShowMessage(LanguageManager.GetText(SettingsMessages.ErrLoadSettings),
                           LanguageManager.GetText(SettingsMessages.HeadingMelmenoSettings));

                        return;
                    }

                    ProcessLoadResult(settingsFromFile);
                }
            }
            catch (Exception exception)
            {
                Logger.WriteException(exception);
            }
        }
        #endregion SettingsFile

        #region SettingsDialog
        /// <summary>
        /// The order matters. First each NewX is copied into its applied property, then the applied
        /// properties go into mCurrentSettings, and finally the text fields are cleared. The
        /// assignments run one by one, so an exception part-way leaves the earlier fields updated
        /// and the later ones unchanged, and the text fields are not cleared.
        /// </summary>
        /// <returns>False when a value could not be applied; mCurrentSettings is then unchanged.</returns>
        public bool AcceptNewSettings()
        {
            // List-based values are copied unconditionally. Text values go through an empty check,
            // so each field either keeps its applied value or is parsed from the typed text.
            try
            {
                Unit = NewUnit.Key; 
                
                SelectedPort.Value = string.Copy(NewSelectedPort.Value);
                BaudRate.Value = NewBaudRate.Value;
                ParityChar.Value = string.Copy(NewParityChar.Value);
                DataBits.Value = NewDataBits.Value;
                SelectedStopBits.Value = NewSelectedStopBits.Value;
                Protocol.Value = string.Copy(NewProtocol.Value);
                Notes.Value = string.Copy(NewNotes.Value);

                RequiredRecords.Value = NewRequiredRecords.Value;

                AtmosPressure.Value = (NewAtmosPressure.Value != string.Empty) ? Convert.ToDouble(NewAtmosPressure.Value) : AtmosPressure.Value;
                TestEngineer.Value = (NewTestEngineer.Value != string.Empty) ? string.Copy(NewTestEngineer.Value) : TestEngineer.Value;
                SettingsName.Value = (NewSettingsName.Value != string.Empty) ? string.Copy(NewSettingsName.Value) :SettingsName.Value;
                // Convert.ToInt16 limits the ID to -32768 to 32767. For example, "40000" throws an
                // OverflowException, the catch below shows ErrorAcceptValue, and the method
                // returns false.
                DeviceId.Value = (NewDeviceId.Value != string.Empty) ? Convert.ToInt16(NewDeviceId.Value) : DeviceId.Value;
                UpdateRate.Value = (NewUpdateRate.Value != string.Empty) ? Convert.ToInt16(NewUpdateRate.Value) : UpdateRate.Value;
                IssHostName.Value = (NewIssHostName.Value != string.Empty) ? string.Copy(NewIssHostName.Value) : IssHostName.Value;

                PathPerformance.Value = (NewPathPerformance.Value != string.Empty) ? Convert.ToDouble(NewPathPerformance.Value) : PathPerformance.Value;
                VOSvsAGA10Limit.Value = (NewVOSvsAGA10Limit.Value != string.Empty) ? Convert.ToDouble(NewVOSvsAGA10Limit.Value) : VOSvsAGA10Limit.Value;
                VOSFPRatioLimit.Value = (NewVOSFPRatioLimit.Value != string.Empty) ? Convert.ToDouble(NewVOSFPRatioLimit.Value) : VOSFPRatioLimit.Value;

                ProfileFactorValue.Value = (NewProfileFactorValue.Value != string.Empty) ? Convert.ToDouble(NewProfileFactorValue.Value) : ProfileFactorValue.Value;
                ProfileFactorLimit.Value = (NewProfileFactorLimit.Value != string.Empty) ? Convert.ToDouble(NewProfileFactorLimit.Value) : ProfileFactorLimit.Value;

                AsymmetryLimit.Value = (NewAsymmetryLimit.Value != string.Empty) ? Convert.ToDouble(NewAsymmetryLimit.Value) : AsymmetryLimit.Value;

                SwirlAngleLimit.Value = (NewSwirlAngleLimit.Value != string.Empty) ? Convert.ToDouble(NewSwirlAngleLimit.Value) : SwirlAngleLimit.Value;

                AxialVOGRatioValue.Value = (NewAxialVOGRatioValue.Value != string.Empty) ? Convert.ToDouble(NewAxialVOGRatioValue.Value) : AxialVOGRatioValue.Value;
                AxialVOGRatioLimit.Value = (NewAxialVOGRatioLimit.Value != string.Empty) ? Convert.ToDouble(NewAxialVOGRatioLimit.Value) : AxialVOGRatioLimit.Value;

                SwirlVOGRatioValue1.Value = (NewSwirlVOGRatioValue1.Value != string.Empty) ? Convert.ToDouble(NewSwirlVOGRatioValue1.Value) : SwirlVOGRatioValue1.Value;
                SwirlVOGRatioValue2.Value = (NewSwirlVOGRatioValue2.Value != string.Empty) ? Convert.ToDouble(NewSwirlVOGRatioValue2.Value) : SwirlVOGRatioValue2.Value;
                SwirlVOGRatioLimit.Value = (NewSwirlVOGRatioLimit.Value != string.Empty) ? Convert.ToDouble(NewSwirlVOGRatioLimit.Value) : SwirlVOGRatioLimit.Value;

                // All parsing happens above this point, so from here on only plain assignments
                // run, moving each applied property into the shared settings object.
                mCurrentSettings.Unit = Unit;

                mCurrentSettings.Notes = Notes.Value;

                //Port settings
                mCurrentSettings.SelectedPort = SelectedPort.Value;
                mCurrentSettings.BaudRate = BaudRate.Value;
                mCurrentSettings.ParityChar = ParityChar.Value;
                mCurrentSettings.DataBits = DataBits.Value;
                mCurrentSettings.SelectedStopBits = SelectedStopBits.Value;
                mCurrentSettings.Protocol = Protocol.Value;

                //General property
                mCurrentSettings.AtmosPressure = AtmosPressure.Value;
                mCurrentSettings.TestEngineer = TestEngineer.Value;
                mCurrentSettings.SettingsName = SettingsName.Value;
                mCurrentSettings.DeviceId = DeviceId.Value;
                mCurrentSettings.UpdateRate = UpdateRate.Value;
                mCurrentSettings.RequiredRecords = RequiredRecords.Value;

                mCurrentSettings.IssHost = IssHostName.Value;              
               
                //Checks-Limit
                mCurrentSettings.PathPerformance = PathPerformance.Value;
                mCurrentSettings.VOSvsAGA10Limit = VOSvsAGA10Limit.Value;
                mCurrentSettings.VOSFPRatioLimit = VOSFPRatioLimit.Value;

                mCurrentSettings.ProfileFactorValue = ProfileFactorValue.Value;
                mCurrentSettings.ProfileFactorLimit = ProfileFactorLimit.Value;

                mCurrentSettings.AsymmetryLimit = AsymmetryLimit.Value;

                mCurrentSettings.SwirlAngleLimit = SwirlAngleLimit.Value;

                mCurrentSettings.AxialVOGRatioValue = AxialVOGRatioValue.Value;
                mCurrentSettings.AxialVOGRatioLimit = AxialVOGRatioLimit.Value;

                mCurrentSettings.SwirlVOGRatioValue1 = SwirlVOGRatioValue1.Value;
                mCurrentSettings.SwirlVOGRatioValue2 = SwirlVOGRatioValue2.Value;
                mCurrentSettings.SwirlVOGRatioLimit = SwirlVOGRatioLimit.Value;                 
                
                // After clearing, a later accept keeps these values unless the user types new text
                // into a field.
                EmptyViewSettings();
                return true;
            }
            catch (Exception exception)
            {
                // The exception is logged and an error box is shown. The NewX texts are not
                // cleared, so the user can correct the bad entry and try again.
                Logger.WriteException(exception);

                ViewService.Instance.ShowMessage(LanguageManager.GetText(SettingsMessages.ErrorAcceptValue),
                          LanguageManager.GetText(SettingsMessages.HeadingMelmenoSettings),
                          MessageButton.OK, MessageIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Closes the settings view without applying anything.
        /// </summary>
        private void CloseSettings(object parameter)
        {
            ViewService.Instance.Close(Views.Settings, ViewResult.Ok);
        }

        /// <summary>
        /// Command handler for Ok: runs AcceptNewSettings and then closes the settings view.
        /// </summary>
        private void AcceptNewSettings(object parameter)
        {
            AcceptNewSettings();

            ViewService.Instance.Close(Views.Settings, ViewResult.Ok);
        }
        #endregion

        /// <summary>
        /// Copies a loaded Settings into the NewX fields only. Numbers become text through
        /// ToString, so the text boxes show them and AcceptNewSettings can parse them back. If a
        /// loaded string is null, string.Copy throws: the exception is logged, the fields set
        /// before it keep their new text, and no success message appears.
        /// </summary>
        private void ProcessLoadResult(Settings settings)
        {
            try
            {
                NewUnit = MeasurementUnits.Find(unit => unit.Key == settings.Unit);
                NewSelectedPort.Value = string.Copy(settings.SelectedPort);
                NewBaudRate.Value = settings.BaudRate;
                NewParityChar.Value = string.Copy(settings.ParityChar);
                NewDataBits.Value = settings.DataBits;
                NewSelectedStopBits.Value = settings.SelectedStopBits;
                NewProtocol.Value = string.Copy(settings.Protocol);
                NewNotes.Value = string.Copy(settings.Notes);
                NewSettingsName.Value = string.Copy(settings.SettingsName);

                // Loaded numbers become non-empty texts, so the next accept replaces every applied
                // value with the file's values instead of keeping the current ones.
                NewAtmosPressure.Value = settings.AtmosPressure.ToString();
                NewTestEngineer.Value = string.Copy(settings.TestEngineer);
                NewRequiredRecords.Value = settings.RequiredRecords;

                NewDeviceId.Value = settings.DeviceId.ToString();
                NewUpdateRate.Value = settings.UpdateRate.ToString();
                NewIssHostName.Value = string.Copy(settings.IssHost);

                NewPathPerformance.Value = settings.PathPerformance.ToString();
                NewVOSvsAGA10Limit.Value = settings.VOSvsAGA10Limit.ToString();
                NewVOSFPRatioLimit.Value = settings.VOSFPRatioLimit.ToString();

                NewProfileFactorValue.Value = settings.ProfileFactorValue.ToString();
                NewProfileFactorLimit.Value = settings.ProfileFactorLimit.ToString();

                NewAsymmetryLimit.Value = settings.AsymmetryLimit.ToString();
                NewSwirlAngleLimit.Value = settings.SwirlAngleLimit.ToString();

                NewAxialVOGRatioValue.Value = settings.AxialVOGRatioValue.ToString();
                NewAxialVOGRatioLimit.Value = settings.AxialVOGRatioLimit.ToString();

                NewSwirlVOGRatioValue1.Value = settings.SwirlVOGRatioValue1.ToString();
                NewSwirlVOGRatioValue2.Value = settings.SwirlVOGRatioValue2.ToString();
                NewSwirlVOGRatioLimit.Value = settings.SwirlVOGRatioLimit.ToString();  
              
                ViewService.Instance.ShowMessage(LanguageManager.GetText(SettingsMessages.SuccessLoadSettings),
                                 LanguageManager.GetText(SettingsMessages.HeadingMelmenoSettings));
            }
            catch (Exception exception)
            {
                Logger.WriteException(exception);
            }
        }

        /// <summary>
        /// Clears only the free-text NewX fields. List-based ones such as NewSelectedPort keep
        /// their values, which already match what was just applied.
        /// </summary>
        private void EmptyViewSettings()
        {

            NewAtmosPressure.Value = string.Empty;
            NewTestEngineer.Value = string.Empty;
            NewDeviceId.Value = string.Empty;
            NewUpdateRate.Value = string.Empty;
            NewSettingsName.Value = string.Empty;
            NewIssHostName.Value = string.Empty;

            NewPathPerformance.Value = string.Empty;
            NewVOSvsAGA10Limit.Value = string.Empty;
            NewVOSFPRatioLimit.Value = string.Empty;

            NewProfileFactorValue.Value = string.Empty;
            NewProfileFactorLimit.Value = string.Empty;

            NewAsymmetryLimit.Value = string.Empty;
            NewSwirlAngleLimit.Value = string.Empty;

            NewAxialVOGRatioValue.Value = string.Empty;
            NewAxialVOGRatioLimit.Value = string.Empty;

            NewSwirlVOGRatioValue1.Value = string.Empty;
            NewSwirlVOGRatioValue2.Value = string.Empty;
            NewSwirlVOGRatioLimit.Value = string.Empty;    
        }
    }
}
