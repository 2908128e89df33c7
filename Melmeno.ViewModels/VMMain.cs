/*
 * Main-window view model that runs one meter-analysis session: it gets data either live from a
 * meter connection (or a simulator) or from a chosen log file, buffers the observations and builds
 * a health-check result from a fixed-size window of them. DoStartFunction or DoSelectLogFile
 * creates the active ICollectMeterData model and subscribes to its events. ParametersReceived
 * enables capture, NewObservationReceived appends to the history and to the rolling window, and
 * ObservationChanged enables the health check once RequiredRecords observations exist. Work that
 * touches bound state is queued on the dispatcher captured in the constructor. DetermineEnables
 * maps each application state to the command enable flags, and settings, gas composition and
 * process conditions persist through MelmeNoSettings between runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;

using System.IO;
using System.Windows.Threading;

using Midafen.MVVM;
using Midafen.MVVM.Enums;
using Midafen.Languages;

using ISSLib;
using Melmeno.Common;
using Melmeno.Common.Enums;
using Melmeno.Common.Constants;
using Melmeno.Common.DebugLog;
using Melmeno.Common.GasData;
using Melmeno.Common.ProcessData;
using Melmeno.Common.SettingsData;
using Melmeno.Common.USMData;

using Melmeno.ModelInterface;
using Melmeno.SimulatorModel;
using Melmeno.IssModel;
using Melmeno.LogFileModel;
using Melmeno.SettingsFileModel;

using Melmeno.ViewModels.DeviceData;
using Melmeno.ViewModels.Enums;
using Melmeno.ViewModels.ProcessData;
using Melmeno.ViewModels.SettingsData;
using System.Windows.Data;

namespace Melmeno.ViewModels
{
    /// <summary>
    /// Holds the session state shared by all command handlers: the active data model, the gate
    /// flags and the two observation collections. Model events are routed into this state through
    /// the dispatcher.
    /// </summary>
    public class VMMain : ViewModelBase
    {
        /// <summary>
        /// Multiplier for the live history cap, MaxRecords = RequiredRecords * MAX_RECORD; with
        /// RequiredRecords 10 the live history keeps at most 100 observations.
        /// </summary>
        private const int MAX_RECORD = 10;

        /// <summary>
        /// Dispatcher of the thread that ran the constructor. UpdateStatus and the connection-event
        /// handlers queue their updates through it, so collection changes and status text are
        /// applied on that thread.
        /// </summary>
        private readonly Dispatcher mCurrentDispatcher;

        private EFunctionTypes mSelectedFunction;
        private LanguageManager mLangMan;

        /// <summary>
        /// Active data source: null on the home screen, a live or simulator model after
        /// DoStartFunction, or a log-file model after DoSelectLogFile. LogFileName, DoShowComm and
        /// OnClose all test it for null.
        /// </summary>
        private ICollectMeterData mCollectDataModel;

        private VMSettings mSettingsVM;
        private VMProcessConditions mProcessConditionsVM;        

        private Settings mAppliedSetting;
        private GasComposition mAppliedGasComposition;
        private ProcessConditions mAppliedProcessConditions;

        private bool mStatusProgressBarVisibility;
        private string mProgressBarValue;
        private int mStatusProgress;
        /// <summary>
        /// One-based position into MeterObservations; after a data source completes, setting it
        /// moves the health-check window.
        /// </summary>
        private int mDisplayIndex;
        /// <summary>
        /// Cap on MeterObservations in live mode; recomputed whenever the settings dialog closes.
        /// </summary>
        private int mMaxRecords;

        /// <summary>
        /// Capture gate: NewObservationReceived discards every observation while this is false.
        /// Pause, resume, start and start-over toggle it without touching the model.
        /// </summary>
        private bool mDataCaptureStarted;
        /// <summary>
        /// Set once the model reports any result. Until then the DisplayIndex setter only raises
        /// notifications and does not rebuild the health-check window.
        /// </summary>
        private bool mIsDataCompleted;

        private MeterControl mMeterStatus;
        private MeterParameters mMeterInformation;
        private MeterHealthCheck mMeterHealthCheckResult;
        private bool mHealthCheckResultAvailable;
        private MeterObservation mCurrentObservation;
        /// <summary>
        /// Full history of captured observations; trimmed from the front at MaxRecords in live mode
        /// only, unbounded for log files.
        /// </summary>
        private ObservableCollection<MeterObservation> mMeterObservations;
        /// <summary>
        /// Rolling window of at most RequiredRecords observations; this is the set handed to
        /// MeterHealthCheck and to the log grid.
        /// </summary>
        private ObservableCollection<MeterObservation> mHealthCheckObservations;
        private bool mIsParametersAvailable;
        private CollectionViewSource mMeterObservationsView;
        private CollectionViewSource mHealthCheckObservationsView;
        /// <summary>
        /// View over AGCChartTypes, whose pairs map an observation property key to its display
        /// label.
        /// </summary>
        private CollectionView mAGCChart;
        private ObservableCollection<KeyValuePair<string, string>> mAGCChartTypes;

        private Symbols mSymbols;

        private string mStatusMessage;

        /// <summary>
        /// Static, so it is shared by every instance; OnClose asks for confirmation only while this
        /// is false and a health-check result exists.
        /// </summary>
        public static bool ReportSaved;

        #region Commands

        #region menu commands

        //commands for the menu's
        //file menu

        public ViewModelCommand Home { get; set; }

        public ViewModelCommand OpenSettings { get; set; }

        public ViewModelCommand OpenProcessConditions { get; set; }

        //function menu

        public ViewModelCommand StartFunction { get; set; }

        public ViewModelCommand SelectLogFile { get; set; }

        public ViewModelCommand StartDataCapture { get; set; }

        public ViewModelCommand PauseDataCapture { get; set; }

        public ViewModelCommand ResumeDataCapture { get; set; }

        public ViewModelCommand PerformHealthCheck { get; set; }

        public ViewModelCommand CheckReport { get; set; }

        public ViewModelCommand ExitApplication { get; set; }

        //help menu

        public ViewModelCommand ShowAbout { get; set; }

        //debug menu

        public ViewModelCommand ShowComm { get; set; }

        //view menu

        public ViewModelCommand ShowLogGrid { get; set; }

        #endregion

        #region overrides

        /// <summary>
        /// Filled by a dispatcher call queued in the constructor, so it stays null for the rest of
        /// the constructor body; UpdateStatus reads it only inside its own queued action, which
        /// runs after that assignment.
        /// </summary>
        public LanguageManager LangMan
        {
            get { return mLangMan; }
            set
            {
                mLangMan = value;
                NotifyPropertyChanged("LangMan");
            }
        }

        #endregion        

        public EFunctionTypes SelectedFunction
        {
            get { return mSelectedFunction; }
            set
            {
                mSelectedFunction = value;                
                NotifyPropertyChanged("SelectedFunction");
            }
        }

        public VMSettings SettingsVM
        {
            get { return mSettingsVM; }
            set
            {
                mSettingsVM = value;
                NotifyPropertyChanged("SettingsVM");
            }
        }

        public VMProcessConditions ProcessConditionsVM
        {
            get { return mProcessConditionsVM; }
            set
            {
                mProcessConditionsVM = value;
                NotifyPropertyChanged("ProcessConditionsVM");
            }
        }

        public Settings AppliedSetting
        {
            get { return mAppliedSetting; }
            set
            {
                mAppliedSetting = value;
                NotifyPropertyChanged("AppliedSetting");
            }
        }

        public GasComposition AppliedGasComposition
        {
            get { return mAppliedGasComposition; }
            set
            {
                mAppliedGasComposition = value;
                NotifyPropertyChanged("AppliedGasComposition");
            }
        }

        public int StatusProgress
        {
            get { return mStatusProgress; }

            set
            {
                mStatusProgress = value;
                NotifyPropertyChanged("StatusProgress");
            }
        }

        public bool StatusProgressBarVisibility
        {
            get { return mStatusProgressBarVisibility; }

            set
            {
                mStatusProgressBarVisibility = value;
                NotifyPropertyChanged("StatusProgressBarVisibility");
            }
        }

        public string ProgressBarValue
        {
            get { return mProgressBarValue; }

            set
            {
                mProgressBarValue = value;
                NotifyPropertyChanged("ProgressBarValue");
            }
        }

        public ProcessConditions AppliedProcessConditions
        {
            get { return mAppliedProcessConditions; }
            set
            {
                mAppliedProcessConditions = value;
                NotifyPropertyChanged("AppliedProcessConditions");
            }
        }

        /// <summary>
        /// Picks CurrentObservation at index value - 1 and, once data is complete, refills
        /// HealthCheckObservations with a RequiredRecords-wide slice of the history.
        /// </summary>
        public int DisplayIndex
        {
            get { return mDisplayIndex; }
            set
            {
                mDisplayIndex = value;
                if (mCollectDataModel != null)
                {
                    // While data is still arriving the window is kept by NewObservationReceived
                    // instead, so the setter only notifies.
                    if (mIsDataCompleted)
                    {
                        // Index value - 1 is used only when value does not exceed the number of
                        // stored observations.
                        if (MeterObservations.Count > (value - 1))
                        {
                            CurrentObservation = MeterObservations[value - 1];
                            NotifyPropertyChanged("CurrentObservation");
                        }

                        int observationCount = ObservationCount;
                        NotifyPropertyChanged("DisplayIndex");
                        int startIndex = 0;
                        int endIndex = 0;
                        // When the history is no larger than the window, the whole history is
                        // used: 8 observations with RequiredRecords 10 gives items 0..7.
                        if (observationCount <= AppliedSetting.RequiredRecords)
                        {
                            startIndex = 0;
                            endIndex = observationCount;

                        }
                        else if (observationCount > AppliedSetting.RequiredRecords)
                        {
                            // Window of RequiredRecords items starting at the current observation,
                            // index value - 1. Example with 30 observations and RequiredRecords 10:
                            // value 5 gives items 4..13; value 25 falls through to the last 10,
                            // items 20..29.
                            if ((observationCount - value + 1) >= AppliedSetting.RequiredRecords)
                            {
                                startIndex = value - 1;
                                endIndex = startIndex + AppliedSetting.RequiredRecords;
                            }
                            else if ((observationCount - value + 1) < AppliedSetting.RequiredRecords)
                            {
                                startIndex = observationCount - AppliedSetting.RequiredRecords;
                                endIndex = observationCount;
                            }
                        }

                        // The window is rebuilt only from a non-empty history; with no
                        // observations its current contents are left as they are.
                        if (MeterObservations.Count > 0)
                        {
                            // Clear and re-add raise collection notifications on each step, so
                            // bound views and HealthCheckObservationsView refresh with the new
                            // slice.
                            HealthCheckObservations.Clear();
                            for (int i = startIndex; i < endIndex; i++)
                            {
                                HealthCheckObservations.Add(MeterObservations[i]);
                            }
                        }
                    }
                }
                // Raised on every path, including when no model exists or data is still arriving,
                // so bindings always see the new index.
                NotifyPropertyChanged("DisplayIndex");
            }
        }

        /// <summary>
        /// Only this class sets it, as RequiredRecords * MAX_RECORD.
        /// </summary>
        public int MaxRecords
        {
            get { return mMaxRecords; }
            private set { mMaxRecords = value; }
        }

        /// <summary>
        /// Counts the full history, not the health-check window. It has no setter, so
        /// NewObservationReceived raises its change notification by hand.
        /// </summary>
        public int ObservationCount
        {
            get
            {
                return MeterObservations.Count;
            }
        }

        public MeterControl MeterStatus
        {
            get { return mMeterStatus; }
            set
            {
                mMeterStatus = value;
                NotifyPropertyChanged("MeterStatus");
            }
        }

        public MeterParameters MeterInformation
        {
            get { return mMeterInformation; }
            set
            {
                mMeterInformation = value;
                NotifyPropertyChanged("MeterInformation");
            }
        }

        public bool HealthCheckResultAvailable
        {
            get { return mHealthCheckResultAvailable; }
            set
            {
                mHealthCheckResultAvailable = value;
                NotifyPropertyChanged("HealthCheckResultAvailable");
            }
        }

        public MeterHealthCheck MeterHealthCheckResult
        {
            get { return mMeterHealthCheckResult; }
            set
            {
                mMeterHealthCheckResult = value;
                NotifyPropertyChanged("MeterHealthCheckResult");
            }
        }

        public MeterObservation CurrentObservation
        {
            get { return mCurrentObservation; }
            set
            {
                mCurrentObservation = value;
                NotifyPropertyChanged("CurrentObservation");
            }
        }

        public ObservableCollection<MeterObservation> MeterObservations
        {
            get { return mMeterObservations; }
            set
            {
                mMeterObservations = value;
                NotifyPropertyChanged("MeterObservations");
            }
        }

        public ObservableCollection<MeterObservation> HealthCheckObservations
        {
            get { return mHealthCheckObservations; }
            set
            {
                mHealthCheckObservations = value;
                NotifyPropertyChanged("HealthCheckObservations");
            }
        }

        public CollectionViewSource MeterObservationsView
        {
            get { return mMeterObservationsView; }
            set
            {
                mMeterObservationsView = value;
                NotifyPropertyChanged("MeterObservationsView");
            }
        }

        public CollectionViewSource HealthCheckObservationsView
        {
            get { return mHealthCheckObservationsView; }
            set
            {
                mHealthCheckObservationsView = value;
                NotifyPropertyChanged("HealthCheckObservationsView");
            }
        }

        public bool IsParametersAvailable
        {
            get { return mIsParametersAvailable; }
            set
            {
                mIsParametersAvailable = value;
                NotifyPropertyChanged("IsParametersAvailable");
            }
        }

        /// <summary>
        /// Setter raises no notification; the list is built once in the constructor.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> AGCChartTypes
        {
            get { return mAGCChartTypes; }
            set { mAGCChartTypes = value; }
        }

        public CollectionView AGCChart
        {
            get { return mAGCChart; }
            set
            {
                mAGCChart = value;
                NotifyPropertyChanged("AGCChart");
            }
        }

        public Symbols Symbols
        {
            get { return mSymbols; }
            set
            {
                mSymbols = value;
                NotifyPropertyChanged("Symbols");
            }
        }

        /// <summary>
        /// Read through from the active model, so every place that replaces or clears
        /// mCollectDataModel raises the LogFileName notification itself.
        /// </summary>
        public string LogFileName
        {
            get
            {
                return mCollectDataModel != null ? mCollectDataModel.LogFileName : string.Empty;                
            }
        }

        public string StatusMessage
        {
            get { return mStatusMessage; }
            set
            {
                mStatusMessage = value;
                NotifyPropertyChanged("StatusMessage");
            }
        }

        /// <summary>
        /// DoStartOver does nothing while this is false.
        /// </summary>
        public bool GoHome { get; set; }

        #endregion

        #region constructor & private methods

        /// <summary>
        /// Order matters here: AppliedSetting must be loaded first, because MaxRecords,
        /// GetLastProcessConditions and Symbols all read it.
        /// </summary>
        public VMMain()
        {
            try
            {
                //get the current dispatcher to be cross thread compatible
                mCurrentDispatcher = Dispatcher.CurrentDispatcher;
                // Queued rather than assigned directly; the UpdateStatus call below is queued on
                // the same dispatcher afterwards, so it runs after LangMan is set.
                mCurrentDispatcher.BeginInvoke(new System.Action(() => { LangMan = LanguageManager; }));

                SelectedFunction = EFunctionTypes.EAnalyzeIssData;
                AppliedSetting = GetLastSettings();
                // With RequiredRecords 10, MaxRecords becomes 100.
                MaxRecords = AppliedSetting.RequiredRecords * MAX_RECORD;
                AppliedGasComposition = GetLastGasComposition();
                // Needs AppliedSetting.Unit and AtmosPressure, hence its place after the settings
                // load.
                AppliedProcessConditions = GetLastProcessConditions();
                MeterStatus = new MeterControl();
                MeterObservations = new ObservableCollection<MeterObservation>();
                HealthCheckObservations = new ObservableCollection<MeterObservation>();
                // The views wrap the same collection instances, so these collections are cleared
                // and refilled later but never replaced.
                MeterObservationsView = new CollectionViewSource { Source = MeterObservations };
                HealthCheckObservationsView = new CollectionViewSource { Source = HealthCheckObservations };
                // Subscribed before the commands exist, which is why ObservationChanged checks
                // PerformHealthCheck for null.
                MeterObservations.CollectionChanged += new NotifyCollectionChangedEventHandler(ObservationChanged);

                //all menu's
                //file menu
                Home = new ViewModelCommand(DoStartOver);
                OpenSettings = new ViewModelCommand(DoOpenSettings);
                OpenProcessConditions = new ViewModelCommand(DoOpenProcessConditions);
                //function menu
                StartFunction = new ViewModelCommand(DoStartFunction);
                SelectLogFile = new ViewModelCommand(DoSelectLogFile);
                StartDataCapture = new ViewModelCommand(DoStartDataCapture);
                PerformHealthCheck = new ViewModelCommand(DoPerformHealthCheck);
                CheckReport = new ViewModelCommand(DoCheckReport);
                ExitApplication = new ViewModelCommand(DoClose);
                //help menu
                ShowAbout = new ViewModelCommand(DoShowAbout);
                //debug menu
                ShowComm = new ViewModelCommand(DoShowComm);
                //view menu
                ShowLogGrid = new ViewModelCommand(DoShowLogGrid);
                
                PauseDataCapture = new ViewModelCommand(DoPauseCapture);
                ResumeDataCapture = new ViewModelCommand(DoResumeCapture);

                // Pause and resume stay off until DoStartDataCapture sets them for the chosen
                // mode.
                PauseDataCapture.ExecuteEnable = false;
                ResumeDataCapture.ExecuteEnable = false;
                // mCollectDataModel is still null here, so this only stores the index and raises
                // the notification.
                DisplayIndex = 1;
                // Capture gate starts closed.
                mDataCaptureStarted = false;
                MeterHealthCheckResult = null;
                // Each key is paired with the label shown for it.
                AGCChartTypes = new ObservableCollection<KeyValuePair<string, string>>()
                {
                    new KeyValuePair<string, string>("AGCLevelA","AGC Levels A > B"),
                    new KeyValuePair<string, string>("AGCLevelB","AGC Levels B > A"),
                    new KeyValuePair<string, string>("AGCLevelAverage","AGC Levels Average"),
                    new KeyValuePair<string, string>("AGCLimitA","AGC Limits A > B"),
                    new KeyValuePair<string, string>("AGCLimitB","AGC Limits B > A"),
                    new KeyValuePair<string, string>("AGCLimitAverage","AGC Limits Average"),
                    new KeyValuePair<string, string>("RatioLimitAToLevelA","AGC Ratio A > B"),
                    new KeyValuePair<string, string>("RatioLimitBToLevelB","AGC Ratio B > A"),
                    new KeyValuePair<string, string>("AvgAGCLimitRatio","AGC Ratio Average")                    
                };

                AGCChart = new CollectionView(AGCChartTypes);

                Symbols = new Symbols(AppliedSetting.Unit);

                // DetermineEnables dereferences every command, so this call must stay after all
                // command assignments above.
                DetermineEnables(EApplicationStates.Home);
                UpdateStatus(EStatusMessage.StatusWelcome);                

                HealthCheckResultAvailable = false;
                GoHome = true;
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }
      
        /// <summary>
        /// Resets everything to the start state; the live meter connection and the log-file
        /// reading are stopped.
        /// </summary>
        private void DoStartOver(object notused)
        {
            try
            {
                if (GoHome)
                {
                    // Only these two modes can have a running model; the AGA calculation mode
                    // never creates one.
                    if (SelectedFunction == EFunctionTypes.EAnalyzeIssData || SelectedFunction == EFunctionTypes.EAnalyzeOfflineData)
                    {
                        if (mCollectDataModel != null)
                        {
                            // Handlers are detached before the model stops, so neither the result
                            // it publishes on stopping nor late data reaches the next session or
                            // the cleared collections.
                            DetachEventHandlers(mCollectDataModel);
                            mCollectDataModel.ConnectionStop();
                        }
                    }
                    // Dropped in every mode, so the next DoStartFunction or DoSelectLogFile starts
                    // from a fresh model.
                    mCollectDataModel = null;
                    NotifyPropertyChanged("LogFileName");
                    // Clearing raises ObservationChanged, but with zero observations the count is
                    // below RequiredRecords (for any positive setting), so the health check is not
                    // re-enabled.
                    MeterObservations.Clear();
                    HealthCheckObservations.Clear();
                    mDataCaptureStarted = false;
                    mIsDataCompleted = false;
                    MeterInformation = null;
                    IsParametersAvailable = false;
                    HealthCheckResultAvailable = false;
                    MeterHealthCheckResult = null;
                    // Restores the home command set, including disabling pause and resume.
                    DetermineEnables(EApplicationStates.Home);
                    UpdateStatus(EStatusMessage.StatusWelcome);
                }
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        private void DoOpenSettings(object notused)
        {
            try
            {
                // Kept so the unit change can be detected after the dialog closes.
                EMeasurementUnits originalUnit = AppliedSetting.Unit;
                SettingsVM = new VMSettings(AppliedSetting);
                ViewService.Instance.ShowView(Views.Settings, SettingsVM, true);
                // Everything from here runs after ShowView returns and reads AppliedSetting again,
                // so the cap and the saved settings use the values as they stand after the dialog.
                MaxRecords = AppliedSetting.RequiredRecords * MAX_RECORD;

                //save applied setting to upgrade
                MelmeNoSettings.Default.MelmenoSettings = AppliedSetting;
                // Saved even when nothing changed.
                MelmeNoSettings.Default.Save();

                // Symbols and process conditions depend only on the unit, so they are left as they
                // are when the unit is the same.
                if (originalUnit == AppliedSetting.Unit)
                {
                    return;
                }
               
                Symbols = new Symbols(AppliedSetting.Unit);
                NotifyPropertyChanged("Symbols");                
                // Converts the current process values in place from the old unit to the new one,
                // using the applied atmospheric pressure.
                AppliedProcessConditions.Convert(originalUnit, AppliedSetting.Unit, AppliedSetting.AtmosPressure);                
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        private void DoOpenProcessConditions(object notused)
        {
            ShowProcessConditions();
        }

        private void ShowProcessConditions()
        {
            try
            {
                // The dialog works on the applied gas composition and process conditions objects,
                // which are then read back below.
                ProcessConditionsVM = new VMProcessConditions(AppliedGasComposition, AppliedProcessConditions, AppliedSetting,Symbols);
                ViewService.Instance.ShowView(Views.ProcessConditions, ProcessConditionsVM, true);

                //save applied setting to upgrade
                MelmeNoSettings.Default.MelmenoGases = AppliedGasComposition.SerializedGasList();
                // All five process values are saved together with the unit name below;
                // GetLastProcessConditions restores them only when that unit name matches the
                // current setting.
                MelmeNoSettings.Default.BasePressure = AppliedProcessConditions.BasePressure;
                MelmeNoSettings.Default.BaseTemperature = AppliedProcessConditions.BaseTemperature;
                MelmeNoSettings.Default.CombTemperature = AppliedProcessConditions.CombTemperature;
                MelmeNoSettings.Default.ProcessPressure = AppliedProcessConditions.ProcessPressure;
                MelmeNoSettings.Default.ProcessTemperature = AppliedProcessConditions.ProcessTemperature;
                MelmeNoSettings.Default.ProcessCondUnit = AppliedSetting.Unit.ToString();
                MelmeNoSettings.Default.Save();
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        private void DoStartFunction(object notused)
        {
            try
            {                
                // Each mode sets its own next state; the AGA calculation mode only shows the
                // dialog and keeps StartFunction usable.
                switch (SelectedFunction)
                {
                    case EFunctionTypes.EAnalyzeIssData:
                        mDataCaptureStarted = false;
                        // The port setting chooses between the simulator model and the live meter
                        // model.
                        if (AppliedSetting.SelectedPort == "SIMULATOR")
                        {
                            mCollectDataModel = new MSimulator(AppliedSetting);
                        }
                        else
                        {
                            mCollectDataModel = new MIssData(AppliedSetting);
                        }
                        
                        // Handlers are attached before ConnectionStart, so events raised while the
                        // connection starts are not missed.
                        AttachEventHandlers(mCollectDataModel);
                        UpdateStatus(EStatusMessage.StatusCollectingParameters);
                        // The capture gate is still closed, so any observations arriving now are
                        // dropped until DoStartDataCapture opens it.
                        mCollectDataModel.ConnectionStart();
                        DetermineEnables(EApplicationStates.WaitingParameterOrFile);
                        break;
                    case EFunctionTypes.EAGACalculation:
                        ProcessConditionsVM = new VMProcessConditions(AppliedGasComposition, AppliedProcessConditions, AppliedSetting, Symbols);
                        ViewService.Instance.ShowView(Views.ProcessConditions, ProcessConditionsVM, true);
                        StartFunction.ExecuteEnable = true;
                        break;
                    // No model is created here; DoSelectLogFile creates it once a file is chosen.
                    case EFunctionTypes.EAnalyzeOfflineData:
                        SelectLogFile.ExecuteEnable = true;
                        mDataCaptureStarted = false;
                        UpdateStatus(EStatusMessage.StatusWaitingLogFile);
                        DetermineEnables(EApplicationStates.WaitingParameterOrFile);
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        /// <summary>
        /// Only reopens the gate; the model is not told. Observations that arrived while paused
        /// were discarded and are not recovered.
        /// </summary>
        private void DoResumeCapture(object parameter)
        {
            if (!mDataCaptureStarted)
            {
                mDataCaptureStarted = true;
                ResumeDataCapture.ExecuteEnable = false;
                PauseDataCapture.ExecuteEnable = true;
            }
        }

        /// <summary>
        /// Closes the gate while the model keeps running; NewObservationReceived drops whatever
        /// arrives until resume.
        /// </summary>
        private void DoPauseCapture(object parameter)
        {
            if (mDataCaptureStarted)
            {
                mDataCaptureStarted = false;
                ResumeDataCapture.ExecuteEnable = true;
                PauseDataCapture.ExecuteEnable = false;
            }
        }

        private void DoSelectLogFile(object notused)
        {
            try
            {
                // Starts in the user's documents folder and switches to the stored last folder
                // only if it still exists on disk.
                string lastLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (!string.IsNullOrEmpty(MelmeNoSettings.Default.LastLocation))
                {
                    if (Directory.Exists(MelmeNoSettings.Default.LastLocation))
                    {
                        lastLocation = MelmeNoSettings.Default.LastLocation;
                    }
                }

                string filename = ViewService.Instance.OpenFile(lastLocation, string.Empty,
                                                                     FilesInfo.LogFileExtension,
                                                                     FilesInfo.LogFileFilter);
                // A cancelled dialog returns an empty name and nothing changes.
                if (!string.IsNullOrEmpty(filename))
                {
                    if (System.IO.File.Exists(filename))
                    {
                        // The folder of the chosen file becomes the next starting location.
                        MelmeNoSettings.Default.LastLocation = System.IO.Path.GetDirectoryName(filename);
                        MelmeNoSettings.Default.Save();

                        // Replaces any existing model. The file is not read until
                        // DoStartDataCapture calls ConnectionStart.
                        mCollectDataModel = new MLogFile(AppliedSetting)
                        {
                            LogFileName = string.Copy(filename)
                        };
                        NotifyPropertyChanged("LogFileName");                        
                        StartDataCapture.ExecuteEnable = true;
                        // Attached before the model starts, so the first rows and the final result
                        // reach this view model.
                        AttachEventHandlers(mCollectDataModel);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        private void DoStartDataCapture(object notused)
        {
            try
            {
                // Ignores repeated starts while the gate is already open.
                if (mDataCaptureStarted) {
                    return;
                }
                
                // Runs before the mode switch, so for log files ShowLogGrid is already enabled
                // when rows begin to arrive.
                DetermineEnables(EApplicationStates.WaitingObservations);
                switch (SelectedFunction)
                {
                    case EFunctionTypes.EAnalyzeOfflineData:
                        // The gate opens before the loader thread starts, so its first rows are kept.
                        mDataCaptureStarted = true;
                        mCollectDataModel.ConnectionStart();
                        // Pause and resume are not offered for a log file; its rows are loaded in
                        // one pass.
                        PauseDataCapture.ExecuteEnable = false;
                        ResumeDataCapture.ExecuteEnable = false;
                        break;
                    case EFunctionTypes.EAnalyzeIssData:
                        // The live model has been running since DoStartFunction; opening the gate
                        // is all that starts capture.
                        mDataCaptureStarted = true;
                        PauseDataCapture.ExecuteEnable = true;
                        ResumeDataCapture.ExecuteEnable = false;
                        UpdateStatus(EStatusMessage.StatusCollectingData);
                        break;
                }
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        private void DoPerformHealthCheck(object notused)
        {
            DoHealthcheck();            
        }

        /// <summary>
        /// Public so it can be called directly as well as through the PerformHealthCheck command.
        /// </summary>
        public void DoHealthcheck()
        {
            try
            {
                // Needs a full window: with RequiredRecords 10 and 7 observations in the window,
                // only the message is shown.
                if (HealthCheckObservations.Count < AppliedSetting.RequiredRecords)
                {
                    ViewService.Instance.ShowMessage(LanguageManager.GetText(Messages.MsgRecordNotEnough), LanguageManager.GetText(Messages.HeadingMelmeno));
                    return;
                }
                else
                {
                    // The live connection is stopped so the window cannot change after the result
                    // is built; a log-file model is not stopped here.
                    if (SelectedFunction == EFunctionTypes.EAnalyzeIssData)
                    {
                        mCollectDataModel.ConnectionStop();
                    }

                    PauseDataCapture.ExecuteEnable = false;
                    ResumeDataCapture.ExecuteEnable = false;
                    // The process-conditions dialog is shown first, so values edited there feed
                    // into the result built below.
                    ShowProcessConditions();
                    string logName = mCollectDataModel.LogFileName;
                    // Built from the current window: either the last RequiredRecords observations
                    // received, or the slice chosen through DisplayIndex after data completed.
                    MeterHealthCheckResult = new MeterHealthCheck(AppliedSetting, Symbols, MeterStatus, MeterInformation, AppliedGasComposition, AppliedProcessConditions,
                                                                  HealthCheckObservations,
                                                                  HealthCheckObservationsView, LangMan,SelectedFunction,logName);
                    NotifyPropertyChanged("MeterHealthCheckResult");
                    HealthCheckResultAvailable = true;
                    // Moves to the report state, which enables CheckReport and the log grid and
                    // disables capture controls.
                    DetermineEnables(EApplicationStates.ReadyShowReport);
                }
            }
            catch(Exception e)
            {
                // Any failure while building the result shows this message and leaves
                // HealthCheckResultAvailable unchanged.
                ViewService.Instance.ShowMessage("Cannot perform healthcheck. Please try again.", "Error",
                                                   MessageButton.OK, MessageIcon.Exclamation);
                Logger.WriteException(e);
                return;
            }            
        }

        private void DoCheckReport(object notused)
        {
            // The only step that leads to ReadySaveReport; it disables CheckReport again.
            DetermineEnables(EApplicationStates.ReadySaveReport);
        }

        private void DoClose(object notused)
        {
            ViewService.Instance.Close(Views.Main, ViewResult.Ok);
        }

        private void DoShowAbout(object notused)
        {
            ViewService.Instance.ShowView(Views.About, new VMAbout(), true);
        }

        private void DoShowComm(object notused)
        {
            // Does nothing before a data source exists.
            if (mCollectDataModel != null)
                mCollectDataModel.ShowCommView();
        }

        private void DoShowLogGrid(object notused)
        {
            // Passes the window collection itself, not a copy, so the grid shows at most
            // RequiredRecords rows.
            ViewService.Instance.ShowView(Views.LogGrid, new VMLogGrid(mHealthCheckObservations), true);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Queued on the dispatcher, so it can be called from connection-event handlers; LangMan
        /// and ObservationCount are read when the action runs, not when it is queued.
        /// </summary>
        private void UpdateStatus(EStatusMessage status)
        {
            mCurrentDispatcher.BeginInvoke(new System.Action(() =>
                {
                    switch (status)
                    {
                        case EStatusMessage.StatusWelcome:
                            StatusMessage = LangMan.GetText("StatusWelcome");
                            StatusProgressBarVisibility = false;
                            break;
                        case EStatusMessage.StatusCollectingParameters:
                            StatusMessage = LangMan.GetText("StatusCollectingParameters");
                            StatusProgressBarVisibility = false;
                            break;
                        case EStatusMessage.StatusWaitingLogFile:
                            StatusMessage = LangMan.GetText("StatusWaitingLogFile");
                            StatusProgressBarVisibility = false;
                            break;
                        case EStatusMessage.StatusReadyCollectData:
                            StatusMessage = LangMan.GetText("StatusReadyCollectData");
                            StatusProgressBarVisibility = false;
                            break;
                        case EStatusMessage.StatusCollectingData:
                            StatusProgressBarVisibility = true;
                            string message = LangMan.GetText("StatusCollectingData");
                            // Percentage of the window filled, rounded with Math.Round's default
                            // half-to-even rule: 4 of 10 gives 40, 1 of 8 gives 12.5 which becomes
                            // 12, and 15 of 10 gives 150.
                            double progress = Math.Round((ObservationCount * 100.00) / AppliedSetting.RequiredRecords);
                            StatusMessage = message;
                            StatusProgress = Convert.ToInt32(progress);
                            // Shown as the rounded number followed by the unit-dependent percent
                            // symbol, for example 40 and the symbol.
                            ProgressBarValue = progress + Symbols.Percent;
                            break;
                        case EStatusMessage.StatusCollectingDataReady:
                            StatusMessage = LangMan.GetText("StatusCollectingDataReady");
                            StatusProgressBarVisibility = false;
                            break;
                        case EStatusMessage.StatusUsmDiag:
                            StatusMessage = LangMan.GetText("StatusUsmDiag");
                            StatusProgressBarVisibility = false;
                            break;
                        case EStatusMessage.StatusUsmReport:
                            StatusMessage = LangMan.GetText("StatusUsmReport");
                            StatusProgressBarVisibility = false;
                            break;                        
                        // Other values leave the status untouched.
                        default:
                            return;
                    }
                }));
        }

        /// <summary>
        /// Static because it reads only stored settings; it runs before any instance state exists.
        /// </summary>
        private static Settings GetLastSettings()
        {

            //for upgrade get the last settings if available
            if (MelmeNoSettings.Default.MelmenoSettings != null)
            {
                // The stored object itself is returned, so later edits to AppliedSetting act on it
                // until the next save.
                return MelmeNoSettings.Default.MelmenoSettings;
            }

            // No stored settings means the defaults of a new Settings.
            return new Settings();
        }

        private static GasComposition GetLastGasComposition()
        {
            GasComposition gases = new GasComposition();
            // An empty stored list leaves the default composition.
            if (!String.IsNullOrEmpty(MelmeNoSettings.Default.MelmenoGases))
            {
                gases.DeSerializeGasList(MelmeNoSettings.Default.MelmenoGases);
            }
            return gases;
        }

        private ProcessConditions GetLastProcessConditions()
        {
            // Starts from defaults for the current unit and atmospheric pressure.
            ProcessConditions conditions = new ProcessConditions(AppliedSetting.Unit, AppliedSetting.AtmosPressure);
            // Stored values are used only if they were saved under the same unit name as the
            // current setting; otherwise the defaults are kept.
            if (MelmeNoSettings.Default.ProcessCondUnit == AppliedSetting.Unit.ToString())
            {
                // If any one stored field equals -999, none are restored, so all five values come
                // from storage together or none do.
                if (MelmeNoSettings.Default.BasePressure != -999
                    && MelmeNoSettings.Default.BaseTemperature != -999
                    && MelmeNoSettings.Default.CombTemperature != -999
                    && MelmeNoSettings.Default.ProcessPressure != -999
                    && MelmeNoSettings.Default.ProcessTemperature != -999)
                {
                    conditions.BasePressure = MelmeNoSettings.Default.BasePressure;
                    conditions.BaseTemperature = MelmeNoSettings.Default.BaseTemperature;
                    conditions.CombTemperature = MelmeNoSettings.Default.CombTemperature;
                    conditions.ProcessPressure = MelmeNoSettings.Default.ProcessPressure;
                    conditions.ProcessTemperature = MelmeNoSettings.Default.ProcessTemperature;
                }
            }
            return conditions;
        }

        /// <summary>
        /// Fires on every change to the history, including Clear and RemoveAt; once the count
        /// reaches RequiredRecords, each later addition re-enables the health check and sets the
        /// ready status again.
        /// </summary>
        private void ObservationChanged(object notused, NotifyCollectionChangedEventArgs e)
        {
            // The subscription is made in the constructor before this command is created, so early
            // changes are ignored.
            if (PerformHealthCheck != null)
            {
                // Counts the full history, not the window: with RequiredRecords 10, the tenth
                // added observation enables the health check.
                if (ObservationCount >= AppliedSetting.RequiredRecords)
                {
                    PerformHealthCheck.ExecuteEnable = true;
                    UpdateStatus(EStatusMessage.StatusCollectingDataReady);
                }
            }            
        }

        /// <summary>
        /// Pairs with DetachEventHandlers; the same four handlers must be added and removed
        /// together, and a null model is ignored.
        /// </summary>
        private void AttachEventHandlers(ICollectMeterData meterData)
        {
            if(meterData != null)
            {
                meterData.ParametersArrived += ParametersReceived;
                meterData.ControlsArrived += ControlsReceived;
                meterData.ObservationArrived += NewObservationReceived;
                meterData.Result += CollectMeterDataResultReceived;
            }
        }

        /// <summary>
        /// Must be called with the same model that was attached, before that model is stopped or
        /// dropped.
        /// </summary>
        private void DetachEventHandlers(ICollectMeterData meterData)
        {
            if (meterData != null)
            {
                meterData.ParametersArrived -= ParametersReceived;
                meterData.ControlsArrived -= ControlsReceived;
                meterData.ObservationArrived -= NewObservationReceived;
                meterData.Result -= CollectMeterDataResultReceived;
            }
        }

        /// <summary>
        /// Sets every main command for the given state. Only Home, ReadyShowReport and
        /// ReadySaveReport also reset pause and resume; other states leave them to the caller.
        /// </summary>
        private void DetermineEnables(EApplicationStates applicationState)
        {
            switch (applicationState)
            {
                case EApplicationStates.Home:
                    Home.ExecuteEnable = true;
                    OpenSettings.ExecuteEnable = true;
                    OpenProcessConditions.ExecuteEnable = true;
                    ShowLogGrid.ExecuteEnable = false;
                    StartFunction.ExecuteEnable = true;
                    SelectLogFile.ExecuteEnable = false;
                    StartDataCapture.ExecuteEnable = false;
                    PerformHealthCheck.ExecuteEnable = false;
                    CheckReport.ExecuteEnable = false;
                    PauseDataCapture.ExecuteEnable = false;
                    ResumeDataCapture.ExecuteEnable = false;
                    break;
                // Only Home and SelectLogFile stay usable; StartDataCapture waits for parameters
                // (live) or a chosen file (offline).
                case EApplicationStates.WaitingParameterOrFile:
                    Home.ExecuteEnable = true;
                    OpenSettings.ExecuteEnable = false;
                    OpenProcessConditions.ExecuteEnable = false;
                    ShowLogGrid.ExecuteEnable = false;
                    StartFunction.ExecuteEnable = false;
                    SelectLogFile.ExecuteEnable = true;
                    StartDataCapture.ExecuteEnable = false;
                    PerformHealthCheck.ExecuteEnable = false;
                    CheckReport.ExecuteEnable = false;
                    break;
                // The log grid is usable while observations arrive; the health check is re-enabled
                // by ObservationChanged once enough have arrived.
                case EApplicationStates.WaitingObservations:
                    Home.ExecuteEnable = true;
                    OpenSettings.ExecuteEnable = false;
                    OpenProcessConditions.ExecuteEnable = false;
                    ShowLogGrid.ExecuteEnable = true;
                    StartFunction.ExecuteEnable = false;
                    SelectLogFile.ExecuteEnable = false;
                    StartDataCapture.ExecuteEnable = false;
                    PerformHealthCheck.ExecuteEnable = false;
                    CheckReport.ExecuteEnable = false;
                    break;
                case EApplicationStates.ReadyForHealthCheck:
                    Home.ExecuteEnable = true;
                    OpenSettings.ExecuteEnable = false;
                    OpenProcessConditions.ExecuteEnable = false;
                    ShowLogGrid.ExecuteEnable = false;
                    StartFunction.ExecuteEnable = false;
                    SelectLogFile.ExecuteEnable = false;
                    StartDataCapture.ExecuteEnable = false;
                    PerformHealthCheck.ExecuteEnable = true;
                    CheckReport.ExecuteEnable = false;
                    break;
                // CheckReport becomes usable only after a health-check result exists.
                case EApplicationStates.ReadyShowReport:
                    Home.ExecuteEnable = true;
                    OpenSettings.ExecuteEnable = false;
                    OpenProcessConditions.ExecuteEnable = false;
                    ShowLogGrid.ExecuteEnable = true;
                    StartFunction.ExecuteEnable = false;
                    SelectLogFile.ExecuteEnable = false;
                    StartDataCapture.ExecuteEnable = false;
                    PerformHealthCheck.ExecuteEnable = false;
                    CheckReport.ExecuteEnable = true;
                    PauseDataCapture.ExecuteEnable = false;
                    ResumeDataCapture.ExecuteEnable = false;
                    break;
                case EApplicationStates.ReadySaveReport:
                    Home.ExecuteEnable = true;
                    OpenSettings.ExecuteEnable = false;
                    OpenProcessConditions.ExecuteEnable = false;
                    ShowLogGrid.ExecuteEnable = true;
                    StartFunction.ExecuteEnable = false;
                    SelectLogFile.ExecuteEnable = false;
                    StartDataCapture.ExecuteEnable = false;
                    PerformHealthCheck.ExecuteEnable = false;
                    CheckReport.ExecuteEnable = false;
                    PauseDataCapture.ExecuteEnable = false;
                    ResumeDataCapture.ExecuteEnable = false;
                    break;
            }
        }

        #region connection events

        /// <summary>
        /// Converts the raw parameters and marks them available. Capture can start live only after
        /// they have arrived.
        /// </summary>
        private void ParametersReceived(UsParameters parameters)
        {
            try
            {                
                // Assigned before the dispatcher hop, on the thread that raised the event; its
                // change notification is raised from there.
                MeterInformation = new MeterParameters(parameters);
                
                mCurrentDispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Only live mode is enabled here; for log files StartDataCapture was
                        // already enabled when the file was chosen.
                        if (SelectedFunction == EFunctionTypes.EAnalyzeIssData)
                        {
                            StartDataCapture.ExecuteEnable = true;
                            // UpdateStatus queues its own action, so the status changes after this
                            // one finishes.
                            UpdateStatus(EStatusMessage.StatusReadyCollectData);
                        }
                        IsParametersAvailable = true;
                        NotifyPropertyChanged("IsParametersAvailable");
                        NotifyPropertyChanged("MeterInformation");
                    }));
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        /// <summary>
        /// Updates the existing MeterStatus object in place through the static helper, on the
        /// thread that raised the event.
        /// </summary>
        private void ControlsReceived(UsControl control)
        {
            MeterControl.ProcessControls(MeterStatus, control);
        }

        private void NewObservationReceived(UsObservation usobservation)
        {
            try
            {
                // The gate drops observations before capture starts and while paused.
                if(!mDataCaptureStarted)
                {
                    return;
                }
                // Built on the calling thread from the parameters and process conditions current
                // at arrival; the conditions captured here go with the observation into the
                // history.
                MeterObservation observation = new MeterObservation(usobservation, MeterInformation,AppliedProcessConditions);
                
                mCurrentDispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Only live data is capped: with MaxRecords 100, adding the 101st
                        // observation first removes the oldest, while a log file keeps every row.
                        if ((MeterObservations.Count >= MaxRecords)  && (SelectedFunction == EFunctionTypes.EAnalyzeIssData))
                        {
                            MeterObservations.RemoveAt(0);
                        }

                        // The window rolls: with RequiredRecords 10, the 11th observation pushes
                        // out the window's oldest entry.
                        if (HealthCheckObservations.Count >= AppliedSetting.RequiredRecords)
                        {
                            HealthCheckObservations.RemoveAt(0);
                        }

                        MeterObservations.Add(observation);
                        HealthCheckObservations.Add(observation);
                        
                        // ObservationCount has no setter, so its notification is raised here after
                        // each add.
                        NotifyPropertyChanged("ObservationCount");
                        
                        CurrentObservation = observation;                        
                        NotifyPropertyChanged("CurrentObservation");
                        
                        // While data is incomplete the setter only notifies; after completion the
                        // same call would rebuild the window as the last RequiredRecords
                        // observations.
                        DisplayIndex = ObservationCount;
                    }));
                // Queued after the add above on the same dispatcher, so the progress it computes
                // includes the new observation.
                UpdateStatus(EStatusMessage.StatusCollectingData);
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        /// <summary>
        /// Receives the model's final result; every result value marks the data as complete, which
        /// lets DisplayIndex move the window.
        /// </summary>
        private void CollectMeterDataResultReceived(EProcessResult processResult)
        {
            try
            {
                mCurrentDispatcher.BeginInvoke(new System.Action(() =>
                    {
                        // Set before the switch, so results without a message also mark
                        // completion.
                        mIsDataCompleted = true;
                        switch (processResult)
                        {
                            // Each known result shows its own message; for other values no message
                            // is shown.
                            case EProcessResult.Success:
                                ViewService.Instance.ShowMessage(LanguageManager.GetText(Messages.MsgLogLoaded), LanguageManager.GetText(Messages.HeadingMelmeno));
                                break;
                            case EProcessResult.IOExeption:
                                ViewService.Instance.ShowMessage(LanguageManager.GetText(Messages.MsgIOError), LanguageManager.GetText(Messages.HeadingMelmeno));
                                break;
                            case EProcessResult.UnknownException:
                                ViewService.Instance.ShowMessage(LanguageManager.GetText(Messages.MsgUnknownError), LanguageManager.GetText(Messages.HeadingMelmeno));
                                break;
                            default:
                                return;
                        }
                    }));
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        #endregion

        #region overrides
        /// <summary>
        /// Returns whether the main window may close.
        /// </summary>
        public override bool OnClose(ViewResult result)
        {
            bool bCanClose = false;
            // Asks only when a health-check result exists and the report has not been saved; only
            // a Yes answer closes, while No and Cancel keep the window open.
            if(HealthCheckResultAvailable && !ReportSaved)
            {
                if(ShowExitMessage() == MessageResult.Yes)
                {
                    bCanClose = true;
                }             
            }
            else
            {
                bCanClose = true;
            }

            // Any active model is stopped before the answer is returned, whatever that answer is.
            if(mCollectDataModel != null)
                mCollectDataModel.ConnectionStop();

            return bCanClose;
        }

        #endregion
        #endregion

        #region public statics

        /// <summary>
        /// Uses the stored last location if it still exists, otherwise a MelmeNo folder under the
        /// user's documents, created when it is missing.
        /// </summary>
        public static string GetLastLocation()
        {
            string lastLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The MelmeNo folder under documents is created when it is missing, even when the
            // stored location ends up being used.
            if (!Directory.Exists(lastLocation + "\\MelmeNo"))
            {
                Directory.CreateDirectory(lastLocation + "\\MelmeNo");
            }
            lastLocation = lastLocation + "\\MelmeNo";

            // The stored location wins only if it still exists on disk; otherwise the MelmeNo
            // folder is returned.
            if (!String.IsNullOrEmpty(MelmeNoSettings.Default.LastLocation))
            {
                if (Directory.Exists(MelmeNoSettings.Default.LastLocation))
                {
                    lastLocation = MelmeNoSettings.Default.LastLocation;
                }
            }
            return lastLocation;
        }

        /// <summary>
        /// Shows the simulator-mode notice under the settings-changed heading, using the two
        /// language keys passed here.
        /// </summary>
        public void ShowSettingsChanged()
        {
            ViewService.Instance.ShowMessage(LanguageManager.GetText("SimuatorModeSet"),
                                             LanguageManager.GetText("SettingsChanged"));
        }

        /// <summary>
        /// Offers Yes, No and Cancel; OnClose treats only Yes as permission to close.
        /// </summary>
        public MessageResult ShowExitMessage()
        {
            return ViewService.Instance.ShowMessage(LanguageManager.GetText(Messages.MsgReportNotSavedExit),LanguageManager.GetText(Messages.MsgReportNotSavedExitHeader), MessageButton.YesNoCancel);
        }

        /// <summary>
        /// Same three choices as ShowExitMessage, with the not-saved message and heading.
        /// </summary>
        public MessageResult ShowSaveMessage()
        {
            return ViewService.Instance.ShowMessage(LanguageManager.GetText(Messages.MsgReportNotSaved),LanguageManager.GetText(Messages.MsgReportNotSavedHeader), MessageButton.YesNoCancel);
        }
        #endregion
    }
}
