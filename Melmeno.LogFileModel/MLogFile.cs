/*
 * Replays a recorded ultrasonic meter session by parsing a file and raising the same events a live
 * meter source would. ConnectionStart checks the file name, copies the unit from the settings and
 * starts LoadFile on a background thread. LoadFile chooses one of three routes: a .log recording
 * is first turned into a text report by a native converter; a name containing ".csv" is read as a
 * companion parameter file and then CSV rows; any other file is parsed as a text report. The text
 * report is read in two phases, header labels into UsParameters and UsControl, then column
 * definitions and data rows into UsObservation objects. Every outcome and caught exception ends in
 * a Result through PublishResult, and all events from LoadFile run on the loader thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Melmeno.Common;
using Melmeno.Common.DebugLog;
using Melmeno.Common.Enums;
using Melmeno.Common.Maths;
using Melmeno.Common.SettingsData;
using Melmeno.Common.USMData;
using Melmeno.ModelInterface;

namespace Melmeno.LogFileModel
{
    /// <summary>
    /// Replays a recorded meter session from a file on a background thread. It raises
    /// ParametersArrived once for the configuration, ObservationArrived once per data row, and
    /// Result with the final outcome.
    /// </summary>
    public class MLogFile : ICollectMeterData
    {
        #region Members

        /// <summary>
        /// Settings passed in by the owner. Only its Unit is read, once per ConnectionStart, so one
        /// instance can be started many times with whatever unit is current at each start.
        /// </summary>
        private readonly Settings mAppliedSetting;
        /// <summary>
        /// Read by ConnectionStart on the caller's thread and again by LoadFile on the loader
        /// thread, which uses the field itself and not a copy taken at start.
        /// </summary>
        private string mLogFileName;
        /// <summary>
        /// Unit chosen for the running load. It seeds UsParameters.Unit in the text route and
        /// selects the unit code given to the native converter.
        /// </summary>
        private EMeasurementUnits mUnit;

        /// <summary>
        /// The current loader thread. It is null until the first successful start and is replaced
        /// by a new Thread on every later start.
        /// </summary>
        private Thread mCollectData;
        #endregion

        /// <summary>
        /// Native converter that turns a .log recording into the plain text report that LoadFile
        /// parses. The export is looked up by its decorated C++ name, so the name must match the
        /// DLL exactly.
        /// </summary>
        [DllImport("UniformLogConverter.dll", EntryPoint = "?ConvertLogFiles@@YAHPBD00H00@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ConvertLogFiles(string sourceFile, string destinationFile, string uniformDbxFile, int measurementUnit, string productName, string productVersion);
        
        #region Properties

        /// <summary>
        /// Plain storage with no checks. An empty, missing or null name is only detected when
        /// ConnectionStart runs.
        /// </summary>
        public string LogFileName
        {
            // Returns the name as last set, even while a load started with it is still running.
            get { return mLogFileName; }
            // Setting a new name has no effect on a running load until LoadFile next reads the
            // field, and it starts nothing by itself.
            set { mLogFileName = value; }
        }
        #endregion
        #region Eventhandlers

        /// <summary>
        /// In the text route it is raised at the "Column  Item" line, and only if a handler is
        /// attached at that moment; in the CSV route it is raised after the parameter file has been
        /// read.
        /// </summary>
        public event Action<UsParameters> ParametersArrived;
        /// <summary>
        /// Raised once for each decoded data row, on the loader thread, so handlers must marshal to
        /// a UI thread themselves.
        /// </summary>
        public event Action<UsObservation> ObservationArrived;
        /// <summary>
        /// Raised only by the text route, just before ParametersArrived, carrying the protocol and
        /// serial setting read from the header.
        /// </summary>
        public event Action<UsControl> ControlsArrived;
        /// <summary>
        /// Can fire on the caller's thread from the early checks in ConnectionStart, or on the
        /// loader thread from LoadFile, sometimes more than once for one load.
        /// </summary>
        public event Action<EProcessResult> Result;
        #endregion

        /// <summary>
        /// Nothing is read from the settings here; the unit is taken later, at each start.
        /// </summary>
        public MLogFile(Settings appliedSetting)
        {
            // The reference is kept, so later changes to the same Settings object are seen at the
            // next ConnectionStart.
            mAppliedSetting = appliedSetting;
        }

        /// <summary>
        /// Checks the file name, then starts LoadFile on a fresh background thread. A null name
        /// gets past the empty check and fails in File.Exists or later. Any exception raised while
        /// starting is reported as LogFileConnectFailed instead of being thrown to the caller.
        /// </summary>
        public void ConnectionStart()
        {
            // Everything up to Thread.Start is inside this try; exceptions thrown later on the
            // loader thread are handled by LoadFile, not here.
            try
            {
                // The unit is captured when the load starts, so changing the settings during a
                // replay does not affect the replay already running.
                mUnit = mAppliedSetting.Unit;
                // Only an exactly empty string stops here. A name of spaces passes on, and
                // File.Exists returns false for it, giving FileNotFound instead.
                if (mLogFileName == string.Empty)
                {
                    // Returns before touching mCollectData, so a replay already running keeps
                    // going.
                    PublishResult(EProcessResult.EmptyFileName);
                    return;
                }
                // File.Exists also returns false when the path cannot be read by the process, so
                // that case is reported as FileNotFound too.
                if (!File.Exists(mLogFileName))
                {
                    // As with the empty name, an earlier loader is left alone when the new name is
                    // rejected.
                    PublishResult(EProcessResult.FileNotFound);
                    return;
                }

                // Only one loader may run at a time. A replay still in progress is aborted, and
                // its thread then reports ThreadAborted before the new one starts.
                if (mCollectData != null && mCollectData.IsAlive)
                {
                    // The old thread's finally block still runs during the abort and closes its
                    // text reader before the thread ends.
                    mCollectData.Abort();
                }
                // The invariant culture makes Convert and Parse on this thread read '.' as the
                // decimal separator, whatever the machine locale is.
                mCollectData = new Thread(LoadFile)
                               {IsBackground = true, Priority = ThreadPriority.Normal, CurrentCulture = System.Globalization.CultureInfo.InvariantCulture};
                // Start returns at once, so ConnectionStart finishes before LoadFile raises any
                // event; the file checks above and the thread's later work can see different file
                // states.
                mCollectData.Start();
            }
            catch (Exception oEx)
            {
                // A null mAppliedSetting or a null file name surfaces here as an exception rather
                // than a Result from the checks above.
                Logger.WriteException(oEx);
                // The caller learns of the failure only through the Result event; nothing is
                // thrown.
                PublishResult(EProcessResult.LogFileConnectFailed);
            }
        }

        /// <summary>
        /// Aborting the loader makes it publish ThreadAborted from its ThreadAbortException handler.
        /// Calling this when nothing is running does nothing.
        /// </summary>
        public void ConnectionStop()
        {
            // IsAlive is false once LoadFile has returned, so a finished replay is left untouched.
            if (mCollectData != null && mCollectData.IsAlive)
            {
                mCollectData.Abort();
            }
        }

        /// <summary>
        /// This source has no communication view, so the call does nothing.
        /// </summary>
        public void ShowCommView()
        {
            // Present only to satisfy ICollectMeterData.
            return;
        }

        #region Private equipment specific methods
        #region File reading

        /// <summary>
        /// Chooses a parser from the file name. A .log file is first converted to text by the
        /// native DLL. A name containing ".csv" is read as a parameter file plus CSV rows. Anything
        /// else is read as a text report.
        /// </summary>
        private void LoadFile()
        {
            // The application folder, where the converter and its files must lie
            string path = AppDomain.CurrentDomain.BaseDirectory;

            // Filled only by the protocol and serial-setting header lines and sent once through
            // ControlsArrived; values not found stay at UsControl's defaults.
            var usControl = new UsControl();
            // Header quantities are converted into this unit when isNeedUnitConvert is set, so the
            // events carry values in the unit chosen at start.
            var parameters = new UsParameters{Unit = mUnit};
            // Stays false until a Diameter line is seen. Values parsed before that line are never
            // converted, so the Diameter line must come before any converted quantity.
            var isNeedUnitConvert = false;
            // Set from the last "Line n" header line and reused to size every observation; it
            // stays 0 when no such line appears, unless the path remap below changes it.
            var pathCount = 0;
            // Flips to true once, at the "Column  Item" line, and never returns to false, so
            // header labels after that point are not parsed.
            var isDataSection = false;
            // The section marker that tells apart the repeated "Lower Limit:", "Upper Limit:" and
            // "pN:" labels.
            var section = string.Empty;
            // The meter-model line that follows InstrumentType, which the path regex reads later.
            var meterModelLine = string.Empty;
            // Column number and label pairs, filled from the tab lines in the data phase. A data
            // row is decoded only when its field count equals the number of entries here.
            var columns = new List<KeyValuePair<int, string>>();
            // Set by the "Substitution Parameters" line and cleared after its "Parameter 3:".
            // While set, "Parameter n:" lines are read as decimal substitution values instead of
            // hex configuration words, and "Mode:" is accepted.
            var isSubstitution = false;
            // Declared outside the try so the finally block can close the reader whichever catch
            // runs.
            StreamReader oRd = null;
            // Timestamp taken from the last "Time:" or "Log opened:" line. Observation dates are
            // offset from it.
            DateTime loggedTime = new DateTime();
            // Holds the Interval value of the first row after that timestamp. Dates are computed
            // in seconds relative to it.
            var baseInterval = (long)0;
            // Set by every successfully parsed time line and cleared by the first "Interval #"
            // value read after it.
            var needsBaseInterval = false;
            // Observations keep UsObservation's default Date until a time line parses; after that
            // every raised observation gets a computed Date.
            var hasLoggedTime = false;
            // Assigned on every branch that reaches the parsing below; the branches that do not
            // assign it end in a thread abort first.
            string fileName;

            // Every exit from this try ends in exactly one of the catch handlers below, or in
            // Success, with InvalidData and RequiredFilesNotFound as extra Results before the
            // abort.
            try
            {
                // ToLower runs under the invariant culture set on this thread, so "Session.LOG"
                // and "session.log" both take the converter route.
                if (mLogFileName.ToLower().EndsWith(".log"))
                {
                    // The converter needs its database and index files next to the application, so
                    // all three are checked before calling it.
                    if (File.Exists(path + "Uniform.dbx") && File.Exists(path + "Uniform.idx") && File.Exists(path + "UniformLogConverter.dll"))
                    {
                        // The converted report is written into the same folder as the source
                        // recording, not into the application folder.
                        FileInfo file = new FileInfo(mLogFileName);
                        // A fresh GUID per load gives each conversion its own output name, so
                        // repeated loads of one recording do not reuse an earlier report.
                        Guid guid = Guid.NewGuid();

                        // For example, a recording in folder D gives D joined with the GUID plus
                        // ".txt"; this path is what the text parser then reads.
                        string convertedFile = Path.Combine(file.DirectoryName, guid + ".txt");
                        if (File.Exists(convertedFile))
                        {
                            // Runs only if a file of that GUID name is already present, so the
                            // converter always starts with no output file in place.
                            File.Delete(convertedFile);
                        }
                        // The converter takes unit code 0 for Metric and 1 otherwise. A negative
                        // return means conversion failed, and then no output file name is used.
                        long lRes = ConvertLogFiles(mLogFileName, convertedFile, "Uniform.dbx", mUnit == EMeasurementUnits.Metric ? 0 : 1, "Melmeno", "3.0");

                        // A zero or positive return counts as success, but the output file must
                        // still exist for parsing to go on.
                        fileName = lRes >= 0 ? convertedFile : string.Empty;

                        // File.Exists on an empty name returns false, so a failed conversion ends
                        // here with InvalidData.
                        if (!File.Exists(fileName))
                        {
                            PublishResult(EProcessResult.InvalidData);
                            // The abort is caught below as ThreadAbortException, so ThreadAborted is
                            // also published after InvalidData.
                            Thread.CurrentThread.Abort();
                        }
                    }
                    else
                    {
                        // Thread.CurrentThread.Abort raises ThreadAbortException immediately, so
                        // the return below is not reached and the catch adds ThreadAborted after
                        // this Result.
                        PublishResult(EProcessResult.RequiredFilesNotFound);
                        Thread.CurrentThread.Abort();
                        return;
                    }
                }
                else
                {
                    // Any name not ending in .log, including one ending in .csv, is used directly.
                    fileName = mLogFileName;
                }

                // The parameter file is read first so that ParametersArrived fires before any
                // ObservationArrived from the CSV. Both methods rethrow, and the catch blocks
                // below turn their errors into a Result.
                if (fileName.Contains(".csv"))
                {
                    // Contains also matches ".csv" in the middle of a name. ChangeExtension
                    // replaces only the last extension, so "run.csv" becomes "run" with the report
                    // data-file extension.
                    var datFile = Path.ChangeExtension(fileName, Melmeno.Common.Constants.FilesInfo.ReportDatFileExtension);
                    // A missing parameter file makes StreamReader throw FileNotFoundException, an
                    // IOException, so the load ends with IOExeption and no CSV rows are read.
                    LoadDatFile(datFile);
                    // Runs only after LoadDatFile has returned normally, so observations follow
                    // the ParametersArrived call made there.
                    LoadCSVFile(fileName);
                }
                else
                {
                    // The reader is kept in oRd so the finally block can close it even when
                    // parsing throws part way through.
                    oRd = new StreamReader(fileName);
                    var sString = string.Empty;
                    // Updated only in the header phase, so it always holds the previous header
                    // line, never a data line.
                    var sLastString = string.Empty;
                    // Gets one entry per Path Length or Beam Angle line whose previous line names
                    // SWIRL or AXIAL; the remap below looks up the first entry of each type here
                    // and uses that position in the length and angle lists.
                    var lPathType = new List<string>();
                    // ReadLine returns null at the end of the file, which is the loop's only
                    // normal exit.
                    while ((sString = oRd.ReadLine()) != null)
                    {
                        // While false, the loop is in the header phase. The else-if chain is
                        // order-sensitive: the first matching label wins. For example, "Velocity
                        // of Sound Range:" must be tested before the generic "Range:".
                        if (!isDataSection)
                        {
                            // GetNumber takes the first number on the line. For example,
                            // "InstrumentType: 12" gives 12.
                            if (sString.IndexOf("InstrumentType:") >= 0)
                            {
                                // GetNumber gives a double, which the cast truncates to fit the
                                // ushort field.
                                parameters.MeterType = (ushort)GetNumber(sString);
                            }
                            else if (sString.IndexOf(">") >= 0 && sLastString.Contains("InstrumentType:"))
                            {
                                // Only a line containing '>' right after the InstrumentType line
                                // is kept; it feeds the path-count regex when the meter type has
                                // no known layout.
                                meterModelLine = sString;
                            }
                            else if (sString.IndexOf("UNIFORM point-to-point") >= 0)
                            {
                                // The point-to-point text is tested before the multi-drop and
                                // Modbus texts, and the first match sets the protocol name.
                                usControl.DeviceProtocol = "UNIFORM";
                            }
                            else if (sString.IndexOf("UNIFORM multi-drop") >= 0)
                            {
                                // The multi-drop variant and a plain Modbus line both map to the
                                // same "ModbusMaster" protocol name.
                                usControl.DeviceProtocol = "ModbusMaster";
                            }
                            else if (sString.IndexOf("Modbus") >= 0)
                            {
                                usControl.DeviceProtocol = "ModbusMaster";
                            }
                            else if (sString.IndexOf("N,") >= 0)
                            {
                                // Any header line containing "N," that no earlier label matched is
                                // taken whole, trimmed, as the serial setting text; a later such
                                // line replaces it.
                                usControl.DeviceComSetting = sString.Trim();
                            }
                            else if (sString.IndexOf("Parameter 1:") >= 0 && !isSubstitution)
                            {
                                // The label is removed first so that GetNumber or the hex parse
                                // does not pick up the digit in "Parameter 1".
                                sString = sString.Replace("Parameter 1:", string.Empty);
                                // The value is hex: for example "Parameter 1: 1A2B" gives 0x1A2B,
                                // which is 6699. Text that is not valid hex throws FormatException
                                // and ends the load as UnknownException.
                                parameters.Control = Convert.ToUInt32(sString.Trim(), 16);
                            }
                            else if (sString.IndexOf("Parameter 2:") >= 0 && !isSubstitution)
                            {
                                sString = sString.Replace("Parameter 2:", string.Empty);
                                // Convert.ToInt32 with base 16 reads the top bit as the sign, so
                                // "FFFFFFFF" becomes -1 rather than overflowing.
                                parameters.DetThreshold = Convert.ToInt32(sString.Trim(), 16);
                            }
                            else if (sString.IndexOf("Parameter 3:") >= 0 && !isSubstitution)
                            {
                                sString = sString.Replace("Parameter 3:", string.Empty);
                                // Same hex conversion into an unsigned field, so the full 32-bit
                                // range is kept.
                                parameters.DetCriterion = Convert.ToUInt32(sString.Trim(), 16);
                            }
                            else if (sString.IndexOf("Parameter 4:") >= 0 && !isSubstitution)
                            {
                                sString = sString.Replace("Parameter 4:", string.Empty);
                                // Same label-removal and unsigned hex parse as Parameter 1, stored
                                // in the optocoupler field.
                                parameters.OptocouplerControl = Convert.ToUInt32(sString.Trim(), 16);
                            }
                            else if (sString.IndexOf("Parameter 5:") >= 0 && !isSubstitution)
                            {
                                sString = sString.Replace("Parameter 5:", string.Empty);
                                // Signed like Parameter 2, so a checksum word with its top bit set
                                // is stored as a negative number.
                                parameters.ConfigCheckSum = Convert.ToInt32(sString.Trim(), 16);
                            }
                            else if (sString.IndexOf("Parameter 6:") >= 0 && !isSubstitution)
                            {
                                sString = sString.Replace("Parameter 6:", string.Empty);
                                // Like Parameters 1, 3 and 4, this is kept only while
                                // isSubstitution is false.
                                parameters.MiscellaneousControl = Convert.ToUInt32(sString.Trim(), 16);
                            }
                            else if (sString.IndexOf("Flowmeter Serial Number:") >= 0)
                            {
                                // GetNumber picks the first digit run, so the serial must be the
                                // first number on the line.
                                parameters.SerialNumber = (ulong)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Software Version:") >= 0)
                            {
                                sString = sString.Replace("Software Version:", string.Empty);
                                // Everything after the label is kept as text, trimmed, so the
                                // version keeps any letters or dots it has.
                                parameters.SoftwareVersion = sString.Trim();
                            }
                            else if (sString.IndexOf("Flowmeter Identification:") >= 0)
                            {
                                sString = sString.Replace("Flowmeter Identification:", string.Empty);
                                // Kept as free text after trimming, with no parsing.
                                parameters.IdString = sString.Trim();
                            }
                            else if (sString.IndexOf("Pulse High Time:") >= 0)
                            {
                                // Like the other timing labels below, this takes the first number
                                // on the line, truncated to int.
                                parameters.PulseHigh = (int)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Pulse Low Time:") >= 0)
                            {
                                parameters.PulseLow = (int)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Number of Pulses:") >= 0)
                            {
                                parameters.NumPulse = (int)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Repetition Start Time:") >= 0)
                            {
                                // The "Start" and "Stop" labels differ, so each value lands in its
                                // own field whatever order they appear in.
                                parameters.TRepStart = (int)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Repetition Stop Time:") >= 0)
                            {
                                parameters.TRepStop = (int)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Number of Single Bursts:") >= 0)
                            {
                                // The single and multiple burst labels do not contain one another,
                                // so their order in the chain does not matter.
                                parameters.NumBurst = (int)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Number of Multiple Bursts:") >= 0)
                            {
                                parameters.NumMultipleBurst = (int)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Diameter:") >= 0)
                            {
                                // The unit text on this line decides the conversion flag for the
                                // rest of the file. A line with neither " m" nor "Inch" leaves the
                                // flag as it was, which is false unless an earlier Diameter line
                                // set it.
                                if (sString.IndexOf(" m") >= 0)
                                {
                                    // For example, with the replay unit not Metric, "Diameter: 0.3
                                    // m" sets the flag, so 0.3 and every later converted quantity
                                    // go through UnitConverter.
                                    isNeedUnitConvert = parameters.Unit != EMeasurementUnits.Metric;
                                }
                                else if (sString.IndexOf("Inch") >= 0)
                                {
                                    // An inch diameter while the replay unit is Metric also sets
                                    // the flag; an inch diameter with a non-Metric replay unit
                                    // clears it.
                                    isNeedUnitConvert = parameters.Unit == EMeasurementUnits.Metric;
                                }
                                
                                // The raw number is stored first and then replaced by the
                                // converted value when the flag is set.
                                parameters.Diameter = GetNumber(sString);
                                // UnitConverter.Switch is given the replay unit and the quantity
                                // type; the same call form is used for every converted header
                                // value and data column.
                                parameters.Diameter = isNeedUnitConvert ? UnitConverter.Switch(parameters.Diameter, parameters.Unit, EMeasurementTypes.Length) : parameters.Diameter;
                            }
                            else if (sString.IndexOf("Line 1") >= 0 || sString.IndexOf("Line 2") >= 0 || sString.IndexOf("Line 3") >= 0 || sString.IndexOf("Line 4") >= 0 || sString.IndexOf("Line 5") >= 0)
                            {
                                pathCount = (int)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Path Length:") >= 0)
                            {
                                // Only the line just before "Path Length:" is checked; if it names
                                // neither type, nothing is added to lPathType for this length.
                                if (sLastString.ToUpper().Contains("SWIRL"))
                                {
                                    lPathType.Add("SWIRL");
                                }
                                else if (sLastString.ToUpper().Contains("AXIAL"))
                                {
                                    lPathType.Add("AXIAL");
                                }

                                // Path lengths are converted as Length quantities and appended in
                                // file order, one per "Path Length:" line.
                                double pathLength = GetNumber(sString);
                                pathLength = isNeedUnitConvert ? UnitConverter.Switch(pathLength, parameters.Unit, EMeasurementTypes.Length) : pathLength;
                                parameters.PathLengths.Add(pathLength);
                                // NumPaths takes the path count known at this point, so a "Line n"
                                // line must come before the lengths for the count to be set.
                                parameters.NumPaths = (ushort)pathCount;
                            }
                            else if ( sString.IndexOf("Beam Angle:") >= 0)
                            {
                                if (sLastString.ToUpper().Contains("SWIRL"))
                                {
                                    lPathType.Add("SWIRL");
                                }
                                else if (sLastString.ToUpper().Contains("AXIAL"))
                                {
                                    lPathType.Add("AXIAL");
                                }
                                // Angles are appended in file order and never unit-converted.
                                parameters.PathAngles.Add(GetNumber(sString));
                            }
                            else if (sString.IndexOf("Velocity of Sound Range:") >= 0)
                            {
                                // Only sets the marker; the limit lines that follow decide their
                                // target from it.
                                section = "VOSRange";
                            }
                            else if (sString.IndexOf("Gas Velocity  Range:") >= 0)
                            {
                                // The label has two spaces between "Velocity" and "Range" and must
                                // match that exactly.
                                section = "GASRange";
                            }
                            else if (sString.IndexOf("Lower Limit:") >= 0 && section == "GASRange")
                            {
                                // The gas-velocity limits are converted as Velocity quantities,
                                // like the sound-velocity limits below.
                                double value = GetNumber(sString);
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Velocity) : value;
                                parameters.GasVelocityLowLimit = value;
                            }
                            else if (sString.IndexOf("Upper Limit:") >= 0 && section == "GASRange")
                            {
                                double value = GetNumber(sString);
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Velocity) : value;
                                parameters.GasVelocityHighLimit = value;
                            }
                            else if (sString.IndexOf("Lower Limit:") >= 0 && section == "VOSRange")
                            {
                                // A "Lower Limit:" line is matched by the section marker, so the
                                // same label lands in four different fields depending on the last
                                // Range line seen.
                                double value = GetNumber(sString);
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Velocity) : value;
                                parameters.VosLowLimit = value;
                            }
                            else if (sString.IndexOf("Upper Limit:") >= 0 && section == "VOSRange")
                            {
                                double value = GetNumber(sString);
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Velocity) : value;
                                parameters.VosHighLimit = value;
                            }
                            else if (sString.IndexOf("Sample Rate:") >= 0)
                            {
                                // Truncated to uint; a negative number read here wraps when cast.
                                parameters.SampleRateSet = (uint)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Timing Constant 1:") >= 0)
                            {
                                // "Constant n:" is removed so that GetNumber returns the value and
                                // not the constant's index.
                                sString = sString.Replace("Constant 1:", string.Empty);
                                // For example "Timing Constant 1: 250" becomes "Timing  250" after
                                // removal, and GetNumber returns 250. Constant 1 goes into slot 0.
                                parameters.TimingConstants[0] = (uint)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Timing Constant 2:") >= 0)
                            {
                                sString = sString.Replace("Constant 2:", string.Empty);
                                parameters.TimingConstants[1] = (uint)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Timing Constant 3:") >= 0)
                            {
                                sString = sString.Replace("Constant 3:", string.Empty);
                                parameters.TimingConstants[2] = (uint)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Pulse Length:") >= 0)
                            {
                                // Tested after "Path Length:" in the chain, but the two labels do
                                // not overlap.
                                parameters.PulseLength = (uint)GetNumber(sString);
                            }
                            else if (sString.IndexOf("Density:") >= 0)
                            {
                                // Converted as a Density quantity when the flag is set.
                                double value = GetNumber(sString); 
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Density) : value;
                                parameters.Density = value;
                            }
                            else if (sString.IndexOf("Dynamic Viscosity:") >= 0)
                            {
                                // Converted as a Viscosity quantity when the flag is set.
                                double value = GetNumber(sString);
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Viscosity) : value;
                                parameters.Viscosity = value;
                            }
                            else if (sString.IndexOf("Axial Path") >= 0)
                            {
                                // Sets the marker read by the "p1:" to "p6:" branches, so profile
                                // lines count only after an Axial Path or Swirl Path line.
                                section = "AxPath";
                            }
                            else if (sString.IndexOf("Swirl Path") >= 0)
                            {
                                section = "SwPath";
                            }
                            else if (sString.IndexOf("p1:") >= 0 && section == "AxPath")
                            {
                                sString = sString.Replace("p1:", string.Empty);
                                // For example "p1: 0.5" becomes " 0.5" after removal, and
                                // GetNumber returns 0.5 into slot 0 of the axial profiles.
                                parameters.AxialProfiles[0] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p2:") >= 0 && section == "AxPath")
                            {
                                sString = sString.Replace("p2:", string.Empty);
                                parameters.AxialProfiles[1] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p3:") >= 0 && section == "AxPath")
                            {
                                sString = sString.Replace("p3:", string.Empty);
                                parameters.AxialProfiles[2] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p4:") >= 0 && section == "AxPath")
                            {
                                sString = sString.Replace("p4:", string.Empty);
                                parameters.AxialProfiles[3] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p5:") >= 0 && section == "AxPath")
                            {
                                sString = sString.Replace("p5:", string.Empty);
                                parameters.AxialProfiles[4] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p6:") >= 0 && section == "AxPath")
                            {
                                sString = sString.Replace("p6:", string.Empty);
                                parameters.AxialProfiles[5] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p1:") >= 0 && section == "SwPath")
                            {
                                sString = sString.Replace("p1:", string.Empty);
                                // The same "p1:" label goes into the swirl profiles once the Swirl
                                // Path marker is set.
                                parameters.SwirlProfiles[0] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p2:") >= 0 && section == "SwPath")
                            {
                                sString = sString.Replace("p2:", string.Empty);
                                parameters.SwirlProfiles[1] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p3:") >= 0 && section == "SwPath")
                            {
                                sString = sString.Replace("p3:", string.Empty);
                                parameters.SwirlProfiles[2] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p4:") >= 0 && section == "SwPath")
                            {
                                sString = sString.Replace("p4:", string.Empty);
                                parameters.SwirlProfiles[3] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p5:") >= 0 && section == "SwPath")
                            {
                                sString = sString.Replace("p5:", string.Empty);
                                parameters.SwirlProfiles[4] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("p6:") >= 0 && section == "SwPath")
                            {
                                sString = sString.Replace("p6:", string.Empty);
                                parameters.SwirlProfiles[5] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("s=1") >= 0)
                            {
                                // For example "s=1 1.0 0.5 0.2 0.1" becomes "1.0 0.5 0.2 0.1" and
                                // fills row 0 of the coefficient matrix.
                                sString = sString.Replace("s=1", string.Empty).Trim();
                                // A single Replace halves each run of spaces but does not collapse
                                // runs of three or more to one space, which can add empty fields
                                // to the split.
                                sString = sString.Replace("  ", " ");
                                string[] coe = sString.Split(Convert.ToChar(" "));

                                // A line that does not split into exactly four fields is ignored,
                                // leaving that row of coefficients unchanged.
                                if (coe.Count() == 4)
                                {
                                    parameters.Coefficients[0, 0] = Convert.ToDouble(coe[0]);
                                    parameters.Coefficients[0, 1] = Convert.ToDouble(coe[1]);
                                    parameters.Coefficients[0, 2] = Convert.ToDouble(coe[2]);
                                    parameters.Coefficients[0, 3] = Convert.ToDouble(coe[3]);
                                }
                            }
                            else if (sString.IndexOf("s=2") >= 0)
                            {
                                sString = sString.Replace("s=2", string.Empty).Trim();
                                sString = sString.Replace("  ", " ");
                                string[] coe = sString.Split(Convert.ToChar(" "));

                                if (coe.Count() == 4)
                                {
                                    parameters.Coefficients[1, 0] = Convert.ToDouble(coe[0]);
                                    parameters.Coefficients[1, 1] = Convert.ToDouble(coe[1]);
                                    parameters.Coefficients[1, 2] = Convert.ToDouble(coe[2]);
                                    parameters.Coefficients[1, 3] = Convert.ToDouble(coe[3]);
                                }
                            }
                            else if (sString.IndexOf("s=3") >= 0)
                            {
                                sString = sString.Replace("s=3", string.Empty).Trim();
                                sString = sString.Replace("  ", " ");
                                string[] coe = sString.Split(Convert.ToChar(" "));

                                if (coe.Count() == 4)
                                {
                                    parameters.Coefficients[2, 0] = Convert.ToDouble(coe[0]);
                                    parameters.Coefficients[2, 1] = Convert.ToDouble(coe[1]);
                                    parameters.Coefficients[2, 2] = Convert.ToDouble(coe[2]);
                                    parameters.Coefficients[2, 3] = Convert.ToDouble(coe[3]);
                                }
                            }
                            else if (sString.IndexOf("s=4") >= 0)
                            {
                                sString = sString.Replace("s=4", string.Empty).Trim();
                                sString = sString.Replace("  ", " ");
                                string[] coe = sString.Split(Convert.ToChar(" "));

                                if (coe.Count() == 4)
                                {
                                    parameters.Coefficients[3, 0] = Convert.ToDouble(coe[0]);
                                    parameters.Coefficients[3, 1] = Convert.ToDouble(coe[1]);
                                    parameters.Coefficients[3, 2] = Convert.ToDouble(coe[2]);
                                    parameters.Coefficients[3, 3] = Convert.ToDouble(coe[3]);
                                }
                            }
                            else if (sString.IndexOf("s=5") >= 0)
                            {
                                sString = sString.Replace("s=5", string.Empty).Trim();
                                sString = sString.Replace("  ", " ");
                                string[] coe = sString.Split(Convert.ToChar(" "));

                                if (coe.Count() == 4)
                                {
                                    parameters.Coefficients[4, 0] = Convert.ToDouble(coe[0]);
                                    parameters.Coefficients[4, 1] = Convert.ToDouble(coe[1]);
                                    parameters.Coefficients[4, 2] = Convert.ToDouble(coe[2]);
                                    parameters.Coefficients[4, 3] = Convert.ToDouble(coe[3]);
                                }
                            }
                            else if (sString.IndexOf("s=6") >= 0)
                            {
                                sString = sString.Replace("s=6", string.Empty).Trim();
                                sString = sString.Replace("  ", " ");
                                string[] coe = sString.Split(Convert.ToChar(" "));

                                if (coe.Count() == 4)
                                {
                                    parameters.Coefficients[5, 0] = Convert.ToDouble(coe[0]);
                                    parameters.Coefficients[5, 1] = Convert.ToDouble(coe[1]);
                                    parameters.Coefficients[5, 2] = Convert.ToDouble(coe[2]);
                                    parameters.Coefficients[5, 3] = Convert.ToDouble(coe[3]);
                                }
                            }
                            else if (sString.IndexOf("Substitution Parameters") >= 0)
                            {
                                // From here the next "Parameter 1:" to "Parameter 3:" lines and
                                // any "Mode:" line are read as substitution settings.
                                isSubstitution = true;
                            }
                            else if (sString.IndexOf("Mode:") >= 0 && isSubstitution)
                            {
                                // "On" is tested first; the check is case-sensitive, so "Off" does
                                // not match it. A line with neither leaves SubstitutionMode
                                // unchanged.
                                if (sString.IndexOf("On") >= 0)
                                {
                                    parameters.SubstitutionMode = 0x01;
                                }
                                else if (sString.IndexOf("Off") >= 0)
                                {
                                    parameters.SubstitutionMode = 0x00;
                                }
                            }
                            else if (sString.IndexOf("Parameter 1:") >= 0 && isSubstitution)
                            {
                                sString = sString.Replace("Parameter 1:", string.Empty);
                                // Unlike the configuration words, substitution values are read as
                                // decimal numbers through GetNumber.
                                parameters.SubstitutionParameters[0] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("Parameter 2:") >= 0 && isSubstitution)
                            {
                                sString = sString.Replace("Parameter 2:", string.Empty);
                                parameters.SubstitutionParameters[1] = GetNumber(sString);
                            }
                            else if (sString.IndexOf("Parameter 3:") >= 0 && isSubstitution)
                            {
                                sString = sString.Replace("Parameter 3:", string.Empty);
                                parameters.SubstitutionParameters[2] = GetNumber(sString);
                                // Clearing the flag here means any later "Parameter n:" line is
                                // again treated as a hex configuration word.
                                isSubstitution = false;
                            }
                            else if (sString.IndexOf("Adjust Factor:") >= 0)
                            {
                                // Stored as read, with no unit conversion.
                                parameters.Adjust = GetNumber(sString);
                            }
                            else if (sString.IndexOf("Low Flow Cut-off:") >= 0 && sString.IndexOf("On") >= 0)
                            {
                                // A "Low Flow Cut-off:" line with neither "On" nor "Off" falls
                                // through to the later branches and does not change LowCutMode.
                                parameters.LowCutMode = 1;
                            }
                            else if (sString.IndexOf("Low Flow Cut-off:") >= 0 && sString.IndexOf("Off") >= 0)
                            {
                                parameters.LowCutMode = 0;
                            }
                            else if (sString.IndexOf("Low Cut Threshold:") >= 0)
                            {
                                double value = GetNumber(sString);
                                // The threshold is converted as a Volume quantity when the flag is
                                // set.
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Volume) : value;
                                parameters.Threshold = value;
                            }
                            else if (sString.IndexOf("Range:") >= 0)
                            {
                                // This generic test follows the specific Range labels. A
                                // "Frequency Range:" line with a colon also matches here first, so
                                // only a line without the colon after "Range" reaches the FRange
                                // branch below.
                                section = "VFlow";
                            }
                            else if (sString.IndexOf("Frequency Range") >= 0)
                            {
                                // Sets the marker for the frequency limits and the "Error:" line
                                // that follow it.
                                section = "FRange";
                            }
                            else if (sString.IndexOf("Lower Limit:") >= 0 && section == "VFlow")
                            {
                                // Only the lower limit records the unit text. GetUnit returns
                                // whatever follows the number and a space.
                                double value = GetNumber(sString);
                                string unit = GetUnit(sString);
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Flow) : value;
                                parameters.FreqOutUnit = unit;
                                parameters.FreqOutLowValue = value;
                            }
                            else if (sString.IndexOf("Upper Limit:") >= 0 && section == "VFlow")
                            {
                                double value = GetNumber(sString);
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Flow) : value;
                                parameters.FreqOutHighValue = value;
                            }
                            else if (sString.IndexOf("Lower Limit:") >= 0 && section == "FRange")
                            {
                                // Frequency limits are stored as read, with no unit conversion.
                                parameters.FreqOutLowFreq = GetNumber(sString);
                            }
                            else if (sString.IndexOf("Upper Limit:") >= 0 && section == "FRange")
                            {
                                parameters.FreqOutHighFreq = GetNumber(sString);
                            }
                            else if (sString.IndexOf("Error:") >= 0 && section == "FRange")
                            {
                                // "Error:" counts only inside the frequency section; elsewhere it
                                // matches nothing.
                                parameters.FreqOutErrFreq = GetNumber(sString);
                            }
                            else if (sString.IndexOf("Meter Factor:") >= 0)
                            {
                                double value = GetNumber(sString);
                                value = isNeedUnitConvert ? UnitConverter.Switch(value, parameters.Unit, EMeasurementTypes.Velocity) : value;
                                // The meter factor is converted as a Velocity quantity when the
                                // flag is set.
                                parameters.MeterFactor = value;
                            }
                            else if (sString.IndexOf("Column  Item") >= 0)
                            {
                                // The label has two spaces and must match exactly; without such a
                                // line the whole file is treated as header and no observations are
                                // raised.
                                isDataSection = true;
                                if (ControlsArrived != null)
                                {
                                    // ControlsArrived fires before ParametersArrived, so handlers
                                    // of the latter can rely on controls already received.
                                    ControlsArrived(usControl);
                                }

                                // Parameters are only finalized and raised when someone is
                                // subscribed. The path remap below therefore runs only in that
                                // case.
                                if (ParametersArrived !=null)
                                {
                                    // Both layouts are looked up from the meter type first; only
                                    // when both come back empty is the path count taken from the
                                    // saved model line.
                                    int[] axialPaths = UsCalculations.GetAxialPaths(parameters.MeterType, false);
                                    int[] swirlPaths = UsCalculations.GetSwirlPaths(parameters.MeterType, false);
                                    var modelPathCount = 0;
                                    // When the meter type has no known path layout, the path count
                                    // is taken from the digit after "Q.Sonic -" in the saved line.
                                    // If there is no match, the count is 0 and the path lists end
                                    // up empty.
                                    if (axialPaths.Length == 0 && swirlPaths.Length == 0)
                                    {
                                        // Group 6 is the single digit after the dash, so a model
                                        // line ending "-5" gives 5, while a two-digit count such
                                        // as "- 12" gives 1.
                                        var regex = new Regex(@"^(.*)(Q.Sonic)(\s)*(-)(\s)*([0-9])(.*)$");
                                        if (regex.IsMatch(meterModelLine))
                                        {
                                            var match = regex.Match(meterModelLine);
                                            // Group 6 holds one digit, so the path count here is
                                            // from 0 to 9.
                                            modelPathCount = Convert.ToInt32(match.Groups[6].Value);
                                        }

                                        // Called with the count and true, unlike the lookups
                                        // above, which pass the meter type and false.
                                        axialPaths = UsCalculations.GetAxialPaths(modelPathCount, true);
                                        swirlPaths = UsCalculations.GetSwirlPaths(modelPathCount, true);

                                        // IndexOf returns -1 when no entry of that type was
                                        // recorded; reading index -1 for a path of that type
                                        // throws, and the load ends with UnknownException.
                                        var intAxialIndex = lPathType.IndexOf("AXIAL");
                                        var intSwirlIndex = lPathType.IndexOf("SWIRL");
                                        var newPathlengths = new List<double>();
                                        var newPathAngles = new List<double>();

                                        // Expands the recorded per-type values to one entry per
                                        // path. Each axial index gets the length and angle of the
                                        // first AXIAL entry, and each swirl index gets those of
                                        // the first SWIRL entry.
                                        for (var i = 0; i < modelPathCount; i++)
                                        {
                                            if (axialPaths.Contains(i))
                                            {
                                                // The loop variable i is a 0-based path number,
                                                // checked against the layout arrays returned above.
                                                newPathlengths.Add(parameters.PathLengths[intAxialIndex]);
                                                newPathAngles.Add(parameters.PathAngles[intAxialIndex]);
                                            }
                                            else if (swirlPaths.Contains(i))
                                            {
                                                // A path found in neither layout gets no entry, so
                                                // the new lists can be shorter than modelPathCount.
                                                newPathlengths.Add(parameters.PathLengths[intSwirlIndex]);
                                                newPathAngles.Add(parameters.PathAngles[intSwirlIndex]);
                                            }
                                        }

                                        // NumPaths is replaced by the model count, overriding any
                                        // value set from the "Line n" header lines.
                                        parameters.NumPaths = (ushort)modelPathCount;
                                        // The observations created later are sized with this
                                        // count.
                                        pathCount = modelPathCount;
                                        // The old lists are cleared before the new lists replace
                                        // them on the parameters object.
                                        parameters.PathLengths.Clear();
                                        parameters.PathAngles.Clear();
                                        parameters.PathLengths = newPathlengths;
                                        parameters.PathAngles = newPathAngles;
                                    }

                                    // Raised on the loader thread with the same object that later
                                    // header lines could no longer change, since parsing is now in
                                    // the data phase.
                                    ParametersArrived(parameters);
                                }
                            }
                            else if (sString.IndexOf("Frequency Output:") >= 0)
                            {
                                // Convert.ToInt32 on a double rounds to the nearest integer, with
                                // halves going to the even value, so 2.5 gives 2.
                                parameters.FreqOutSelect = Convert.ToInt32(GetNumber(sString));
                            }
                            // Kept so the next line can look back at its label: the path type
                            // before Path Length, or the InstrumentType before the '>' line.
                            sLastString = sString;
                        }
                        else
                        {
                            // Runs of spaces are collapsed so that splitting on a single space
                            // gives exactly one field per column.
                            while (sString.IndexOf("  ") >= 0)
                            {
                                // Only spaces are collapsed; tabs are kept so the
                                // column-definition test below still works.
                                sString = sString.Replace("  ", " ").Trim();
                            }
                            if ((sString.IndexOf("Time:") >= 0) || (sString.IndexOf("Log opened:") >= 0))
                            {
                                sString = sString.Replace("Time:", string.Empty);
                                sString = sString.Replace("Log opened:", string.Empty);
                                sString = sString.Trim();
                                // The expected date layout depends on the unit setting. The
                                // Metric layout puts the weekday first and the imperial one puts
                                // the month first. A line in the other layout fails to parse and
                                // leaves the time unset.
                                var fmt = parameters.Unit == EMeasurementUnits.Metric ? "dddd MMMM dd HH:mm:ss yyyy" : "MMMM dddd dd HH:mm:ss yyyy";
                                // On failure TryParseExact sets loggedTime to DateTime.MinValue
                                // even if an earlier time line parsed, while hasLoggedTime keeps
                                // its earlier value. The time line is not skipped and still passes
                                // through the tab and row checks below.
                                if (DateTime.TryParseExact(sString, fmt, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out loggedTime))
                                {
                                    hasLoggedTime = true;
                                    // Re-arms the base interval, so the first row after each time
                                    // line becomes the new zero point.
                                    needsBaseInterval = true;
                                }
                            }
                            // A tab marks a column definition "n<TAB>label". n is the 1-based
                            // column number used below.
                            if (sString.IndexOf('\t') >= 0)
                            {
                                // Splits on every tab, but only the first two parts are used.
                                var fields = sString.Split(Convert.ToChar("\t"));
                                // For example "3\tGas Velocity; [m/s]" adds the pair 3 and that
                                // label. A first field that is not a number, or a line with
                                // nothing after the tab, throws and ends the load.
                                columns.Add(new KeyValuePair<int, string>(Convert.ToInt32(fields[0]), fields[1]));
                            }
                            else
                            {
                                // For example, with three columns defined, "1 340.2 5.1" gives
                                // three fields and is decoded as one row.
                                var fields = sString.Split(Convert.ToChar(" "));
                                // A row is decoded only when its field count equals the number of
                                // columns defined. Lines with any other count, including leftover
                                // header text, are ignored.
                                if (fields.Count() == columns.Count())
                                {
                                    // We process data that is fully read in.
                                    var observation = new UsObservation((ushort)pathCount);
                                    // Columns are visited in the order they were defined. A column
                                    // number larger than the row's field count throws and ends the
                                    // load with UnknownException.
                                    foreach (var column in columns)
                                    {
                                        // Column numbers are 1-based. Key 3 reads fields[2].
                                        var fieldIndex = column.Key - 1;
                                        // These are reset for every column, so a failed parse
                                        // leaves 0 rather than the previous column's value.
                                        var numDouble = 0.0;
                                        var numInt = (uint)0;
                                        var numLong = (long)0;
                                        // Labels not listed here are skipped. Each value that
                                        // fails to parse is stored as 0.
                                        switch (column.Value)
                                        {
                                            case "Sample Rate; [Hz]":
                                                // TryParse runs under the invariant culture; a value
                                                // such as "1,000" fails and stores 0.
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.SampRate = numInt;
                                                break;
                                            case "Valid Samples path 1":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                // Path numbers in the labels are 1-based and map to
                                                // array slots 0 to 4.
                                                observation.ValidSamples[0] = numInt;
                                                break;
                                            case "Valid Samples path 2":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.ValidSamples[1] = numInt;
                                                break;
                                            case "Valid Samples path 3":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.ValidSamples[2] = numInt;
                                                break;
                                            case "Valid Samples path 4":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.ValidSamples[3] = numInt;
                                                break;
                                            case "Valid Samples path 5":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.ValidSamples[4] = numInt;
                                                break;
                                            // The metric and imperial labels share one case, and
                                            // conversion depends on the Diameter-derived flag, not
                                            // on which label the column carries.
                                            case "V.o.S.; [m/s]":
                                            case "V.o.S.; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.SpdOfSnd = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "Gas Velocity; [m/s]":
                                            case "Gas Velocity; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.GasVel = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "Vol. Flow (Line Cond.); [m3/h]":
                                            case "Vol. Flow (Line Cond.); [CFH]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.LVFR = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Flow) : numDouble;
                                                break;
                                            // Swirl angle is stored as read; angles are not
                                            // unit-converted.
                                            case "SwirlAngle; [deg]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.SwirlAngle = numDouble;
                                                break;
                                            case "Pressure; [kPa]":
                                            case "Pressure; [psia]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                // Pressure is converted as a Pressure quantity when
                                                // the flag is set, whichever of the two labels the
                                                // column carries.
                                                observation.PT = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Pressure) : numDouble;
                                                break;
                                            case "Temperature; [K]":
                                            case "Temperature; [F]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                // Temperature is converted as a Temperature quantity
                                                // when the flag is set.
                                                observation.TT = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Temperature) : numDouble;
                                                break;
                                            case "Vol. Flow (Base Cond.); [m3/h]":
                                            case "Vol. Flow (Base Cond.); [CFH]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.BFR = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Flow) : numDouble;
                                                break;

                                            case "AGC Level (Trd.A) path 1":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                // AGC levels and limits are counts, stored as read
                                                // without any unit conversion.
                                                observation.AGCLevelA[0] = numInt;
                                                break;
                                            case "AGC Level (Trd.B) path 1":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLevelB[0] = numInt;
                                                break;
                                            case "AGC Level (Trd.A) path 2":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLevelA[1] = numInt;
                                                break;
                                            case "AGC Level (Trd.B) path 2":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLevelB[1] = numInt;
                                                break;
                                            case "AGC Level (Trd.A) path 3":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLevelA[2] = numInt;
                                                break;
                                            case "AGC Level (Trd.B) path 3":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLevelB[2] = numInt;
                                                break;
                                            case "AGC Level (Trd.A) path 4":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLevelA[3] = numInt;
                                                break;
                                            case "AGC Level (Trd.B) path 4":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLevelB[3] = numInt;
                                                break;
                                            case "AGC Level (Trd.A) path 5":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLevelA[4] = numInt;
                                                break;
                                            case "AGC Level (Trd.B) path 5":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLevelB[4] = numInt;
                                                break;
                                            case "AGC Limit (Trd.A) path 1":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitA[0] = numInt;
                                                break;
                                            case "AGC Limit (Trd.B) path 1":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitB[0] = numInt;
                                                break;
                                            case "AGC Limit (Trd.A) path 2":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitA[1] = numInt;
                                                break;
                                            case "AGC Limit (Trd.B) path 2":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitB[1] = numInt;
                                                break;
                                            case "AGC Limit (Trd.A) path 3":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitA[2] = numInt;
                                                break;
                                            case "AGC Limit (Trd.B) path 3":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitB[2] = numInt;
                                                break;
                                            case "AGC Limit (Trd.A) path 4":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitA[3] = numInt;
                                                break;
                                            case "AGC Limit (Trd.B) path 4":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitB[3] = numInt;
                                                break;
                                            case "AGC Limit (Trd.A) path 5":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitA[4] = numInt;
                                                break;
                                            case "AGC Limit (Trd.B) path 5":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.AGCLimitB[4] = numInt;
                                                break;
                                            case "V.o.S. path 1; [m/s]":
                                            case "V.o.S. path 1; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                // Per-path sound velocities use the same conversion
                                                // as the averaged value above.
                                                observation.SpeedOfSound[0] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "V.o.S. path 2; [m/s]":
                                            case "V.o.S. path 2; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.SpeedOfSound[1] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "V.o.S. path 3; [m/s]":
                                            case "V.o.S. path 3; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.SpeedOfSound[2] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "V.o.S. path 4; [m/s]":
                                            case "V.o.S. path 4; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.SpeedOfSound[3] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "V.o.S. path 5; [m/s]":
                                            case "V.o.S. path 5; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.SpeedOfSound[4] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "V path 1; [m/s]":
                                            case "V path 1; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                // Per-path gas velocities are converted as Velocity
                                                // quantities when the flag is set.
                                                observation.GasVelocity[0] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "V path 2; [m/s]":
                                            case "V path 2; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.GasVelocity[1] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "V path 3; [m/s]":
                                            case "V path 3; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.GasVelocity[2] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "V path 4; [m/s]":
                                            case "V path 4; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.GasVelocity[3] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "V path 5; [m/s]":
                                            case "V path 5; [ft/s]":
                                                double.TryParse(fields[fieldIndex], out numDouble);
                                                observation.GasVelocity[4] = isNeedUnitConvert ? UnitConverter.Switch(numDouble, parameters.Unit, EMeasurementTypes.Velocity) : numDouble;
                                                break;
                                            case "Interval #":
                                                // A value that fails to parse becomes 0, and that 0
                                                // can become the base when it is the first interval
                                                // after a time line.
                                                long.TryParse(fields[fieldIndex], out numLong);
                                                observation.Interval = numLong;
                                                // The first Interval after a time line becomes the
                                                // base for the dates that follow.
                                                if (needsBaseInterval)
                                                {
                                                    baseInterval = observation.Interval;
                                                    needsBaseInterval = false;
                                                }
                                                break;
                                            case "Diagnostic Bits path 1":
                                                // Diagnostic words are stored as unsigned integers
                                                // with no decoding.
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.DiagBits[0] = numInt;
                                                break;
                                            case "Diagnostic Bits path 2":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.DiagBits[1] = numInt;
                                                break;
                                            case "Diagnostic Bits path 3":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.DiagBits[2] = numInt;
                                                break;
                                            case "Diagnostic Bits path 4":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.DiagBits[3] = numInt;
                                                break;
                                            case "Diagnostic Bits path 5":
                                                uint.TryParse(fields[fieldIndex], out numInt);
                                                observation.DiagBits[4] = numInt;
                                                break;
                                        }
                                    }
                                    // An observation built while nobody is subscribed is
                                    // discarded, and its Date is not computed.
                                    if (ObservationArrived != null)
                                    {
                                        if (hasLoggedTime)
                                        {
                                            // The date is the logged time plus the interval
                                            // difference, counted in seconds. For example, logged
                                            // 10:00:00 with base 120 and Interval 135 gives
                                            // 10:00:15.
                                            observation.Date = loggedTime.AddSeconds(observation.Interval - baseInterval);
                                        }
                                        // The observation is handed over and not kept, so each
                                        // event receives a fresh object.
                                        ObservationArrived(observation);
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached after a normal end of file, including a file with no data rows.
                PublishResult(EProcessResult.Success);
            }
            catch (IOException ex)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException, so
                // a file that disappears after ConnectionStart's check ends here too.
                Logger.WriteException(ex);
                PublishResult(EProcessResult.IOExeption);
            }
            catch (ThreadAbortException ex)
            {
                // Reached both from ConnectionStop or a new ConnectionStart and from the
                // self-aborts after InvalidData and RequiredFilesNotFound.
                Logger.WriteException(ex);
                PublishResult(EProcessResult.ThreadAborted);
            }
            catch (Exception ex)
            {
                // Format, overflow and index errors from the parsing above all land here, so a
                // single bad line ends the load with UnknownException.
                Logger.WriteException(ex);
                PublishResult(EProcessResult.UnknownException);
            }
            finally
            {
                if (oRd != null)
                {
                    // Only the text-report reader is held in oRd; the readers of the CSV route are
                    // closed in their own methods.
                    oRd.Close();
                    oRd.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the key/value parameter file that goes with a CSV export, stops at "Begin Data
        /// CSV", and raises ParametersArrived once. The branches use Contains, so the first
        /// matching name wins; for example, DetThreshold is tested before Threshold. "Control" uses
        /// StartsWith so that names ending in Control do not land in that branch.
        /// </summary>
        private void LoadDatFile(string filename)
        {
            StreamReader oRd = null;
            try
            {
                // A missing file throws here and the exception reaches LoadFile through the
                // rethrow below.
                oRd = new StreamReader(filename);
                string strTemp;
                // A fresh parameters object without the unit from the settings; its Unit comes
                // only from a "Unit" line in the file, and no values in this route are
                // unit-converted.
                UsParameters parameters = new UsParameters();
                // Group 5 is the text after the first colon. Commas are removed before conversion
                // so that thousands separators parse.
                Regex regx = new Regex(@"^(.*)([0-9]*):()( *)(.*)$");
                // Group 3 is the index number after the name, for example 2 in "TimingConstant 2:
                // ...". It selects the array slot.
                Regex indexRegx = new Regex(@"^(\w+)(\s+)(\d+)(:)(.*)$");

                // Because group 1 of the value regex is greedy, each line splits at its last
                // colon, so "IdString: A:B" yields "B". Group 5 starts after the spaces following
                // that colon.
                while ((strTemp = oRd.ReadLine()) != null)
                {
                    // This test comes first, so any line whose text contains "Unit" lands here.
                    // Enum.Parse throws on a name that is not a member, ending the load.
                    if (strTemp.Contains("Unit"))
                    {
                        // The unit is written by name; Enum.Parse also takes the enum's integer values.
                        parameters.Unit = (EMeasurementUnits)Enum.Parse(typeof(EMeasurementUnits), regx.Match(strTemp).Groups[5].Value.Trim());
                    }
                    else if (strTemp.Contains("NumberPaths"))
                    {
                        // An empty value after the colon throws FormatException, since
                        // Convert.ToUInt16 does not accept an empty string.
                        parameters.NumPaths = Convert.ToUInt16(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("MeterType"))
                    {
                        parameters.MeterType = Convert.ToUInt16(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.StartsWith("Control"))
                    {
                        // Unlike the hex words of the text route, these configuration values are
                        // read as decimal numbers.
                        parameters.Control = Convert.ToUInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("DetThreshold"))
                    {
                        parameters.DetThreshold = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("DetCriterion"))
                    {
                        parameters.DetCriterion = Convert.ToUInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("Optocoupler"))
                    {
                        parameters.OptocouplerControl = Convert.ToUInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("MiscellaneousControl"))
                    {
                        parameters.MiscellaneousControl = Convert.ToUInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("SerialNumber"))
                    {
                        // Commas are removed first, so a serial written as "1,234,567" reads as
                        // 1234567.
                        parameters.SerialNumber = Convert.ToUInt64(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("SoftwareVersion"))
                    {
                        // Commas are stripped from the version text, so a version written with
                        // commas loses them.
                        parameters.SoftwareVersion = regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty);
                    }
                    else if (strTemp.Contains("IdString"))
                    {
                        // The identification text keeps its commas and any trailing spaces.
                        parameters.IdString = regx.Match(strTemp).Groups[5].Value;
                    }
                    else if (strTemp.Contains("Diameter"))
                    {
                        // Stored as read, whatever unit the file uses.
                        parameters.Diameter = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("PathAngle"))
                    {
                        // Each PathAngle line appends, so the list order follows the file and its
                        // length equals the number of such lines.
                        parameters.PathAngles.Add(Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty)));
                    }
                    else if (strTemp.Contains("PathLength"))
                    {
                        // Path lengths also append in file order, independent of the angle list.
                        parameters.PathLengths.Add(Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty)));
                    }
                    else if (strTemp.Contains("VosLowLimit"))
                    {
                        parameters.VosLowLimit = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("VosHighLimit"))
                    {
                        parameters.VosHighLimit = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("GasVelocityLowLimit"))
                    {
                        parameters.GasVelocityLowLimit = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("GasVelocityHighLimit"))
                    {
                        parameters.GasVelocityHighLimit = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("SampleRateSet"))
                    {
                        parameters.SampleRateSet = Convert.ToUInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("TimingConstant"))
                    {
                        // For example "TimingConstant 2: 300" gives index 2. If the line does not
                        // fit the name-space-number-colon form, group 3 is empty and
                        // Convert.ToInt32 throws.
                        int index = Convert.ToInt32(indexRegx.Match(strTemp).Groups[3].Value.Replace(",", string.Empty));
                        // The file index is used directly as the slot, so here index 0 means the
                        // first constant.
                        parameters.TimingConstants[index] = Convert.ToUInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("PulseLength"))
                    {
                        parameters.PulseLength = Convert.ToUInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("Density"))
                    {
                        // "Density" is tested before "Viscosity", and neither label contains the
                        // other.
                        parameters.Density = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("Viscosity"))
                    {
                        // Any remaining line containing "Viscosity" lands here.
                        parameters.Viscosity = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("AxialProfiles"))
                    {
                        int index = Convert.ToInt32(indexRegx.Match(strTemp).Groups[3].Value.Replace(",", string.Empty));
                        // An index beyond the profile array throws IndexOutOfRangeException and
                        // ends the load.
                        parameters.AxialProfiles[index] = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("SwirlProfiles"))
                    {
                        int index = Convert.ToInt32(indexRegx.Match(strTemp).Groups[3].Value.Replace(",", string.Empty));
                        parameters.SwirlProfiles[index] = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("Coefficients"))
                    {
                        int index = Convert.ToInt32(indexRegx.Match(strTemp).Groups[3].Value.Replace(",", string.Empty));
                        // Coefficients are stored as a flat index, row-major. With 4 columns,
                        // index 9 goes to [2,1].
                        int columnCount = parameters.Coefficients.GetLength(1);
                        // A row past the matrix's first dimension throws, so the flat index must
                        // stay below rows times columns.
                        int row = index / columnCount;
                        int column = index % columnCount;
                        parameters.Coefficients[row, column] = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("Adjust"))
                    {
                        // Tested before LowCutMode and Threshold, so a name containing "Adjust"
                        // lands here whatever else it contains.
                        parameters.Adjust = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("LowCutMode"))
                    {
                        // LowCutMode is tested before "Threshold", so the generic Threshold branch
                        // sees only what is left.
                        parameters.LowCutMode = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("Threshold"))
                    {
                        // Because DetThreshold was caught earlier, only other names containing
                        // "Threshold" reach this branch.
                        parameters.Threshold = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("CurrOutSelect"))
                    {
                        // The current-output names are each tested by their full name, and none of
                        // them contains another.
                        parameters.CurrOutSelect = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("CurrOutLowCutEnable"))
                    {
                        parameters.CurrOutLowCutEnable = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("CurrOutLowCurrent"))
                    {
                        parameters.CurrOutLowCurrent = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("CurrOutHighCurrent"))
                    {
                        parameters.CurrOutHighCurrent = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("CurrOutErrorCurrent"))
                    {
                        parameters.CurrOutErrorCurrent = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));   
                    }
                    else if (strTemp.Contains("CurrOutLowValue"))
                    {
                        parameters.CurrOutLowValue = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));   
                    }
                    else if (strTemp.Contains("CurrOutHighValue"))
                    {
                        parameters.CurrOutHighValue = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));   
                    }
                    else if (strTemp.Contains("CurrLowCutValue"))
                    {
                        parameters.CurrLowCutValue = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));  
                    }
                    else if (strTemp.Contains("FreqOutSelect"))
                    {
                        // FreqOutSelect and the other frequency-output names are matched by full
                        // name in this part of the chain.
                        parameters.FreqOutSelect = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("FreqOutLowCutEnable"))
                    {
                        parameters.FreqOutLowCutEnable = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));   
                    }
                    else if (strTemp.Contains("FreqOutLowFreq"))
                    {
                        parameters.FreqOutLowFreq = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));   
                    }
                    else if (strTemp.Contains("FreqOutHighFreq"))
                    {
                        parameters.FreqOutHighFreq = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));  
                    }
                    else if (strTemp.Contains("FreqOutErrFreq"))
                    {
                        parameters.FreqOutErrFreq = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));  
                    }
                    else if (strTemp.Contains("FreqOutLowValue"))
                    {
                        parameters.FreqOutLowValue = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));  
                    }
                    else if (strTemp.Contains("FreqOutHighValue"))
                    {
                        parameters.FreqOutHighValue = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));  
                    }
                    else if (strTemp.Contains("FreqOutLowCutValue"))
                    {
                        parameters.FreqOutLowCutValue = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty)); 
                    }
                    else if (strTemp.Contains("ConfigCheckSum"))
                    {
                        parameters.ConfigCheckSum = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));   
                    }
                    else if (strTemp.Contains("PulseHigh"))
                    {
                        parameters.PulseHigh = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty)); 
                    }
                    else if (strTemp.Contains("PulseLow"))
                    {
                        parameters.PulseLow = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty)); 
                    }
                    else if (strTemp.Contains("NumPulse"))
                    {
                        parameters.NumPulse = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("TRepStart"))
                    {
                        parameters.TRepStart = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("TRepStop"))
                    {
                        parameters.TRepStop = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("NumBurst"))
                    {
                        parameters.NumBurst = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("NumMultipleBurst"))
                    {
                        parameters.NumMultipleBurst = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("SubstitutionMode"))
                    {
                        // SubstitutionMode and SubstitutionParameters do not contain one another,
                        // so their order does not matter.
                        parameters.SubstitutionMode = Convert.ToInt32(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));  
                    }
                    else if (strTemp.Contains("SubstitutionParameters"))
                    {
                        int index = Convert.ToInt32(indexRegx.Match(strTemp).Groups[3].Value.Replace(",", string.Empty));
                        // The file index selects the slot directly, as with the timing constants.
                        parameters.SubstitutionParameters[index] = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("MeterFactor"))
                    {
                        parameters.MeterFactor = Convert.ToDouble(regx.Match(strTemp).Groups[5].Value.Replace(",", string.Empty));
                    }
                    else if (strTemp.Contains("Begin Data CSV"))// to reach observation data part
                    {
                        // The parameter section ends here. The data rows are read separately from
                        // the CSV file.
                        break;
                    }
                }

                // Raised once after the loop, whether the loop ended at the "Begin Data CSV"
                // marker or at the end of the file.
                if (ParametersArrived != null)
                {
                    ParametersArrived(parameters);
                }
            }
            catch (Exception ex)
            {
                // The logger records the exception here; LoadFile's handler logs it again before
                // publishing the Result.
                Logger.WriteException(ex);
                // Rethrown so that LoadFile publishes a Result that matches the exception type.
                throw;
            }
            finally
            {
                if (oRd != null)
                {
                    // Disposed even when the rethrow above is leaving the method.
                    oRd.Dispose();
                }
            }
        }

        /// <summary>
        /// The first line is the header, and each later line becomes one observation matched column
        /// by column. Values are used as they are, with no unit conversion.
        /// </summary>
        private void LoadCSVFile(string filename)
        {
            StreamReader oRd = null;
            try
            {
                // A missing CSV file throws here; ParametersArrived has already fired by then.
                oRd = new StreamReader(filename);
                // Replaced by the first line before any data row is read.
                string[] headers = new string[1];
                string strTemp;
                // Only the very first line is treated as the header; later lines are all data
                // rows.
                var isHeaderLine = true;
                // Declared outside the loop so its value after the last column is what decides
                // whether the row is raised.
                var isMoreProcess = true;
                while ((strTemp = oRd.ReadLine()) != null)
                {
                    if (isHeaderLine)
                    {
                        // Fields are split on every comma, with no handling of quotes.
                        headers = strTemp.Split(new char[] { ',' });
                        isHeaderLine = false;
                    }
                    else
                    {
                        // Each data row is split the same way as the header, and field i is
                        // matched to header i.
                        var value = strTemp.Split(new char[] { ',' });
                        // We process data that is fully read in.
                        var observation = new UsObservation(5);
                        // A row with more fields than the header throws IndexOutOfRangeException
                        // on headers[i], ending the load.
                        for (var i = 0; i < value.Length; i++)
                        {
                            var numInt = (uint)0;
                            var numDouble = 0.0;
                            // Reset on every column, so a mark from an earlier column is undone
                            // unless a later column sets it again.
                            isMoreProcess = true;
                            // The "AVG" summary row ends processing of that row and is not raised.
                            if (value[0].ToUpper() == "AVG")
                            {
                                isMoreProcess = false;
                                break;
                            }

                            // An empty line splits into one empty field, so the loop runs once and
                            // this marks the row as not raised.
                            if (strTemp == string.Empty || strTemp == null)
                            {
                                // The row keeps being processed; only the raise at the end is
                                // skipped.
                                isMoreProcess = false;
                            }

                            // Columns are matched by exact header text. Sample and efficiency
                            // columns are read but not stored.
                            if (headers[i] == "Sample")
                            {
                            }
                            else if (headers[i] == "Number of Paths")
                            {
                                // A new observation replaces the current one, so anything set by
                                // columns before this one is lost; this column has to come before
                                // the data columns.
                                observation = new UsObservation(Convert.ToUInt16(value[i]));
                                // Convert.ToUInt16 throws on an empty or non-numeric value, ending
                                // the whole load.
                                observation.NumPaths = Convert.ToUInt16(value[i]);
                            }
                            else if (headers[i] == "Sample Rate")
                            {
                                // A value that does not parse is stored as 0, as in every TryParse
                                // branch below.
                                uint.TryParse(value[i], out numInt);
                                observation.SampRate = numInt;
                            }
                            else if (headers[i] == "Number of valid samples path 1")
                            {
                                uint.TryParse(value[i], out numInt);
                                // Per-path columns fill array slots 0 to 4 from the 1-based path
                                // number in the header.
                                observation.ValidSamples[0] = numInt;
                            }
                            else if (headers[i] == "Number of valid samples path 2")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.ValidSamples[1] = numInt;
                            }
                            else if (headers[i] == "Number of valid samples path 3")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.ValidSamples[2] = numInt;
                            }
                            else if (headers[i] == "Number of valid samples path 4")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.ValidSamples[3] = numInt;
                            }
                            else if (headers[i] == "Number of valid samples path 5")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.ValidSamples[4] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer A path 1")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelA[0] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer A path 2")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelA[1] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer A path 3")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelA[2] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer A path 4")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelA[3] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer A path 5")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelA[4] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer B path 1")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelB[0] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer B path 2")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelB[1] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer B path 3")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelB[2] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer B path 4")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelB[3] = numInt;
                            }
                            else if (headers[i] == "AGC level transducer B path 5")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLevelB[4] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer A path 1")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitA[0] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer A path 2")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitA[1] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer A path 3")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitA[2] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer A path 4")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitA[3] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer A path 5")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitA[4] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer B path 1")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitB[0] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer B path 2")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitB[1] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer B path 3")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitB[2] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer B path 4")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitB[3] = numInt;
                            }
                            else if (headers[i] == "AGC limit transducer B path 5")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.AGCLimitB[4] = numInt;
                            }
                            else if (headers[i] == "Gas velocity after profile correction")
                            {
                                double.TryParse(value[i], out numDouble);
                                // Averaged gas velocity is stored as read; this route never
                                // converts units.
                                observation.GasVel = numDouble;
                            }
                            else if (headers[i] == "Velocity of sound in path 1")
                            {
                                double.TryParse(value[i], out numDouble);
                                // Per-path sound velocities are stored as read.
                                observation.SpeedOfSound[0] = numDouble;
                            }
                            else if (headers[i] == "Velocity of sound in path 2")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.SpeedOfSound[1] = numDouble;
                            }
                            else if (headers[i] == "Velocity of sound in path 3")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.SpeedOfSound[2] = numDouble;
                            }
                            else if (headers[i] == "Velocity of sound in path 4")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.SpeedOfSound[3] = numDouble;
                            }
                            else if (headers[i] == "Velocity of sound in path 5")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.SpeedOfSound[4] = numDouble;
                            }
                            else if (headers[i] == "Gas velocity in path 1")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.GasVelocity[0] = numDouble;
                            }
                            else if (headers[i] == "Gas velocity in path 2")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.GasVelocity[1] = numDouble;
                            }
                            else if (headers[i] == "Gas velocity in path 3")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.GasVelocity[2] = numDouble;
                            }
                            else if (headers[i] == "Gas velocity in path 4")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.GasVelocity[3] = numDouble;
                            }
                            else if (headers[i] == "Gas velocity in path 5")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.GasVelocity[4] = numDouble;
                            }
                            else if (headers[i] == "Diagnostic information for path 1")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.DiagBits[0] = numInt;
                            }
                            else if (headers[i] == "Diagnostic information for path 2")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.DiagBits[1] = numInt;
                            }
                            else if (headers[i] == "Diagnostic information for path 3")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.DiagBits[2] = numInt;
                            }
                            else if (headers[i] == "Diagnostic information for path 4")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.DiagBits[3] = numInt;
                            }
                            else if (headers[i] == "Diagnostic information for path 5")
                            {
                                uint.TryParse(value[i], out numInt);
                                observation.DiagBits[4] = numInt;
                            }
                            else if (headers[i] == "Calculated efficiency for path 1" ||
                                     headers[i] == "Calculated efficiency for path 2" ||
                                     headers[i] == "Calculated efficiency for path 3" ||
                                     headers[i] == "Calculated efficiency for path 4" ||
                                     headers[i] == "Calculated efficiency for path 5")
                            {
                            }
                            else if (headers[i] == "Line Flow Rate")
                            {
                                double.TryParse(value[i], out numDouble);
                                // Line flow rate goes into the same field as the text route's
                                // line-condition flow column.
                                observation.LVFR = numDouble;
                            }
                            else if (headers[i] == "Temperature")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.TT = numDouble;
                            }
                            else if (headers[i] == "Pressure")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.PT = numDouble;
                            }
                            else if (headers[i] == "Swirl Angle")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.SwirlAngle = numDouble;
                            }
                            else if (headers[i] == "Speed of sound")
                            {
                                double.TryParse(value[i], out numDouble);
                                observation.SpdOfSnd = numDouble;
                            }
                            else if (headers[i] == "Observation Time")
                            {
                                // Convert.ToDateTime uses the thread's invariant culture, so the
                                // date must be in a layout that culture accepts. Otherwise the
                                // exception ends the whole load.
                                observation.Date = Convert.ToDateTime(value[i]);
                            }
                        }
                        // isMoreProcess reflects the last column checked, so a row that ends in an
                        // empty value or that started with AVG is not raised.
                        if ((ObservationArrived != null) && isMoreProcess)
                        {
                            // The observation is raised only after the whole row has been read.
                            ObservationArrived(observation);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                // Rethrown so LoadFile can map the exception type to a Result.
                throw;
            }
            finally
            {
                if (oRd != null)
                {
                    // Disposed on every exit, including the rethrow.
                    oRd.Dispose();
                }
            }
        }
        #endregion

        #endregion

        #region private helper methods

        /// <summary>
        /// Returns the first number in the text, including a sign and an exponent, or 0 when there
        /// is none or it cannot be converted. For example, "Diameter: 0.3 m" gives 0.3.
        /// </summary>
        private static double GetNumber(string text)
        {
            // Returned unchanged when there is no match or conversion throws, so 0 stands for both
            // a missing and an unreadable number.
            var num = 0.0;
            try
            {
                // The \b before the digits means a digit run joined to a letter, such as the 2 in
                // "x2", is not taken; a digit after a space is, which is why labels such as
                // "Parameter 1:" are removed before calling this.
                Regex regx = new Regex(@"[-+]?(?:\b[0-9]+(?:\.[0-9]*)?|\.[0-9]+\b)(?:[eE][-+]?[0-9]+\b)?");
                var match = regx.Match(text);
                num = match.Success ? Convert.ToDouble(match.Value) : 0;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller gets 0 and carries on.
                Logger.WriteException(ex);
            }
            // The caller casts this double to its target type, which truncates fractions.
            return num;
        }


        /// <summary>
        /// Returns the text after the first number and one space. For example, "Lower Limit: 10
        /// m3/h" gives "m3/h". It returns an empty string when there is no number.
        /// </summary>
        private static string GetUnit(string text)
        {
            // Returned unchanged when the pattern does not match, giving the empty string.
            var strUnit = string.Empty;
            try
            {
                // The number must be followed by exactly one space; group 2 then takes the rest of
                // the line, trailing spaces included.
                Regex regx = new Regex(@"[-+]?(?:\b[0-9]+(?:\.[0-9]*)?|\.[0-9]+\b)(?:[eE][-+]?[0-9]+\b)?( )(.*)");
                var match = regx.Match(text);
                // On a failed match, Groups[2].Value is the empty string, so no null is returned.
                strUnit = match.Groups[2].Value;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
            // The unit text is returned as written in the file, without checking it.
            return strUnit;
        }


        /// <summary>
        /// Raise Result event
        /// </summary>
        /// <param name="eioResult"> Result enum.</param>
        private void PublishResult(EProcessResult eioResult)
        {
            // The Result event may have no subscribers, in which case the outcome is dropped.
            if (Result != null)
            {
                // Handlers run on the thread that calls PublishResult: the caller's thread for
                // ConnectionStart's checks, the loader thread for LoadFile.
                Result(eioResult);
            }
        }
        #endregion
    }
}
