namespace Melmeno.IssModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Midafen.CommManager;
    using Midafen.CommManager.Interfacing;
    using ISSLib;
    using ISSLib.CommBlocks;
    using ISSLib.Devices;
    using ISSLib.Delegates;
    using ISSLib.Tag;
    using Melmeno.Common;
    using Melmeno.Common.Maths;
    using Melmeno.ModelInterface;
    using Timer=System.Timers.Timer;
    using ElapsedEventArgs=System.Timers.ElapsedEventArgs;
    using DebugLog = Common.DebugLog;
    using Enums = Common.Enums;
    using Settings = Common.SettingsData.Settings;
    using UsControl = Common.USMData.UsControl;
    using UsObservation = Common.USMData.UsObservation;
    using UsParameters = Common.USMData.UsParameters;

    /// <summary>
    /// Handles the data transport to and from the meters (S3, S4, 4P,...)
    /// </summary>
    public class MIssData : ICollectMeterData
    {
        #region constants

        /// <summary>
        /// Live readings above this value are treated as the meter's error marker and turned into
        /// NaN by GetDoubleFromTag and GetDecimalFromTag when checkError is true. A reading of
        /// exactly 999999 is still passed through.
        /// </summary>
        private const double ErrorValue = 999999;
        #endregion

        #region class variables

        /// <summary>
        /// Readonly, so the manager created in the constructor is the same one that receives the
        /// tag list, device and block definitions, is started in ConnectionStart and is disposed in
        /// ConnectionStop; no code here creates a replacement.
        /// </summary>
        private readonly CommManager mCommManager;
        /// <summary>
        /// The connection fields (parity, protocol, port, baud rate, data bits, stop bits, device
        /// id) are read while the constructor runs, but the update rate and the unit are read only
        /// when ConnectionStart runs.
        /// </summary>
        private readonly Settings mAppliedSetting;
        private string mLogFileName;
        /// <summary>
        /// Seconds between observation publishes. The default of 1 is replaced by the setting in
        /// ConnectionStart, and the timer interval is this value times 1000, so an update rate of 2
        /// gives 2000 ms. A setting of 0 or less gives an interval System.Timers.Timer rejects with
        /// an ArgumentException, which the catch in ConnectionStart logs, and neither timer is then
        /// started.
        /// </summary>
        private int mUpdateRate = 1;

        /// <summary>
        /// One parameter object for the lifetime of the instance. Parameter tag handlers write into
        /// it and AllParameterTagsReceived publishes this same reference, so values written after
        /// the release are visible to any subscriber that keeps it. Only its PathAngles and
        /// PathLengths lists are replaced, by the path count handlers.
        /// </summary>
        private UsParameters mDeviceParameters;
        /// <summary>
        /// Holds the communication status, protocol, settings and options strings. The constructor
        /// path fills protocol and settings, ConnectionStart overwrites them from the first
        /// protocol's device definition, and the status handler updates the status; each of these
        /// publishes the same object through ControlsArrived.
        /// </summary>
        private UsControl mDeviceControl;
        /// <summary>
        /// Live observation that the observation tag handlers write into and CollectMData
        /// publishes. It starts with 0 paths and is replaced by a new object each time a path count
        /// tag arrives.
        /// </summary>
        private UsObservation mDeviceObservation;
        /// <summary>
        /// Unit chosen in the settings; copied in ConnectionStart and passed to every
        /// UnitConverter.Switch call in the handlers.
        /// </summary>
        private Enums.EMeasurementUnits mMeasurementUnit;
        /// <summary>
        /// False until ConnectionStart sets it, so any handler that runs before then stores raw
        /// meter values.
        /// </summary>
        private bool mSwitchUnit;
        /// <summary>
        /// Release latch: false while the parameter set is still being collected, true once
        /// AllParameterTags has been raised. It is cleared in the constructor path and in
        /// ConnectionStop, and CollectMData publishes nothing while it is false.
        /// </summary>
        private bool mAllParameterTags;
        /// <summary>
        /// Private lock object for the latch check in MelmeNoClientNewTagValue, which can be
        /// entered both from tag events and from the 30 second timer.
        /// </summary>
        private readonly object mAllParameterTagsLock = new object();

        /// <summary>
        /// Update-rate timer whose ticks run CollectMData; created in ConnectionStart, so it is
        /// null before that call.
        /// </summary>
        private Timer mDataCollectTimer;
        /// <summary>
        /// Single 30 second limit on waiting for parameter tags; created in ConnectionStart and
        /// stopped either by the release in MelmeNoClientNewTagValue or by its own expiry handler.
        /// </summary>
        private Timer mTotalDataCollectTimer;
        /// <summary>
        /// Meter series chosen from the type number: 0 before any type tag arrives, then 3 or 4.
        /// HaveAllParameters uses it to pick the required tag list.
        /// </summary>
        private int mMeterSeries;
        #endregion

        #region properties
        public string LogFileName
        {
            get
            {
                return mLogFileName;
            }
            set
            {
                mLogFileName = value;
            }
        }

        /// <summary>
        /// Set to true only by TotalCollectExpired and read by MelmeNoClientNewTagValue to force
        /// the release. The setter is public, so outside code can also change it; ConnectionStop
        /// does not reset it.
        /// </summary>
        public bool TimesUp { get; set; }
        #endregion

        #region events

        /// <summary>
        /// All parameter tags are available.
        /// </summary>
        public event EventHandler AllParameterTags;

        /// <summary>
        /// Publish parameters to all sinks of the publisher.
        /// </summary>
        public event Action<UsParameters> ParametersArrived;

        /// <summary>
        /// Publish observations to all sinks of the publisher.
        /// </summary>
        public event Action<UsObservation> ObservationArrived;

        /// <summary>
        /// Publish controls to all sinks of the publisher.
        /// </summary>
        public event Action<UsControl> ControlsArrived;

        /// <summary>
        /// Publish messages about the process to all sinks of the publisher.
        /// </summary>
        public event Action<Enums.EProcessResult> Result;
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MIssData"/> class.
        /// </summary>
        /// <param name="appliedSettings">The applied settings.</param>
        public MIssData(Settings appliedSettings)
        {
            // The three data objects exist before any handler is attached, so the tag handlers
            // never write through a null reference; the observation starts with 0 paths until a
            // path count arrives.
            mDeviceParameters = new UsParameters();
            mDeviceControl = new UsControl();
            mDeviceObservation = new UsObservation(0);
            // The settings reference must be stored before the connect handler runs below, because
            // that handler builds the device definition from it.
            mAppliedSetting = appliedSettings;
            // The manager is created before the connect handler runs, because that handler assigns
            // its tag list, device list and poll blocks.
            mCommManager = new CommManager();
            // Runs on every communication status change. The controls are published on each change
            // even when no protocol exists yet, in which case DeviceStatus keeps its previous
            // value.
            mCommManager.CommStatusChanged += delegate
                {
                    // Only the first protocol's status is copied; with a single device in the
                    // device list that is the protocol of that device.
                    if (mCommManager.Protocols.Count > 0)
                        mDeviceControl.DeviceStatus = mCommManager.Protocols[0].CommStatus.ToString();

                    // The same control object is republished each time, so subscribers see the
                    // latest protocol, settings and status together.
                    ControlsArrived?.Invoke(mDeviceControl); 
                };
            // The constructor runs the connect handler itself. The tag base, device and poll block
            // lists are therefore loaded and all tag delegates attached before ConnectionStart is
            // ever called.
            MelmenoClientClientConnected(this, null);
            // The timeout flag starts false, so MelmeNoClientNewTagValue releases the parameters
            // only on completeness until the 30 second timer fires.
            TimesUp = false;
            // AllParameterTags is raised only from MelmeNoClientNewTagValue. This subscription
            // makes that single raise publish the parameter set and the
            // IssEngineParametersArrived result.
            AllParameterTags += AllParameterTagsReceived;
        }

        #endregion

        #region public members
        /// <summary>
        /// Reads the runtime settings, creates and starts both timers, then starts communication
        /// and publishes the device controls. All steps share one try block, so a failure part way
        /// leaves the earlier steps in effect; for example, if StartComm throws, both timers are
        /// already running and the parameters will still be released by the timeout.
        /// </summary>
        public void ConnectionStart()
        {
            try
            {
                // Read here rather than in the constructor, so the update rate used is the one in
                // the settings when the connection starts.
                mUpdateRate = mAppliedSetting.UpdateRate;
                // The unit is also fixed here; the converters in every handler read
                // mMeasurementUnit, so values stored later use this unit.
                mMeasurementUnit = mAppliedSetting.Unit;
                // The parameter set carries the unit it was converted into, so subscribers can
                // label the published values.
                mDeviceParameters.Unit = mMeasurementUnit;
                // Unit conversion is skipped only for Metric, the meter's own units. Every other
                // unit sends the raw tag values through UnitConverter.Switch in the tag handlers.
                mSwitchUnit = mMeasurementUnit != Enums.EMeasurementUnits.Metric;

                //Allow a maximum of 30 seconds to collect all needed data.
                mDataCollectTimer = new Timer(mUpdateRate * 1000)
                    {
                        Enabled = false
                    };
                // Each tick publishes the current observation. Nothing is published until the
                // parameter set has been released (see CollectMData).
                mDataCollectTimer.Elapsed += CollectMData;
                // Start enables the timer, so the first tick comes one interval after this call,
                // not immediately. Without a SynchronizingObject, Elapsed runs on a thread-pool
                // thread, so CollectMData can run while tag handlers are writing the observation.
                mDataCollectTimer.Start();

                // This is the overall wait for parameter tags: 30 * 1000 = 30000 ms. When it
                // fires, TimesUp is set and the parameters are published even if some tags never
                // arrived.
                mTotalDataCollectTimer = new Timer(30 * 1000)
                    {
                        Enabled = false
                    };
                // TotalCollectExpired takes the timeout path through MelmeNoClientNewTagValue.
                mTotalDataCollectTimer.Elapsed += TotalCollectExpired;
                // AutoReset is left at its default, so without the Stop calls in
                // TotalCollectExpired and in the release path this timer would fire again every 30
                // seconds.
                mTotalDataCollectTimer.Start();

                // Protocols[0] is read only after StartComm, and the code below assumes at least
                // one protocol exists. If there is none, the indexer throws and the catch only
                // logs it, so the controls are not published.
                mCommManager.StartComm();

                //send controls
                mDeviceControl.DeviceComSetting = mCommManager.Protocols[0].Device.DeviceDefinition.Settings;
                // Protocol and options from the device definition replace the values set by the
                // connect handler, so the published controls reflect what the manager reports.
                mDeviceControl.DeviceProtocol = mCommManager.Protocols[0].Device.DeviceDefinition.Protocol;
                // The options string is the one built in the connect handler, for example
                // "deviceaddress=" followed by the device id.
                mDeviceControl.DeviceOptions = mCommManager.Protocols[0].Device.DeviceDefinition.Options;
                // Controls are published once here; later changes come only through the status
                // handler in the constructor.
                ControlsArrived?.Invoke(mDeviceControl);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller cannot tell from the
                // return that the connection did not start.
                DebugLog.Logger.WriteException(e);
            }
        }

        /// <summary>
        /// Stops both timers, disposes the manager, clears the latch and reports the disconnect. If
        /// ConnectionStart was never called, the timers are null and the first step throws, so the
        /// catch logs it and the manager is not disposed.
        /// </summary>
        public void ConnectionStop()
        {
            try
            {
                // Both timers are stopped before the comm manager is disposed. This keeps the
                // Elapsed handlers from touching tags of a disposed manager.
                mTotalDataCollectTimer.Enabled = false;
                // Stopping the total timer keeps its expiry from releasing the parameters after
                // the disconnect.
                mTotalDataCollectTimer.Stop();
                mDataCollectTimer.Enabled = false;
                // Stopping the update-rate timer ends observation publishing for this connection.
                mDataCollectTimer.Stop();
                // Disposed only after both timers are stopped, as described above; the same
                // manager instance is kept in the readonly field.
                mCommManager.Dispose();
                // This flag is reset so that a later cycle can publish the parameter set again.
                mAllParameterTags = false;

                // Subscribers get IssEngineDisconnected only if every step above succeeded. An
                // exception skips this line, because it is only logged.
                PublishResult(Enums.EProcessResult.IssEngineDisconnected);
            }
            catch (Exception e)
            {
                // Logged only; ConnectionStop never throws to its caller.
                DebugLog.Logger.WriteException(e);
            }
        }
        #endregion

        #region private members

        // Checks whether all parameter tags have been received or the time is up.
        private void MelmeNoClientNewTagValue(object data, object notused)
        {
            // Every path through this handler is wrapped, so an exception from HaveAllParameters
            // or from a subscriber is logged and never reaches the tag event or the timer.
            try
            {
                // Tag events pass the IssTag as data. TotalCollectExpired passes its own sender
                // instead, which is not an IssTag. A non-tag call is accepted only once TimesUp is
                // true, and any other such call is ignored.
                var tag = data as IssTag;
                // A null result comes from the timer path, or from any tag event whose data is not
                // an IssTag.
                if(tag == null)
                    if(!TimesUp)
                        return;

                // This is a one-shot latch. Once the parameters have been released, later tag
                // updates do nothing here until ConnectionStop clears the flag. The lock keeps the
                // comm thread and the timeout timer from both passing it.
                lock (mAllParameterTagsLock)
                {
                    // AllParameterTags is never null here after construction, because the
                    // constructor subscribes AllParameterTagsReceived; the check only matters if
                    // that subscription is removed.
                    if (!mAllParameterTags && AllParameterTags != null)
                    {
                        // This handler is subscribed to every tag after AttachTagDelegates adds the
                        // value handlers, so it runs once the value of the current tag is stored.
                        if (HaveAllParameters() || TimesUp)
                        {
                            // Stopping the total timer here keeps a later expiry from taking the
                            // timeout path after the parameters are already out.
                            mTotalDataCollectTimer.Stop();
                            // The event is raised while the lock is held and before the latch is
                            // set. If a subscriber throws, the next line is skipped, so the latch
                            // stays false and a later tag update or the timeout can try the
                            // release again.
                            AllParameterTags(this, new EventArgs());
                            // From here on, CollectMData starts publishing observations on each
                            // tick.
                            mAllParameterTags = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged only; the tag event or timer that called this method continues normally.
                DebugLog.Logger.WriteException(e);
            }
        }
        /// <summary>
        /// Runs synchronously inside the lock in MelmeNoClientNewTagValue, so ParametersArrived
        /// subscribers run before the latch is set and before CollectMData can publish an
        /// observation.
        /// </summary>
        private void AllParameterTagsReceived(object notused, EventArgs e)
        {
            try
            {
                // With no ParametersArrived subscriber, neither the parameters nor the result are
                // published, yet the caller has already latched mAllParameterTags. The parameters
                // will not be offered again before ConnectionStop.
                if(ParametersArrived != null)
                {
                    // The published object is the live mDeviceParameters reference, not a
                    // snapshot; later parameter tag updates keep changing it.
                    ParametersArrived(mDeviceParameters); //publish parameter value list
                    // The result follows the parameters, so a Result subscriber learns of the
                    // arrival only after the ParametersArrived subscribers have returned.
                    PublishResult(Enums.EProcessResult.IssEngineParametersArrived);
                }
            }
            catch (Exception ex)
            {
                // An exception from a subscriber is caught here, so the caller still sets the
                // latch after this returns.
                DebugLog.Logger.WriteException(ex);
            }
        }
        /// <summary>
        /// Happens when MelmeNo client connects to Device and Tagbase is loaded
        /// Now we need to configure all tags we need for this tool
        /// </summary>
        private void MelmenoClientClientConnected(object sender, object data)
        {
            // Called once from the constructor with a null data argument. Everything is in one
            // try, so a failure at any step leaves the later steps undone; for example, a missing
            // Tagbase.xml leaves no tag handlers attached and the engine uninitialised.
            try
            {
                // The tag and poll block files are looked up under the common application data
                // folder. The protocol folder below is appended to this base path.
                string appdir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Meterworks\\Melmeno\\";
                // A single device definition is built; the device list below holds only this
                // device.
                DeviceDefinition device = new DeviceDefinition();

                // Assigned in every switch branch, including default, so it is always set before
                // the settings string is built.
                char parityChar;
                // Parity is passed to the device settings string as a single letter, whatever the
                // letter case of the setting ("Even" gives 'e'). Unrecognised text falls back to 'n'.
                switch (mAppliedSetting.ParityChar?.ToLowerInvariant())
                {
                    case "even": parityChar = 'e'; break;
                    case "odd": parityChar = 'o'; break;
                    case "mark": parityChar = 'm'; break;
                    case "space": parityChar = 's'; break;
                    case "none": parityChar = 'n'; break;
                    // A null ParityChar reaches this default through the null-conditional call, so
                    // a missing setting also gives 'n'.
                    default: parityChar = 'n'; break;
                }

                //determine protocol, "Uniform" meter or Modbus
                if (mAppliedSetting.Protocol.Equals("uniform", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The protocol name is compared case-insensitively, so "Uniform" and "UNIFORM"
                    // both select this folder.
                    appdir += "\\Tags\\Uniform";

                    // Both branches use the same device name "US1" and the same address option.
                    // The protocol name and the tag folder are the only differences.
                    device.Protocol = "Uniform";
                    // A null Protocol setting makes the Equals call throw; the catch logs it and
                    // no tags, devices or poll blocks are loaded.
                    device.DeviceName = "US1";
                    // The device id from the settings is used both here and in the options string.
                    device.DeviceId = mAppliedSetting.DeviceId;
                    // The meter address is passed twice: once as DeviceId and once inside the
                    // options string, as "deviceaddress=" followed by the id.
                    device.Options = "deviceaddress=" + mAppliedSetting.DeviceId;
                    // Serial settings string, port first and then baud, parity, data bits and stop
                    // bits. For example, COM1 at 9600 baud with no parity, 8 data bits and 1 stop
                    // bit gives "COM1:9600,n,8,1".
                    device.Settings = FormattableString.Invariant($"{mAppliedSetting.SelectedPort}:{mAppliedSetting.BaudRate},{parityChar},{mAppliedSetting.DataBits},{mAppliedSetting.SelectedStopBits}");
                }
                else if (mAppliedSetting.Protocol.Equals("modbus", StringComparison.CurrentCultureIgnoreCase))
                {
                    // for Modbus 
                    appdir += "\\Tags\\Modbus";

                    // For Modbus the protocol name given to the comm manager is "ModbusMaster",
                    // not the setting text.
                    device.Protocol = "ModbusMaster";
                    // Apart from the protocol name and the tag folder, the Modbus device is built
                    // exactly as the Uniform one, with the same name, id, options and serial
                    // settings string.
                    device.DeviceName = "US1";
                    device.DeviceId = mAppliedSetting.DeviceId;
                    device.Options = "deviceaddress=" + mAppliedSetting.DeviceId;
                    // The same invariant formatting as in the Uniform branch, for example
                    // "COM1:9600,n,8,1".
                    device.Settings = FormattableString.Invariant($"{mAppliedSetting.SelectedPort}:{mAppliedSetting.BaudRate},{parityChar},{mAppliedSetting.DataBits},{mAppliedSetting.SelectedStopBits}");
                }

                // The tag base and poll blocks come from the protocol folder chosen above, so both
                // XML files must exist for each supported protocol.
                TagList tagList = new TagList(appdir + "\\Tagbase.xml");
                // Wrapped in a list because the manager takes a list of device definitions.
                DeviceDefinitionList deviceList = new DeviceDefinitionList();
                deviceList.Add(device);
                // Poll block definitions come from the same protocol folder as the tag base.
                CommBlockDefinitionList blockList = new CommBlockDefinitionList(appdir + "\\PollBlocks.xml");

                // This clears the release latch before the new tag set is attached, so the first
                // complete parameter set of this connection can be published.
                mAllParameterTags = false;
                // The control object gets the protocol and settings now, so a status change before
                // ConnectionStart already publishes them.
                mDeviceControl.DeviceProtocol = device.Protocol;
                // This is the settings string built above, the same one the manager receives
                // through the device list.
                mDeviceControl.DeviceComSetting = device.Settings;

                // Handlers are attached to the tags of this list, so replacing the list on the
                // manager later would leave the new tags without handlers.
                mCommManager.Tags = tagList;
                // AttachTagDelegates looks tags up by name in mCommManager.Tags, so it must run
                // after the tag list is assigned.
                AttachTagDelegates();

                // The generic value handler is attached to every tag after the per-tag handlers,
                // so on each change the value is stored before the completeness check runs.
                foreach (IssTag tag in mCommManager.Tags)
                    tag.TagValueChanged += MelmeNoClientNewTagValue;

                // Devices and poll blocks are assigned after the handlers are attached, so no
                // value can be reported before its handler exists.
                mCommManager.DeviceDefinitions = deviceList;
                // The block list from PollBlocks.xml decides which tags the engine reads.
                mCommManager.BlockDefinitions = blockList;

                // The engine is initialised last, after the tags, devices and poll blocks are all
                // in place on the manager.
                mCommManager.InitializeEngine();
            }
            catch (Exception exception)
            {
                // Logged only; the constructor finishes normally even when this setup failed.
                DebugLog.Logger.WriteException(exception);
            }
        }
        /// <summary>
        /// Runs once, on a thread-pool thread, 30 seconds after ConnectionStart unless the release
        /// path stopped the timer first.
        /// </summary>
        private void TotalCollectExpired(object sender, ElapsedEventArgs e)
        {
            // TimesUp must be set before the call below. Otherwise the non-tag argument would make
            // MelmeNoClientNewTagValue return without publishing.
            TimesUp = true;
            // The timer is stopped so that the timeout path runs only once per connection.
            mTotalDataCollectTimer.Stop();
            // The Timer itself is passed as data, so MelmeNoClientNewTagValue sees a non-IssTag
            // and relies on TimesUp to go ahead.
            MelmeNoClientNewTagValue(sender, null);
        }

        /// <summary>
        /// Publish observation data
        /// </summary>
        private void CollectMData(object notused, ElapsedEventArgs e)
        {
            // An observation is published only after the parameter set has been released. Until
            // then, ticks pass silently.
            if (mAllParameterTags && ObservationArrived != null && mDeviceObservation != null)
            {
                // The timestamp is the publish time, not the time the meter values were scanned.
                mDeviceObservation.Date = DateTime.Now;
                // The same observation object is published on every tick and keeps being updated
                // by tag handlers, so subscribers receive a live reference.
                ObservationArrived(mDeviceObservation);
            }
        }
        public void ShowCommView()
        {
            // The comm view is opened only when a comm manager exists. The constructor always
            // creates one.
            if (mCommManager != null)
                mCommManager.StartForms();
        }
        #endregion

        #region Data collect methods

        /// <summary>
        /// Called under the lock on every tag value change until the parameters are released. It
        /// only checks tags present in mCommManager.Tags, so a required name missing from
        /// Tagbase.xml cannot block the release.
        /// </summary>
        private bool HaveAllParameters()
        {
            // mMeterSeries stays 0 until a type tag has arrived. Until then this returns false,
            // and only the 30 second timeout can release the parameters.
            switch (mMeterSeries)
            {
                // Series 3 requires the tags selected by IsParameterTagS3; series 4 requires the
                // larger S4 set.
                case 3:
                    // The query walks the whole tag list on each call, and every tag is matched
                    // against each name by string comparison.
                    var tags3 = from tag in mCommManager.Tags where IsParameterTagS3(tag) select tag;
                    // A tag whose LastScanTime is still DateTime.MinValue has never been scanned.
                    // All selected tags must have been scanned at least once.
                    return tags3.All(tag => tag.LastScanTime != DateTime.MinValue);
                // Chosen when the type number is above 39, as set by the type tag handlers.
                case 4:
                    var tags4 = from tag in mCommManager.Tags where IsParameterTagS4(tag) select tag;
                    // Same test as series 3: every selected tag must have a LastScanTime other
                    // than DateTime.MinValue.
                    return tags4.All(tag => tag.LastScanTime != DateTime.MinValue);
                // Covers mMeterSeries 0, before any type tag has arrived.
                default:
                    return false;
            }
        }

        /// <summary>
        /// These are the parameter tags that must be scanned for a series 3 meter before the
        /// parameter set is released. Names are compared case-insensitively to the ETags names.
        /// </summary>
        private bool IsParameterTagS3(IssTag tag)
        {
            // Comparison uses the current culture with case ignored, so a tag named "us_type"
            // matches ETags.US_Type.
            return (tag.Name.Equals(ETags.US_Type.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TypeUF.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_NumPaths.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_NumPathsUF.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_DetThreshold.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_DetCriterion.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_OptocouplerControl.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SerialNumber.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SoftwareVersion.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_IdString.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Diameter.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength01.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength02.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength03.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength04.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength05.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle01.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle02.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle03.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle04.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle05.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_VosLowLimit.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_VosHighLimit.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_GasVelocityLowLimit.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_GasVelocityHighLimit.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SampleRateSet.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TimingConstant1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TimingConstant2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TimingConstant3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PulsLength.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Density.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Viscosity.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile5.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile6.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile5.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile6.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient1_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient1_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient1_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient1_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient2_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient2_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient2_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient2_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient3_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient3_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient3_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient3_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient4_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient4_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient4_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient4_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient5_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient5_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient5_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient5_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient6_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient6_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient6_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient6_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Adjust.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_LowCutMode.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Threshold.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutSelect.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutLowCutEnable.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutLowCurrent.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutHighCurrent.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutErrorCurrent.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutLowValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutHighValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutSelect.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutEnable.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowFreq.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutHighFreq.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutErrFreq.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutHighValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_ConfigCheckSum.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    );
        }

        /// <summary>
        /// The series 4 set is the series 3 set plus the miscellaneous control, pulse, burst and
        /// substitution tags. A series 4 meter waits for all of them.
        /// </summary>
        private bool IsParameterTagS4(IssTag tag)
        {
            // Same culture-aware, case-ignoring comparison as the series 3 test; a name in either
            // list that is absent from the tag base is simply never matched.
            return (tag.Name.Equals(ETags.US_Type.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TypeUF.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_NumPaths.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_NumPathsUF.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_DetThreshold.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_DetCriterion.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_OptocouplerControl.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_MiscellaneousControl.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SerialNumber.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SoftwareVersion.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_IdString.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Diameter.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength01.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength02.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength03.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength04.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathLength05.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle01.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle02.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle03.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle04.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PathAngle05.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_VosLowLimit.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_VosHighLimit.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_GasVelocityLowLimit.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_GasVelocityHighLimit.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SampleRateSet.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TimingConstant1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TimingConstant2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TimingConstant3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PulsLength.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Density.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Viscosity.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile5.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_AxialProfile6.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile5.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SwirlProfile6.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient1_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient1_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient1_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient1_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient2_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient2_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient2_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient2_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient3_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient3_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient3_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient3_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient4_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient4_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient4_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient4_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient5_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient5_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient5_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient5_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient6_1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient6_2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient6_3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Coefficient6_4.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Adjust.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_LowCutMode.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_Threshold.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutSelect.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutLowCutEnable.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutLowCurrent.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutHighCurrent.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutErrorCurrent.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutLowValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrOutHighValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_CurrLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutSelect.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutEnable.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowFreq.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutHighFreq.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutErrFreq.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutHighValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_ConfigCheckSum.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PulseHigh.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_PulseLow.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_NumPulse.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TRepStart.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_TRepStop.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_NumBurst.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_NumMultipleBurst.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SubstitutionMode.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SubstitutionParameter1.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SubstitutionParameter2.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_SubstitutionParameter3.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    || tag.Name.Equals(ETags.US_FreqOutLowCutValue.ToString(), StringComparison.CurrentCultureIgnoreCase)
                    );
        }

        // Attach to the new value event of each output data element.
        private void AttachTagDelegates()
        {
            // Each tag is looked up by its ETags name. If any lookup or attachment throws, the
            // catch at the end logs it; the handlers attached before that point stay in place and
            // every handler after it stays unattached.
            try
            {
                // Parameters...
                IssTag tagNumPaths = mCommManager.Tags[ETags.US_NumPaths.ToString()];
                // A new path count rebuilds the observation and both per-path lists, sized to the
                // count and filled with zeros. Any angle, length or per-path observation value
                // stored before this is discarded.
                tagNumPaths.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // When the data is not an IssTag, the reader gets null, logs the failure
                        // and returns 0, so the rebuild below runs with 0 paths.
                        mDeviceParameters.NumPaths = GetUshortFromTag(isstag as IssTag);
                        // The observation is replaced, not resized. Subscribers holding the old
                        // object stop seeing updates.
                        mDeviceObservation = new UsObservation(mDeviceParameters.NumPaths);
                        // New lists replace the old ones, so a subscriber holding the previous
                        // PathAngles list reference keeps the old values.
                        mDeviceParameters.PathAngles = new List<double>();
                        mDeviceParameters.PathLengths = new List<double>();
                        // With a path count of 0, both lists stay empty and every path angle and
                        // length handler skips its write.
                        for (int i = 0; i < mDeviceParameters.NumPaths; i++)
                        {
                            // Both lists get one zero per path, for example 4 entries each for a
                            // 4-path meter, which the path angle and length guards then rely on.
                            mDeviceParameters.PathAngles.Add(0);
                            mDeviceParameters.PathLengths.Add(0);
                        }
                    };
                // The UF path count tag is also in both parameter tag lists, so both tags must be
                // scanned before a complete release.
                IssTag tagNumPathsUf = mCommManager.Tags[ETags.US_NumPathsUF.ToString()];
                tagNumPathsUf.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // The UF variant of the path count does the same rebuild as US_NumPaths.
                        // Whichever of the two arrives last sets the count.
                        mDeviceParameters.NumPaths = GetUshortFromTag(isstag as IssTag);
                        // A new 0-path or n-path observation replaces the current one exactly as
                        // in the US_NumPaths handler.
                        mDeviceObservation = new UsObservation(mDeviceParameters.NumPaths);
                        mDeviceParameters.PathAngles = new List<double>();
                        mDeviceParameters.PathLengths = new List<double>();
                        for (int i = 0; i < mDeviceParameters.NumPaths; i++)
                        {
                            mDeviceParameters.PathAngles.Add(0);
                            mDeviceParameters.PathLengths.Add(0);
                        }
                    };
                // The type number is the only source of mMeterSeries; until it or the UF type
                // arrives, HaveAllParameters returns false.
                IssTag tagType = mCommManager.Tags[ETags.US_Type.ToString()];
                tagType.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // A value that cannot be read gives 0 here, which selects series 3 below.
                        mDeviceParameters.MeterType = GetUshortFromTag(isstag as IssTag);
                        // The meter series is derived from the type number. Types above 39 are
                        // series 4 and the rest are series 3, so type 40 gives 4 and type 39 gives
                        // 3. This choice selects the tag list in HaveAllParameters.
                        mMeterSeries = mDeviceParameters.MeterType > 39 ? 4 : 3;
                    };
                // The UF type tag is also listed in both parameter lists.
                IssTag tagTypeUf = mCommManager.Tags[ETags.US_TypeUF.ToString()];
                tagTypeUf.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.MeterType = GetUshortFromTag(isstag as IssTag);
                        // The UF type tag sets the series the same way. The last one of the two to
                        // arrive wins.
                        mMeterSeries = mDeviceParameters.MeterType > 39 ? 4 : 3;
                    };
                // The control word is not in either parameter list, so it never gates the release.
                IssTag tagControl = mCommManager.Tags[ETags.US_Control.ToString()];
                tagControl.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // A negative value fails the unsigned conversion, is logged and stores 0.
                        mDeviceParameters.Control = GetUintFromTag(isstag as IssTag);
                    };
                // The checksum is read as a signed int, so a value above int.MaxValue fails the
                // conversion, is logged and stores 0.
                IssTag tagConfigCheckSum = mCommManager.Tags[ETags.US_ConfigCheckSum.ToString()];
                tagConfigCheckSum.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.ConfigCheckSum = GetIntFromTag(isstag as IssTag);
                    };
                IssTag tagDetThreshold = mCommManager.Tags[ETags.US_DetThreshold.ToString()];
                tagDetThreshold.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // The value is read as a decimal, scaled by 100 and truncated to an int.
                        // For example, 1.237 becomes 123.7 and then 123.
                        mDeviceParameters.DetThreshold = (int)(GetDecimalFromTag(isstag as IssTag)*100);
                    };
                // Stored unsigned with no scaling, unlike the detection threshold above.
                IssTag tagDetCriterion = mCommManager.Tags[ETags.US_DetCriterion.ToString()];
                tagDetCriterion.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.DetCriterion = GetUintFromTag(isstag as IssTag);
                    };
                // The optocoupler control is in both parameter lists.
                IssTag tagOptocouplerControl = mCommManager.Tags[ETags.US_OptocouplerControl.ToString()];
                tagOptocouplerControl.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.OptocouplerControl = GetUintFromTag(isstag as IssTag);
                    };
                // The miscellaneous control is listed only for series 4, so a series 3 meter is
                // released without it.
                IssTag tagMiscellaneousControl = mCommManager.Tags[ETags.US_MiscellaneousControl.ToString()];
                tagMiscellaneousControl.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.MiscellaneousControl = GetUintFromTag(isstag as IssTag);
                    };
                // Stored as an unsigned 64-bit number; a negative value fails, is logged and
                // stores 0.
                IssTag tagSerialNumber = mCommManager.Tags[ETags.US_SerialNumber.ToString()];
                tagSerialNumber.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.SerialNumber = GetUlongFromTag(isstag as IssTag);
                    };
                IssTag tagSoftwareVersion = mCommManager.Tags[ETags.US_SoftwareVersion.ToString()];
                tagSoftwareVersion.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // Fixed-length string fields may carry NUL padding. It is removed so that
                        // the version text compares and displays without it.
                        mDeviceParameters.SoftwareVersion = GetStringFromTag(isstag as IssTag).Replace("\0", string.Empty);
                    };
                // The ID text gets the same NUL removal as the software version.
                IssTag tagIdString = mCommManager.Tags[ETags.US_IdString.ToString()];
                tagIdString.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.IdString = GetStringFromTag(isstag as IssTag).Replace("\0", string.Empty);
                    };
                IssTag tagDiameter = mCommManager.Tags[ETags.US_Diameter.ToString()];
                tagDiameter.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // The diameter is a length and is converted only when a unit other than
                        // Metric was chosen.
                        mDeviceParameters.Diameter = mSwitchUnit
                                                         ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                mMeasurementUnit,
                                                                                Enums.EMeasurementTypes.Length)
                                                         : GetDoubleFromTag(isstag as IssTag);
                    };
                // The speed-of-sound limits are converted as velocities when a non-Metric unit is
                // chosen.
                IssTag tagVosLowLimit = mCommManager.Tags[ETags.US_VosLowLimit.ToString()];
                tagVosLowLimit.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.VosLowLimit = mSwitchUnit
                                                            ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                   mMeasurementUnit,
                                                                                   Enums.EMeasurementTypes.Velocity)
                                                            : GetDoubleFromTag(isstag as IssTag);
                    };
                // Converted exactly like the low limit.
                IssTag tagVosHighLimit = mCommManager.Tags[ETags.US_VosHighLimit.ToString()];
                tagVosHighLimit.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.VosHighLimit = mSwitchUnit
                                                             ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                    mMeasurementUnit,
                                                                                    Enums.EMeasurementTypes.Velocity)
                                                             : GetDoubleFromTag(isstag as IssTag);
                    };
                // The gas velocity limits are converted as velocities, like the speed-of-sound
                // limits.
                IssTag tagGasVelocityLowLimit = mCommManager.Tags[ETags.US_GasVelocityLowLimit.ToString()];
                tagGasVelocityLowLimit.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.GasVelocityLowLimit = mSwitchUnit
                                                                    ? UnitConverter.Switch(
                                                                        GetDoubleFromTag(isstag as IssTag),
                                                                        mMeasurementUnit,
                                                                        Enums.EMeasurementTypes.Velocity)
                                                                    : GetDoubleFromTag(isstag as IssTag);
                    };
                // Same conversion as the low limit.
                IssTag tagGasVelocityHighLimit = mCommManager.Tags[ETags.US_GasVelocityHighLimit.ToString()];
                tagGasVelocityHighLimit.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.GasVelocityHighLimit = mSwitchUnit
                                                                     ? UnitConverter.Switch(
                                                                         GetDoubleFromTag(isstag as IssTag),
                                                                         mMeasurementUnit,
                                                                         Enums.EMeasurementTypes.Velocity)
                                                                     : GetDoubleFromTag(isstag as IssTag);
                    };
                // The sample rate setting is stored unsigned and never unit-converted.
                IssTag tagSampleRateSet = mCommManager.Tags[ETags.US_SampleRateSet.ToString()];
                tagSampleRateSet.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.SampleRateSet = GetUintFromTag(isstag as IssTag);
                    };
                // The tag name is spelled PulsLength, but the value lands in the PulseLength
                // property.
                IssTag tagPulsLength = mCommManager.Tags[ETags.US_PulsLength.ToString()];
                tagPulsLength.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.PulseLength = GetUintFromTag(isstag as IssTag);
                    };
                // Converted as a density when a non-Metric unit is chosen.
                IssTag tagDensity = mCommManager.Tags[ETags.US_Density.ToString()];
                tagDensity.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Density = mSwitchUnit
                                                        ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                               mMeasurementUnit,
                                                                               Enums.EMeasurementTypes.Density)
                                                        : GetDoubleFromTag(isstag as IssTag);
                    };
                // Converted as a viscosity when a non-Metric unit is chosen.
                IssTag tagViscosity = mCommManager.Tags[ETags.US_Viscosity.ToString()];
                tagViscosity.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Viscosity = mSwitchUnit
                                                          ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                 mMeasurementUnit,
                                                                                 Enums.EMeasurementTypes.Viscosity)
                                                          : GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagAdjust = mCommManager.Tags[ETags.US_Adjust.ToString()];
                tagAdjust.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // The adjust value is always stored raw, with no unit conversion.
                        mDeviceParameters.Adjust = GetDoubleFromTag(isstag as IssTag);
                    };
                // A mode number, stored as a signed int with no conversion.
                IssTag tagLowCutMode = mCommManager.Tags[ETags.US_LowCutMode.ToString()];
                tagLowCutMode.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.LowCutMode = GetIntFromTag(isstag as IssTag);
                    };
                IssTag tagThreshold = mCommManager.Tags[ETags.US_Threshold.ToString()];
                tagThreshold.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // The threshold is converted as a speed.
                        mDeviceParameters.Threshold = mSwitchUnit
                                                          ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                 mMeasurementUnit,
                                                                                 Enums.EMeasurementTypes.Velocity)
                                                          : GetDoubleFromTag(isstag as IssTag);
                    };
                // The current output selection and low-cut enable are stored as plain ints.
                IssTag tagCurrOutSelect = mCommManager.Tags[ETags.US_CurrOutSelect.ToString()];
                tagCurrOutSelect.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.CurrOutSelect = GetIntFromTag(isstag as IssTag);
                    };
                // Stored as an int; its meaning comes from the meter's own configuration.
                IssTag tagCurrOutLowCutEnable = mCommManager.Tags[ETags.US_CurrOutLowCutEnable.ToString()];
                tagCurrOutLowCutEnable.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.CurrOutLowCutEnable = GetIntFromTag(isstag as IssTag);
                    };
                // Read without the error check, so a large value stays as it is instead of
                // becoming NaN.
                IssTag tagCurrOutLowCurrent = mCommManager.Tags[ETags.US_CurrOutLowCurrent.ToString()];
                tagCurrOutLowCurrent.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // The current output values are always stored unconverted.
                        mDeviceParameters.CurrOutLowCurrent = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCurrOutHighCurrent = mCommManager.Tags[ETags.US_CurrOutHighCurrent.ToString()];
                tagCurrOutHighCurrent.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.CurrOutHighCurrent = GetDoubleFromTag(isstag as IssTag);
                    };
                // The error current is stored raw, like the low and high currents.
                IssTag tagCurrOutErrorCurrent = mCommManager.Tags[ETags.US_CurrOutErrorCurrent.ToString()];
                tagCurrOutErrorCurrent.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.CurrOutErrorCurrent = GetDoubleFromTag(isstag as IssTag);
                    };
                // The current output low and high values are stored raw, unlike the frequency
                // output values, which are converted as flows.
                IssTag tagCurrOutLowValue = mCommManager.Tags[ETags.US_CurrOutLowValue.ToString()];
                tagCurrOutLowValue.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.CurrOutLowValue = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCurrOutHighValue = mCommManager.Tags[ETags.US_CurrOutHighValue.ToString()];
                tagCurrOutHighValue.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.CurrOutHighValue = GetDoubleFromTag(isstag as IssTag);
                    };
                // The current low-cut value is also stored raw.
                IssTag tagCurrLowCutValue = mCommManager.Tags[ETags.US_CurrLowCutValue.ToString()];
                tagCurrLowCutValue.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.CurrLowCutValue = GetDoubleFromTag(isstag as IssTag);
                    };
                // Stored as plain ints, like the current output selection and enable.
                IssTag tagFreqOutSelect = mCommManager.Tags[ETags.US_FreqOutSelect.ToString()];
                tagFreqOutSelect.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.FreqOutSelect = GetIntFromTag(isstag as IssTag);
                    };
                // Stored as an int like the selection above.
                IssTag tagFreqOutLowCutEnable = mCommManager.Tags[ETags.US_FreqOutLowCutEnable.ToString()];
                tagFreqOutLowCutEnable.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.FreqOutLowCutEnable = GetIntFromTag(isstag as IssTag);
                    };
                // Frequencies are stored raw in every unit mode.
                IssTag tagFreqOutLowFreq = mCommManager.Tags[ETags.US_FreqOutLowFreq.ToString()];
                tagFreqOutLowFreq.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.FreqOutLowFreq = GetDoubleFromTag(isstag as IssTag);
                    };
                // Stored raw, like the low frequency.
                IssTag tagFreqOutHighFreq = mCommManager.Tags[ETags.US_FreqOutHighFreq.ToString()];
                tagFreqOutHighFreq.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.FreqOutHighFreq = GetDoubleFromTag(isstag as IssTag);
                    };
                // The error frequency is stored raw too.
                IssTag tagFreqOutErrFreq = mCommManager.Tags[ETags.US_FreqOutErrFreq.ToString()];
                tagFreqOutErrFreq.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.FreqOutErrFreq = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagFreqOutLowValue = mCommManager.Tags[ETags.US_FreqOutLowValue.ToString()];
                tagFreqOutLowValue.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // The frequency output low and high values are converted as flows, but the
                        // low-cut value below is stored raw.
                        mDeviceParameters.FreqOutLowValue = mSwitchUnit
                                                            ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                   mMeasurementUnit,
                                                                                   Enums.EMeasurementTypes.Flow)
                                                            : GetDoubleFromTag(isstag as IssTag);
                    };
                // Converted as a flow, matching the low value.
                IssTag tagFreqOutHighValue = mCommManager.Tags[ETags.US_FreqOutHighValue.ToString()];
                tagFreqOutHighValue.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.FreqOutHighValue = mSwitchUnit
                                                                 ? UnitConverter.Switch(
                                                                     GetDoubleFromTag(isstag as IssTag),
                                                                     mMeasurementUnit,
                                                                     Enums.EMeasurementTypes.Flow)
                                                                 : GetDoubleFromTag(isstag as IssTag);
                    };
                // Stored raw even when the low and high values above are converted.
                IssTag tagFreqOutLowCutValue = mCommManager.Tags[ETags.US_FreqOutLowCutValue.ToString()];
                tagFreqOutLowCutValue.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.FreqOutLowCutValue = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagPathAngle01 = mCommManager.Tags[ETags.US_PathAngle01.ToString()];
                tagPathAngle01.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // Each path index is written only if the list already has that many
                        // entries. A meter with 3 paths ignores angle 4 and angle 5.
                        if (mDeviceParameters.PathAngles.Count >= 1)
                            mDeviceParameters.PathAngles[0] = GetDoubleFromTag(isstag as IssTag);
                    };
                // Index 1 needs at least 2 entries; before any path count arrives the list is
                // empty and the write is skipped.
                IssTag tagPathAngle02 = mCommManager.Tags[ETags.US_PathAngle02.ToString()];
                tagPathAngle02.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceParameters.PathAngles.Count >= 2)
                            mDeviceParameters.PathAngles[1] = GetDoubleFromTag(isstag as IssTag);
                    };
                // Index 2 needs at least 3 entries.
                IssTag tagPathAngle03 = mCommManager.Tags[ETags.US_PathAngle03.ToString()];
                tagPathAngle03.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceParameters.PathAngles.Count >= 3)
                            mDeviceParameters.PathAngles[2] = GetDoubleFromTag(isstag as IssTag);
                    };
                // Index 3 needs at least 4 entries.
                IssTag tagPathAngle04 = mCommManager.Tags[ETags.US_PathAngle04.ToString()];
                tagPathAngle04.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceParameters.PathAngles.Count >= 4)
                            mDeviceParameters.PathAngles[3] = GetDoubleFromTag(isstag as IssTag);
                    };
                // Index 4 needs at least 5 entries; the handlers cover at most 5 paths, so paths
                // beyond 5 keep their zeros.
                IssTag tagPathAngle05 = mCommManager.Tags[ETags.US_PathAngle05.ToString()];
                tagPathAngle05.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceParameters.PathAngles.Count >= 5)
                            mDeviceParameters.PathAngles[4] = GetDoubleFromTag(isstag as IssTag);
                    };

                IssTag tagPathLength01 = mCommManager.Tags[ETags.US_PathLength01.ToString()];
                tagPathLength01.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // Path lengths follow the same guard as the angles and are converted as
                        // lengths.
                        if (mDeviceParameters.PathLengths.Count >= 1)
                            mDeviceParameters.PathLengths[0] = mSwitchUnit
                                                                   ? UnitConverter.Switch(
                                                                       GetDoubleFromTag(isstag as IssTag),
                                                                       mMeasurementUnit,
                                                                       Enums.EMeasurementTypes.Length)
                                                                   : GetDoubleFromTag(isstag as IssTag);
                    };
                // Index 1 of the lengths, written only when at least 2 entries exist.
                IssTag tagPathLength02 = mCommManager.Tags[ETags.US_PathLength02.ToString()];
                tagPathLength02.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceParameters.PathLengths.Count >= 2)
                            mDeviceParameters.PathLengths[1] = mSwitchUnit
                                                                   ? UnitConverter.Switch(
                                                                       GetDoubleFromTag(isstag as IssTag),
                                                                       mMeasurementUnit,
                                                                       Enums.EMeasurementTypes.Length)
                                                                   : GetDoubleFromTag(isstag as IssTag);
                    };
                // Index 2 of the lengths, written only when at least 3 entries exist.
                IssTag tagPathLength03 = mCommManager.Tags[ETags.US_PathLength03.ToString()];
                tagPathLength03.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceParameters.PathLengths.Count >= 3)
                            mDeviceParameters.PathLengths[2] = mSwitchUnit
                                                                   ? UnitConverter.Switch(
                                                                       GetDoubleFromTag(isstag as IssTag),
                                                                       mMeasurementUnit,
                                                                       Enums.EMeasurementTypes.Length)
                                                                   : GetDoubleFromTag(isstag as IssTag);
                    };
                // Index 3 of the lengths, written only when at least 4 entries exist.
                IssTag tagPathLength04 = mCommManager.Tags[ETags.US_PathLength04.ToString()];
                tagPathLength04.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceParameters.PathLengths.Count >= 4)
                            mDeviceParameters.PathLengths[3] = mSwitchUnit
                                                                   ? UnitConverter.Switch(
                                                                       GetDoubleFromTag(isstag as IssTag),
                                                                       mMeasurementUnit,
                                                                       Enums.EMeasurementTypes.Length)
                                                                   : GetDoubleFromTag(isstag as IssTag);
                    };
                // Index 4 of the lengths, written only when at least 5 entries exist.
                IssTag tagPathLength05 = mCommManager.Tags[ETags.US_PathLength05.ToString()];
                tagPathLength05.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceParameters.PathLengths.Count >= 5)
                            mDeviceParameters.PathLengths[4] = mSwitchUnit
                                                                   ? UnitConverter.Switch(
                                                                       GetDoubleFromTag(isstag as IssTag),
                                                                       mMeasurementUnit,
                                                                       Enums.EMeasurementTypes.Length)
                                                                   : GetDoubleFromTag(isstag as IssTag);
                    };

                // The three timing constants go to fixed indexes 0 to 2 with no count guard. This
                // array is not rebuilt by the path count handlers, so its values survive a
                // path-count change.
                IssTag tagTimingConstant1 = mCommManager.Tags[ETags.US_TimingConstant1.ToString()];
                tagTimingConstant1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.TimingConstants[0] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagTimingConstant2 = mCommManager.Tags[ETags.US_TimingConstant2.ToString()];
                tagTimingConstant2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.TimingConstants[1] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagTimingConstant3 = mCommManager.Tags[ETags.US_TimingConstant3.ToString()];
                tagTimingConstant3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.TimingConstants[2] = GetUintFromTag(isstag as IssTag);
                    };

                // Axial profile tags 1 to 6 fill indexes 0 to 5 of AxialProfiles, stored raw with
                // no count guard and no unit conversion.
                IssTag tagAxialProfile1 = mCommManager.Tags[ETags.US_AxialProfile1.ToString()];
                tagAxialProfile1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.AxialProfiles[0] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagAxialProfile2 = mCommManager.Tags[ETags.US_AxialProfile2.ToString()];
                tagAxialProfile2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.AxialProfiles[1] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagAxialProfile3 = mCommManager.Tags[ETags.US_AxialProfile3.ToString()];
                tagAxialProfile3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.AxialProfiles[2] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagAxialProfile4 = mCommManager.Tags[ETags.US_AxialProfile4.ToString()];
                tagAxialProfile4.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.AxialProfiles[3] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagAxialProfile5 = mCommManager.Tags[ETags.US_AxialProfile5.ToString()];
                tagAxialProfile5.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.AxialProfiles[4] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagAxialProfile6 = mCommManager.Tags[ETags.US_AxialProfile6.ToString()];
                tagAxialProfile6.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.AxialProfiles[5] = GetDoubleFromTag(isstag as IssTag);
                    };

                // Swirl profile tags 1 to 6 fill indexes 0 to 5 of SwirlProfiles, in the same way
                // as the axial profiles.
                IssTag tagSwirlProfile1 = mCommManager.Tags[ETags.US_SwirlProfile1.ToString()];
                tagSwirlProfile1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.SwirlProfiles[0] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagSwirlProfile2 = mCommManager.Tags[ETags.US_SwirlProfile2.ToString()];
                tagSwirlProfile2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.SwirlProfiles[1] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagSwirlProfile3 = mCommManager.Tags[ETags.US_SwirlProfile3.ToString()];
                tagSwirlProfile3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.SwirlProfiles[2] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagSwirlProfile4 = mCommManager.Tags[ETags.US_SwirlProfile4.ToString()];
                tagSwirlProfile4.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.SwirlProfiles[3] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagSwirlProfile5 = mCommManager.Tags[ETags.US_SwirlProfile5.ToString()];
                tagSwirlProfile5.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.SwirlProfiles[4] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagSwirlProfile6 = mCommManager.Tags[ETags.US_SwirlProfile6.ToString()];
                tagSwirlProfile6.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.SwirlProfiles[5] = GetDoubleFromTag(isstag as IssTag);
                    };

                // Tag CoefficientR_C fills Coefficients[R-1, C-1]; for example Coefficient3_2 goes
                // to [2, 1]. Rows 1 to 6 and columns 1 to 4 give 24 cells, all stored raw.
                IssTag tagCoefficient1_1 = mCommManager.Tags[ETags.US_Coefficient1_1.ToString()];
                tagCoefficient1_1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[0, 0] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient1_2 = mCommManager.Tags[ETags.US_Coefficient1_2.ToString()];
                tagCoefficient1_2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[0, 1] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient1_3 = mCommManager.Tags[ETags.US_Coefficient1_3.ToString()];
                tagCoefficient1_3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[0, 2] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient1_4 = mCommManager.Tags[ETags.US_Coefficient1_4.ToString()];
                tagCoefficient1_4.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[0, 3] = GetDoubleFromTag(isstag as IssTag);
                    };

                // Row 2 of the coefficients, indexes [1, 0] to [1, 3].
                IssTag tagCoefficient2_1 = mCommManager.Tags[ETags.US_Coefficient2_1.ToString()];
                tagCoefficient2_1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[1, 0] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient2_2 = mCommManager.Tags[ETags.US_Coefficient2_2.ToString()];
                tagCoefficient2_2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[1, 1] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient2_3 = mCommManager.Tags[ETags.US_Coefficient2_3.ToString()];
                tagCoefficient2_3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[1, 2] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient2_4 = mCommManager.Tags[ETags.US_Coefficient2_4.ToString()];
                tagCoefficient2_4.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[1, 3] = GetDoubleFromTag(isstag as IssTag);
                    };

                // Row 3 of the coefficients, indexes [2, 0] to [2, 3].
                IssTag tagCoefficient3_1 = mCommManager.Tags[ETags.US_Coefficient3_1.ToString()];
                tagCoefficient3_1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[2, 0] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient3_2 = mCommManager.Tags[ETags.US_Coefficient3_2.ToString()];
                tagCoefficient3_2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[2, 1] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient3_3 = mCommManager.Tags[ETags.US_Coefficient3_3.ToString()];
                tagCoefficient3_3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[2, 2] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient3_4 = mCommManager.Tags[ETags.US_Coefficient3_4.ToString()];
                tagCoefficient3_4.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[2, 3] = GetDoubleFromTag(isstag as IssTag);
                    };

                // Row 4 of the coefficients, indexes [3, 0] to [3, 3].
                IssTag tagCoefficient4_1 = mCommManager.Tags[ETags.US_Coefficient4_1.ToString()];
                tagCoefficient4_1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[3, 0] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient4_2 = mCommManager.Tags[ETags.US_Coefficient4_2.ToString()];
                tagCoefficient4_2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[3, 1] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient4_3 = mCommManager.Tags[ETags.US_Coefficient4_3.ToString()];
                tagCoefficient4_3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[3, 2] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient4_4 = mCommManager.Tags[ETags.US_Coefficient4_4.ToString()];
                tagCoefficient4_4.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[3, 3] = GetDoubleFromTag(isstag as IssTag);
                    };

                // Row 5 of the coefficients, indexes [4, 0] to [4, 3].
                IssTag tagCoefficient5_1 = mCommManager.Tags[ETags.US_Coefficient5_1.ToString()];
                tagCoefficient5_1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[4, 0] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient5_2 = mCommManager.Tags[ETags.US_Coefficient5_2.ToString()];
                tagCoefficient5_2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[4, 1] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient5_3 = mCommManager.Tags[ETags.US_Coefficient5_3.ToString()];
                tagCoefficient5_3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[4, 2] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient5_4 = mCommManager.Tags[ETags.US_Coefficient5_4.ToString()];
                tagCoefficient5_4.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[4, 3] = GetDoubleFromTag(isstag as IssTag);
                    };

                // Row 6 of the coefficients, indexes [5, 0] to [5, 3].
                IssTag tagCoefficient6_1 = mCommManager.Tags[ETags.US_Coefficient6_1.ToString()];
                tagCoefficient6_1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[5, 0] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient6_2 = mCommManager.Tags[ETags.US_Coefficient6_2.ToString()];
                tagCoefficient6_2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[5, 1] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient6_3 = mCommManager.Tags[ETags.US_Coefficient6_3.ToString()];
                tagCoefficient6_3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[5, 2] = GetDoubleFromTag(isstag as IssTag);
                    };
                IssTag tagCoefficient6_4 = mCommManager.Tags[ETags.US_Coefficient6_4.ToString()];
                tagCoefficient6_4.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceParameters.Coefficients[5, 3] = GetDoubleFromTag(isstag as IssTag);
                    };

                // Observations...
                IssTag tagSampRate = mCommManager.Tags[ETags.US_SampRate.ToString()];
                // The observation handlers write into mDeviceObservation. Before a path count has
                // arrived, that is the 0-path observation made by the constructor, which the path
                // count then replaces.
                tagSampRate.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // The sample rate is stored unsigned with no error check and no unit
                        // conversion.
                        mDeviceObservation.SampRate = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagSpdOfSnd = mCommManager.Tags[ETags.US_SpdOfSnd.ToString()];
                tagSpdOfSnd.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // Live readings use checkError, so values above 999999 become NaN before
                        // any unit conversion.
                        mDeviceObservation.SpdOfSnd = mSwitchUnit
                                                          ? UnitConverter.Switch(
                                                              GetDoubleFromTag(isstag as IssTag, true),
                                                              mMeasurementUnit, Enums.EMeasurementTypes.Velocity)
                                                          : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // The mean gas velocity uses the error check, then a velocity conversion when a
                // non-Metric unit is chosen.
                IssTag tagGasVel = mCommManager.Tags[ETags.US_GasVel.ToString()];
                tagGasVel.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.GasVel = mSwitchUnit
                                                        ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag, true),
                                                                               mMeasurementUnit,
                                                                               Enums.EMeasurementTypes.Velocity)
                                                        : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // This flow reading uses the error check and a flow conversion.
                IssTag tagBFR = mCommManager.Tags[ETags.US_BFR.ToString()];
                tagBFR.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.BFR = mSwitchUnit
                                                     ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag, true),
                                                                            mMeasurementUnit,
                                                                            Enums.EMeasurementTypes.Flow)
                                                     : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // The second flow reading is handled exactly like BFR.
                IssTag tagLVFR = mCommManager.Tags[ETags.US_LVFR.ToString()];
                tagLVFR.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.LVFR = mSwitchUnit
                                                      ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag, true),
                                                                             mMeasurementUnit,
                                                                             Enums.EMeasurementTypes.Flow)
                                                      : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Converted as a pressure, after the error check.
                IssTag tagPT = mCommManager.Tags[ETags.US_PT.ToString()];
                tagPT.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.PT = mSwitchUnit
                                                    ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag, true),
                                                                           mMeasurementUnit,
                                                                           Enums.EMeasurementTypes.Pressure)
                                                    : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Converted as a temperature, after the error check.
                IssTag tagTT = mCommManager.Tags[ETags.US_TT.ToString()];
                tagTT.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.TT = mSwitchUnit
                                                    ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag, true),
                                                                           mMeasurementUnit,
                                                                           Enums.EMeasurementTypes.Temperature)
                                                    : GetDoubleFromTag(isstag as IssTag, true);
                    };

                IssTag tagAccVF_F = mCommManager.Tags[ETags.US_AccVF_F.ToString()];
                tagAccVF_F.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // The accumulated values are read without the error check and are
                        // converted as reciprocal speeds.
                        mDeviceObservation.AccVF_F = mSwitchUnit
                                                         ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                mMeasurementUnit,
                                                                                Enums.EMeasurementTypes.
                                                                                    ReciprocalSpeed)
                                                         : GetDoubleFromTag(isstag as IssTag);
                    };
                // The error accumulation is converted like the other accumulated values.
                IssTag tagAccErrVF_F = mCommManager.Tags[ETags.US_AccErrVF_F.ToString()];
                tagAccErrVF_F.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.AccErrVF_F = mSwitchUnit
                                                            ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                   mMeasurementUnit,
                                                                                   Enums.EMeasurementTypes.
                                                                                       ReciprocalSpeed)
                                                            : GetDoubleFromTag(isstag as IssTag);
                    };
                // The R accumulations are handled the same way as the F ones.
                IssTag tagAccVF_R = mCommManager.Tags[ETags.US_AccVF_R.ToString()];
                tagAccVF_R.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.AccVF_R = mSwitchUnit
                                                         ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                mMeasurementUnit,
                                                                                Enums.EMeasurementTypes.
                                                                                    ReciprocalSpeed)
                                                         : GetDoubleFromTag(isstag as IssTag);
                    };
                // Same as the other accumulated values: no error check, reciprocal speed
                // conversion.
                IssTag tagAccErrVF_R = mCommManager.Tags[ETags.US_AccErrVF_R.ToString()];
                tagAccErrVF_R.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.AccErrVF_R = mSwitchUnit
                                                            ? UnitConverter.Switch(GetDoubleFromTag(isstag as IssTag),
                                                                                   mMeasurementUnit,
                                                                                   Enums.EMeasurementTypes.
                                                                                       ReciprocalSpeed)
                                                            : GetDoubleFromTag(isstag as IssTag);
                    };
                // The interval is read as a signed 64-bit number and never converted.
                IssTag tagInterval = mCommManager.Tags[ETags.US_Interval.ToString()];
                tagInterval.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.Interval = GetLongFromTag(isstag as IssTag);
                    };

                // Stability is a plain int with no conversion.
                IssTag tagStability = mCommManager.Tags[ETags.US_Stability.ToString()];
                tagStability.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        mDeviceObservation.Stability = GetIntFromTag(isstag as IssTag);
                    };
                IssTag tagTspare = mCommManager.Tags[ETags.US_Tspare.ToString()];
                tagTspare.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // Tspare uses the error check but is never unit-converted.
                        mDeviceObservation.Tspare = GetDoubleFromTag(isstag as IssTag, true);
                    };

                IssTag tagValSamples11 = mCommManager.Tags[ETags.US_ValSamples11.ToString()];
                tagValSamples11.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // Per-path arrays are written only for paths the meter reports. Index 0
                        // needs at least 1 path, and index 4 needs 5.
                        if (mDeviceObservation.NumPaths >= 1)
                            mDeviceObservation.ValidSamples[0] = GetUintFromTag(isstag as IssTag);
                    };
                // Index 1 is written only when the current observation has at least 2 paths.
                IssTag tagValSamples21 = mCommManager.Tags[ETags.US_ValSamples21.ToString()];
                tagValSamples21.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 2)
                            mDeviceObservation.ValidSamples[1] = GetUintFromTag(isstag as IssTag);
                    };
                // Index 2 is written only when the current observation has at least 3 paths.
                IssTag tagValSamples31 = mCommManager.Tags[ETags.US_ValSamples31.ToString()];
                tagValSamples31.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 3)
                            mDeviceObservation.ValidSamples[2] = GetUintFromTag(isstag as IssTag);
                    };
                // Index 3 is written only when the current observation has at least 4 paths.
                IssTag tagValSamples41 = mCommManager.Tags[ETags.US_ValSamples41.ToString()];
                tagValSamples41.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 4)
                            mDeviceObservation.ValidSamples[3] = GetUintFromTag(isstag as IssTag);
                    };
                // Index 4 is written only when the current observation has at least 5 paths.
                IssTag tagValSamples51 = mCommManager.Tags[ETags.US_ValSamples51.ToString()];
                tagValSamples51.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 5)
                            mDeviceObservation.ValidSamples[4] = GetUintFromTag(isstag as IssTag);
                    };

                // The AGC level A tags for paths 1 to 5 fill AGCLevelA[0] to [4], guarded by the
                // path count of the observation that is current when each value arrives.
                IssTag tagAGClevelA11 = mCommManager.Tags[ETags.US_AGClevelA11.ToString()];
                tagAGClevelA11.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 1)
                            mDeviceObservation.AGCLevelA[0] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClevelA21 = mCommManager.Tags[ETags.US_AGClevelA21.ToString()];
                tagAGClevelA21.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 2)
                            mDeviceObservation.AGCLevelA[1] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClevelA31 = mCommManager.Tags[ETags.US_AGClevelA31.ToString()];
                tagAGClevelA31.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 3)
                            mDeviceObservation.AGCLevelA[2] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClevelA41 = mCommManager.Tags[ETags.US_AGClevelA41.ToString()];
                tagAGClevelA41.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 4)
                            mDeviceObservation.AGCLevelA[3] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClevelA51 = mCommManager.Tags[ETags.US_AGClevelA51.ToString()];
                tagAGClevelA51.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 5)
                            mDeviceObservation.AGCLevelA[4] = GetUintFromTag(isstag as IssTag);
                    };

                // The B levels follow the same path guards as the A levels.
                IssTag tagAGClevelB11 = mCommManager.Tags[ETags.US_AGClevelB11.ToString()];
                tagAGClevelB11.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 1)
                            mDeviceObservation.AGCLevelB[0] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClevelB21 = mCommManager.Tags[ETags.US_AGClevelB21.ToString()];
                tagAGClevelB21.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 2)
                            mDeviceObservation.AGCLevelB[1] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClevelB31 = mCommManager.Tags[ETags.US_AGClevelB31.ToString()];
                tagAGClevelB31.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 3)
                            mDeviceObservation.AGCLevelB[2] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClevelB41 = mCommManager.Tags[ETags.US_AGClevelB41.ToString()];
                tagAGClevelB41.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 4)
                            mDeviceObservation.AGCLevelB[3] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClevelB51 = mCommManager.Tags[ETags.US_AGClevelB51.ToString()];
                tagAGClevelB51.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 5)
                            mDeviceObservation.AGCLevelB[4] = GetUintFromTag(isstag as IssTag);
                    };

                // The AGC limit A tags fill AGCLimitA[0] to [4] under the same path guards, stored
                // unsigned.
                IssTag tagAGClimitA11 = mCommManager.Tags[ETags.US_AGClimitA11.ToString()];
                tagAGClimitA11.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 1)
                            mDeviceObservation.AGCLimitA[0] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClimitA21 = mCommManager.Tags[ETags.US_AGClimitA21.ToString()];
                tagAGClimitA21.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 2)
                            mDeviceObservation.AGCLimitA[1] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClimitA31 = mCommManager.Tags[ETags.US_AGClimitA31.ToString()];
                tagAGClimitA31.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 3)
                            mDeviceObservation.AGCLimitA[2] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClimitA41 = mCommManager.Tags[ETags.US_AGClimitA41.ToString()];
                tagAGClimitA41.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 4)
                            mDeviceObservation.AGCLimitA[3] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClimitA51 = mCommManager.Tags[ETags.US_AGClimitA51.ToString()];
                tagAGClimitA51.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 5)
                            mDeviceObservation.AGCLimitA[4] = GetUintFromTag(isstag as IssTag);
                    };

                // The B limits follow the same pattern as the A limits.
                IssTag tagAGClimitB11 = mCommManager.Tags[ETags.US_AGClimitB11.ToString()];
                tagAGClimitB11.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 1)
                            mDeviceObservation.AGCLimitB[0] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClimitB21 = mCommManager.Tags[ETags.US_AGClimitB21.ToString()];
                tagAGClimitB21.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 2)
                            mDeviceObservation.AGCLimitB[1] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClimitB31 = mCommManager.Tags[ETags.US_AGClimitB31.ToString()];
                tagAGClimitB31.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 3)
                            mDeviceObservation.AGCLimitB[2] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClimitB41 = mCommManager.Tags[ETags.US_AGClimitB41.ToString()];
                tagAGClimitB41.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 4)
                            mDeviceObservation.AGCLimitB[3] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagAGClimitB51 = mCommManager.Tags[ETags.US_AGClimitB51.ToString()];
                tagAGClimitB51.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 5)
                            mDeviceObservation.AGCLimitB[4] = GetUintFromTag(isstag as IssTag);
                    };

                // Vpp tags for paths 1 to 5 fill GasVelocity[0] to [4]; each reading uses the
                // error check and a velocity conversion.
                IssTag tagVpp11 = mCommManager.Tags[ETags.US_Vpp11.ToString()];
                tagVpp11.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 1)
                            mDeviceObservation.GasVelocity[0] = mSwitchUnit
                                                                    ? UnitConverter.Switch(
                                                                        GetDoubleFromTag(isstag as IssTag, true),
                                                                        mMeasurementUnit,
                                                                        Enums.EMeasurementTypes.Velocity)
                                                                    : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Path 2 gas velocity, written only with at least 2 paths.
                IssTag tagVpp21 = mCommManager.Tags[ETags.US_Vpp21.ToString()];
                tagVpp21.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 2)
                            mDeviceObservation.GasVelocity[1] = mSwitchUnit
                                                                    ? UnitConverter.Switch(
                                                                        GetDoubleFromTag(isstag as IssTag, true),
                                                                        mMeasurementUnit,
                                                                        Enums.EMeasurementTypes.Velocity)
                                                                    : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Path 3 gas velocity, written only with at least 3 paths.
                IssTag tagVpp31 = mCommManager.Tags[ETags.US_Vpp31.ToString()];
                tagVpp31.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 3)
                            mDeviceObservation.GasVelocity[2] = mSwitchUnit
                                                                    ? UnitConverter.Switch(
                                                                        GetDoubleFromTag(isstag as IssTag, true),
                                                                        mMeasurementUnit,
                                                                        Enums.EMeasurementTypes.Velocity)
                                                                    : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Path 4 gas velocity, written only with at least 4 paths.
                IssTag tagVpp41 = mCommManager.Tags[ETags.US_Vpp41.ToString()];
                tagVpp41.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 4)
                            mDeviceObservation.GasVelocity[3] = mSwitchUnit
                                                                    ? UnitConverter.Switch(
                                                                        GetDoubleFromTag(isstag as IssTag, true),
                                                                        mMeasurementUnit,
                                                                        Enums.EMeasurementTypes.Velocity)
                                                                    : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Path 5 gas velocity, written only with at least 5 paths.
                IssTag tagVpp51 = mCommManager.Tags[ETags.US_Vpp51.ToString()];
                tagVpp51.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 5)
                            mDeviceObservation.GasVelocity[4] = mSwitchUnit
                                                                    ? UnitConverter.Switch(
                                                                        GetDoubleFromTag(isstag as IssTag, true),
                                                                        mMeasurementUnit,
                                                                        Enums.EMeasurementTypes.Velocity)
                                                                    : GetDoubleFromTag(isstag as IssTag, true);
                    };

                // Cpp tags for paths 1 to 5 fill SpeedOfSound[0] to [4], with the error check and
                // a velocity conversion like the Vpp values.
                IssTag tagCpp11 = mCommManager.Tags[ETags.US_Cpp11.ToString()];
                tagCpp11.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 1)
                            mDeviceObservation.SpeedOfSound[0] = mSwitchUnit
                                                                     ? UnitConverter.Switch(
                                                                         GetDoubleFromTag(isstag as IssTag, true),
                                                                         mMeasurementUnit,
                                                                         Enums.EMeasurementTypes.Velocity)
                                                                     : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Path 2 speed of sound, written only with at least 2 paths.
                IssTag tagCpp21 = mCommManager.Tags[ETags.US_Cpp21.ToString()];
                tagCpp21.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 2)
                            mDeviceObservation.SpeedOfSound[1] = mSwitchUnit
                                                                     ? UnitConverter.Switch(
                                                                         GetDoubleFromTag(isstag as IssTag, true),
                                                                         mMeasurementUnit,
                                                                         Enums.EMeasurementTypes.Velocity)
                                                                     : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Path 3 speed of sound, written only with at least 3 paths.
                IssTag tagCpp31 = mCommManager.Tags[ETags.US_Cpp31.ToString()];
                tagCpp31.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 3)
                            mDeviceObservation.SpeedOfSound[2] = mSwitchUnit
                                                                     ? UnitConverter.Switch(
                                                                         GetDoubleFromTag(isstag as IssTag, true),
                                                                         mMeasurementUnit,
                                                                         Enums.EMeasurementTypes.Velocity)
                                                                     : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Path 4 speed of sound, written only with at least 4 paths.
                IssTag tagCpp41 = mCommManager.Tags[ETags.US_Cpp41.ToString()];
                tagCpp41.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 4)
                            mDeviceObservation.SpeedOfSound[3] = mSwitchUnit
                                                                     ? UnitConverter.Switch(
                                                                         GetDoubleFromTag(isstag as IssTag, true),
                                                                         mMeasurementUnit,
                                                                         Enums.EMeasurementTypes.Velocity)
                                                                     : GetDoubleFromTag(isstag as IssTag, true);
                    };
                // Path 5 speed of sound, written only with at least 5 paths.
                IssTag tagCpp51 = mCommManager.Tags[ETags.US_Cpp51.ToString()];
                tagCpp51.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 5)
                            mDeviceObservation.SpeedOfSound[4] = mSwitchUnit
                                                                     ? UnitConverter.Switch(
                                                                         GetDoubleFromTag(isstag as IssTag, true),
                                                                         mMeasurementUnit,
                                                                         Enums.EMeasurementTypes.Velocity)
                                                                     : GetDoubleFromTag(isstag as IssTag, true);
                    };

                // Diagnostic bits for paths 1 to 5 fill DiagBits[0] to [4] as unsigned numbers,
                // with no error check.
                IssTag tagDiagBits11 = mCommManager.Tags[ETags.US_DiagBits11.ToString()];
                tagDiagBits11.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 1)
                            mDeviceObservation.DiagBits[0] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagDiagBits21 = mCommManager.Tags[ETags.US_DiagBits21.ToString()];
                tagDiagBits21.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 2)
                            mDeviceObservation.DiagBits[1] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagDiagBits31 = mCommManager.Tags[ETags.US_DiagBits31.ToString()];
                tagDiagBits31.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 3)
                            mDeviceObservation.DiagBits[2] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagDiagBits41 = mCommManager.Tags[ETags.US_DiagBits41.ToString()];
                tagDiagBits41.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 4)
                            mDeviceObservation.DiagBits[3] = GetUintFromTag(isstag as IssTag);
                    };
                IssTag tagDiagBits51 = mCommManager.Tags[ETags.US_DiagBits51.ToString()];
                tagDiagBits51.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        if (mDeviceObservation.NumPaths >= 5)
                            mDeviceObservation.DiagBits[4] = GetUintFromTag(isstag as IssTag);
                    };

                IssTag tagPulseHigh = mCommManager.Tags[ETags.US_PulseHigh.ToString()];
                tagPulseHigh.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        // A value that is not an IssTag is ignored, so the stored parameter keeps
                        // its previous value.
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.PulseHigh = GetIntFromTag(tag);
                    };
                // These pulse, burst and substitution tags are in the series 4 parameter list
                // only, and each handler keeps the previous value when the data is not an IssTag.
                IssTag tagPulseLow = mCommManager.Tags[ETags.US_PulseLow.ToString()];
                tagPulseLow.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.PulseLow = GetIntFromTag(tag);
                    };
                // Stored as a signed int, like the other pulse values.
                IssTag tagNumPulse = mCommManager.Tags[ETags.US_NumPulse.ToString()];
                tagNumPulse.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.NumPulse = GetIntFromTag(tag);
                    };
                // Stored as an int.
                IssTag tagTRepStart = mCommManager.Tags[ETags.US_TRepStart.ToString()];
                tagTRepStart.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.TRepStart = GetIntFromTag(tag);
                    };
                // Stored as an int, like the start value.
                IssTag tagTRepStop = mCommManager.Tags[ETags.US_TRepStop.ToString()];
                tagTRepStop.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.TRepStop = GetIntFromTag(tag);
                    };
                // The burst counts are ints, read only from IssTag data.
                IssTag tagNumBurst = mCommManager.Tags[ETags.US_NumBurst.ToString()];
                tagNumBurst.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.NumBurst = GetIntFromTag(tag);
                    };
                // Stored as an int like the single burst count.
                IssTag tagNumMultipleBurst = mCommManager.Tags[ETags.US_NumMultipleBurst.ToString()];
                tagNumMultipleBurst.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.NumMultipleBurst = GetIntFromTag(tag);
                    };
                // The substitution mode is stored as an int.
                IssTag tagSubstitutionMode = mCommManager.Tags[ETags.US_SubstitutionMode.ToString()];
                tagSubstitutionMode.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.SubstitutionMode = GetIntFromTag(tag);
                    };
                // Substitution parameters 1 to 3 go to indexes 0 to 2 of SubstitutionParameters,
                // stored raw with no error check.
                IssTag tagSubstitutionParameter1 = mCommManager.Tags[ETags.US_SubstitutionParameter1.ToString()];
                tagSubstitutionParameter1.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.SubstitutionParameters[0] = GetDoubleFromTag(tag);
                    };
                // Index 1 of the substitution parameters.
                IssTag tagSubstitutionParameter2 = mCommManager.Tags[ETags.US_SubstitutionParameter2.ToString()];
                tagSubstitutionParameter2.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.SubstitutionParameters[1] = GetDoubleFromTag(tag);
                    };
                // Index 2 of the substitution parameters.
                IssTag tagSubstitutionParameter3 = mCommManager.Tags[ETags.US_SubstitutionParameter3.ToString()];
                tagSubstitutionParameter3.TagValueChanged += delegate(object isstag, object prevVal)
                    {
                        IssTag tag = isstag as IssTag;
                        if (tag != null)
                            mDeviceParameters.SubstitutionParameters[2] = GetDoubleFromTag(tag);
                    };
            }
            catch (Exception exception)
            {
                // Logged only; the connect handler carries on with the generic handlers, devices
                // and engine start even when attaching stopped part way.
                DebugLog.Logger.WriteException(exception);
            }
        }

        /// <summary>
        /// Gets the ushort from tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        private static ushort GetUshortFromTag(IssTag tag)
        {
            // A null tag makes the TagValue read throw inside this try, so a non-IssTag data
            // argument also ends in the logged 0.
            try
            {
                // A null tag value gives 0. A failed conversion, for example an out-of-range
                // number or text that cannot be parsed, is logged and also gives 0. The caller
                // cannot tell either case from a real zero.
                object tagValue = tag.TagValue;
                // Convert.ToUInt16 rounds a floating value to the nearest whole number with ties
                // to even and throws for anything outside 0 to 65535, so 65536 or -1 gives the
                // logged 0.
                if (tagValue != null)
                    return Convert.ToUInt16(tagValue);
            }
            catch (Exception e)
            {
                DebugLog.Logger.WriteException(e);
            }
            // Reached both when the value is null and after a logged failure.
            return 0;
        }

        /// <summary>
        /// Gets the uint from tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        private static uint GetUintFromTag(IssTag tag)
        {
            // Same pattern as the ushort reader. Convert.ToUInt32 rounds floating values with ties
            // to even, so 2.5 gives 2 and 3.5 gives 4, and a negative value fails and gives 0.
            try
            {
                object tagValue = tag.TagValue;
                if (tagValue != null)
                    return Convert.ToUInt32(tagValue);
            }
            catch (Exception e)
            {
                DebugLog.Logger.WriteException(e);
            }
            // Zero for a null value, a null tag or a failed conversion.
            return 0;
        }

        /// <summary>
        /// Gets the double from tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="checkError">if set to <c>true</c> [check error].</param>
        private static double GetDoubleFromTag(IssTag tag, bool checkError = false)
        {
            try
            {
                object tagValue = tag.TagValue;
                if (tagValue != null)
                {
                    // Without checkError the value is returned as converted, so large values pass
                    // through unchanged.
                    if (!checkError)
                        return Convert.ToDouble(tagValue);
                    // With checkError, 1000000 becomes NaN while 999999 and any negative value
                    // pass unchanged.
                    var val = Convert.ToDouble(tagValue);
                    // NaN, not 0, marks the error value, so callers and the unit converter receive
                    // NaN for an over-range reading.
                    return val > ErrorValue ? double.NaN : val;
                }
            }
            catch (Exception e)
            {
                DebugLog.Logger.WriteException(e);
            }
            return 0;
        }
        /// <summary>
        /// Reads the value through Convert.ToDecimal, then returns it as a double. Used by the
        /// detection threshold handler, which never sets checkError, so only the first return is
        /// used there.
        /// </summary>
        private static double GetDecimalFromTag(IssTag tag, bool checkError = false)
        {
            try
            {
                object tagValue = tag.TagValue;
                if (tagValue != null)
                {
                    // The cast back to double means the caller receives a double, not a decimal.
                    if (!checkError)
                        return (double) Convert.ToDecimal(tagValue);
                    // The value is converted through decimal before becoming a double. A value
                    // outside the decimal range, such as NaN or infinity, throws, is logged and
                    // gives 0.
                    var val = (double)Convert.ToDecimal(tagValue);
                    // Same error rule as GetDoubleFromTag: above 999999 gives NaN.
                    return val > ErrorValue ? double.NaN : val;
                }
            }
            catch (Exception e)
            {
                DebugLog.Logger.WriteException(e);
            }
            // Zero for a null value or any logged failure.
            return 0;
        }

        /// <summary>
        /// Gets the int from tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        private static int GetIntFromTag(IssTag tag)
        {
            // Convert.ToInt32 rounds floating values to the nearest whole number with ties to
            // even, so 2.5 gives 2 and 3.5 gives 4, unlike the truncation in the detection
            // threshold handler; a value above int.MaxValue fails and gives 0.
            try
            {
                object tagValue = tag.TagValue;
                if (tagValue != null)
                    return Convert.ToInt32(tagValue);
            }
            catch (Exception e)
            {
                DebugLog.Logger.WriteException(e);
            }
            return 0;
        }

        /// <summary>
        /// Gets the ulong from tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        private static ulong GetUlongFromTag(IssTag tag)
        {
            // Convert.ToUInt64 fails for negative values, so the serial number then becomes 0
            // after logging.
            try
            {
                object tagValue = tag.TagValue;
                if (tagValue != null)
                    return Convert.ToUInt64(tagValue);
            }
            catch (Exception e)
            {
                DebugLog.Logger.WriteException(e);
            }
            return 0;
        }

        /// <summary>
        /// Gets the long from tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        private static long GetLongFromTag(IssTag tag)
        {
            // Signed 64-bit reader used for the observation interval; failures and null give 0.
            try
            {
                object tagValue = tag.TagValue;
                if (tagValue != null)
                    return Convert.ToInt64(tagValue);
            }
            catch (Exception e)
            {
                DebugLog.Logger.WriteException(e);
            }
            return 0;
        }

        /// <summary>
        /// Gets the string from tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        private static string GetStringFromTag(IssTag tag)
        {
            // Any non-null value is formatted with its own ToString, so a numeric tag value 123
            // gives "123".
            try
            {
                object tagValue = tag.TagValue;
                if (tagValue != null)
                    return tagValue.ToString();
            }
            catch (Exception e)
            {
                DebugLog.Logger.WriteException(e);
            }
            // A null value or a failed ToString gives an empty string, so the NUL removal in the
            // callers never sees null.
            return string.Empty;
        }
        /// <summary>
        /// Publishes the result.
        /// </summary>
        /// <param name="eioResult">The eio result.</param>
        private void PublishResult(Enums.EProcessResult eioResult)
        {
            // A result is dropped when nobody is subscribed.
            if(Result != null)
                Result(eioResult);
        }
        #endregion
    }
}
