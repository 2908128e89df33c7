/*
 * Builds a meter health check from a list of observations and writes it out as report files. The
 * constructor stores the caller's settings, meter parameters and observation collection, and reads
 * the report period from the list. It then computes four AGA gas values into the shared process
 * conditions object and builds each diagnostic test over the same observations. SaveReport
 * switches the thread to the invariant culture and writes two files: a Name: value list of meter
 * parameters under a changed extension, and a CSV with a header, one row per observation, a blank
 * row and a row of averages. Constructor errors are logged and rethrown, save errors become false,
 * and a failure while building rows leaves the remaining rows null.
 */
namespace Melmeno.ViewModels.DeviceData
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Data;
    using Midafen.Languages;
    using Melmeno.Common.Constants;
    using Melmeno.Common.DebugLog;
    using Melmeno.Common.GasData;
    using Melmeno.Common.Maths;
    using Melmeno.Common.ProcessData;
    using Melmeno.Common.SettingsData;
    using Melmeno.Common.USMData;
    using Melmeno.ViewModels.Enums;

    /// <summary>
    /// Summary description for HealthCheck
    /// </summary>
    public class MeterHealthCheck
    {
        /// <summary>
        /// Gets or sets the health check observations.
        /// </summary>
        /// <value>The health check observations.</value>
        public ObservableCollection<MeterObservation> HealthCheckObservations { get; private set; }

        /// <summary>
        /// Gets or sets the health check observations view.
        /// </summary>
        /// <value>The health check observations view.</value>
        public CollectionViewSource HealthCheckObservationsView { get; private set; }

        /// <summary>
        /// Gets or sets the meter information.
        /// </summary>
        /// <value>The meter information.</value>
        public MeterParameters MeterInformation { get; private set; }

        /// <summary>
        /// Gets or sets the type of the selected function.
        /// </summary>
        /// <value>The type of the selected function.</value>
        public EFunctionTypes SelectedFunction { get; private set; }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <value>The file name.</value>
        public string LogFileName { get; private set; }

        /// <summary>
        /// Gets or sets the applied setting.
        /// </summary>
        /// <value>The applied setting.</value>
        public Settings AppliedSetting { get; private set; }

        /// <summary>
        /// Gets or sets the applied gas composition.
        /// </summary>
        /// <value>The applied gas composition.</value>
        public GasComposition AppliedGasComposition { get; private set; }

        /// <summary>
        /// Gets or sets the symbols.
        /// </summary>
        /// <value>The symbols.</value>
        public Melmeno.Common.Symbols Symbols { get; private set; }

        /// <summary>
        /// Gets or sets the meter status.
        /// </summary>
        /// <value>The meter status.</value>
        public MeterControl MeterStatus { get; private set; }

        /// <summary>
        /// Gets or sets the applied process conditions.
        /// </summary>
        /// <value>The applied process conditions.</value>
        public ProcessConditions AppliedProcessConditions { get; private set; }

        /// <summary>
        /// Gets or sets the lang man.
        /// </summary>
        /// <value>The lang man.</value>
        public LanguageManager LangMan { get; private set; }

        /// <summary>
        /// Gets or sets the path performance test.
        /// </summary>
        /// <value>The path performance test.</value>
        public UsPerformanceTest PathPerformanceTest { get; set; }

        /// <summary>
        /// Gets or sets the VOS footprint test.
        /// </summary>
        /// <value>The VOS footprint test.</value>
        public UsVOSFootprintTest VOSFootprintTest { get; set; }

        /// <summary>
        /// Gets or sets the path VOG ratio test.
        /// </summary>
        /// <value>The path VOG ratio test.</value>
        public UsPathVOGRatioTest PathVOGRatioTest { get; set; }

        /// <summary>
        /// Gets or sets the AGC test.
        /// </summary>
        /// <value>The AGC test.</value>
        public UsAGCTest PathAGCTest { get; set; }

        /// <summary>
        /// Gets or sets the turbulence test.
        /// </summary>
        /// <value>The turbulence test.</value>
        public UsTurbulenceTest TurbulenceTest { get; set; }

        /// <summary>
        /// Gets or sets the asymmetry test.
        /// </summary>
        /// <value>The asymmetry test.</value>
        public UsAsymmetryTest AsymmetryTest { get; set; }

        /// <summary>
        /// Gets or sets the swirl angle test.
        /// </summary>
        /// <value>The swirl angle test.</value>
        public UsSwirlAngleTest SwirlAngleTest { get; set; }

        /// <summary>
        /// Gets or sets the profile factor test.
        /// </summary>
        /// <value>The profile factor test.</value>
        public UsProfileFactorTest ProfileFactorTest { get; set; }

        /// <summary>
        /// Gets or sets the VOS test.
        /// </summary>
        /// <value>The VOS test.</value>
        public UsVOSTest VOSTest { get; set; }

        /// <summary>
        /// Gets or sets the VOG test.
        /// </summary>
        /// <value>The VOG test.</value>
        public UsVOGTest VOGTest { get; set; }

        /// <summary>
        /// Gets or sets the report start date.
        /// </summary>
        /// <value>The report start date.</value>
        public DateTime ReportStartDate { get; set; }

        /// <summary>
        /// Gets or sets the report end date.
        /// </summary>
        /// <value>The report end date.</value>
        public DateTime ReportEndDate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeterHealthCheck"/> class.
        /// </summary>
        /// <param name="appliedSetting">The applied setting.</param>
        /// <param name="symbols">The symbols.</param>
        /// <param name="meterControl">The meter control.</param>
        /// <param name="meterInformation">The meter information.</param>
        /// <param name="appliedGasComposition">The applied gas composition.</param>
        /// <param name="appliedProcessConditions">The applied process conditions.</param>
        /// <param name="healthCheckObservations">The health check observations.</param>
        /// <param name="healthCheckObservationsView">The health check observations view.</param>
        /// <param name="langMan">The lang man.</param>
        /// <param name="selectedFunction">The selected function.</param>
        /// <param name="fileName">Name of the file.</param>
        public MeterHealthCheck(
                Settings appliedSetting,
                Melmeno.Common.Symbols symbols,
                MeterControl meterControl,
                MeterParameters meterInformation,
                GasComposition appliedGasComposition,
                ProcessConditions appliedProcessConditions,
                ObservableCollection<MeterObservation> healthCheckObservations,
                CollectionViewSource healthCheckObservationsView,
                LanguageManager langMan,
                EFunctionTypes selectedFunction,
                string fileName)
        {
            // Nothing checks the arguments for null. A null observation collection, gas
            // composition, settings or process conditions object fails at its first use below, and
            // the catch logs the exception and rethrows it.
            try
            {
                this.AppliedSetting = appliedSetting;
                this.Symbols = symbols;
                this.MeterStatus = meterControl;
                this.MeterInformation = meterInformation;
                this.AppliedGasComposition = appliedGasComposition;
                this.AppliedProcessConditions = appliedProcessConditions;
                this.HealthCheckObservations = healthCheckObservations;
                this.HealthCheckObservationsView = healthCheckObservationsView;
                this.LangMan = langMan;
                this.SelectedFunction = selectedFunction;
                this.LogFileName = fileName;
                // The report period is taken from list order, the first and last entries, not from
                // the earliest and latest times. The collection must hold at least one
                // observation. If it is empty, indexing throws, and the catch below logs and
                // rethrows it.
                this.ReportStartDate = this.HealthCheckObservations[0].ObservationTime;
                this.ReportEndDate = this.HealthCheckObservations[this.HealthCheckObservations.Count - 1].ObservationTime;

                // All four AGA values take the same five inputs: process pressure and temperature,
                // the gas composition's Aga8Compositions, atmospheric pressure from the settings,
                // and the settings' unit. Each value is assigned through the
                // AppliedProcessConditions getter, so ProcessConditions must be a reference type.
                // The results therefore land in the object the caller passed in, and the caller
                // sees them too.
                this.AppliedProcessConditions.AGA10VOS =
                    AGACalculations.AGA10VOS(
                        this.AppliedProcessConditions.ProcessPressure,
                        this.AppliedProcessConditions.ProcessTemperature,
                        this.AppliedGasComposition.Aga8Compositions,
                        this.AppliedSetting.AtmosPressure,
                        this.AppliedSetting.Unit);

                this.AppliedProcessConditions.AGA8LineCompressibility =
                    AGACalculations.AGA8LineCompressibility(
                        this.AppliedProcessConditions.ProcessPressure,
                        this.AppliedProcessConditions.ProcessTemperature,
                        this.AppliedGasComposition.Aga8Compositions,
                        this.AppliedSetting.AtmosPressure,
                        this.AppliedSetting.Unit);

                // Density follows the same pattern as the velocity of sound and compressibility
                // above. The three results are independent of each other, so their order among
                // themselves does not matter.
                this.AppliedProcessConditions.AGA8LineDensity =
                     AGACalculations.AGA8LineDensity(
                         this.AppliedProcessConditions.ProcessPressure,
                         this.AppliedProcessConditions.ProcessTemperature,
                         this.AppliedGasComposition.Aga8Compositions,
                         this.AppliedSetting.AtmosPressure,
                         this.AppliedSetting.Unit);

                // The result goes into CalculatedViscosity. This is separate from
                // MeterInformation.Viscosity, the meter's own value, which MakePreferenceFile
                // writes to the preference file.
                this.AppliedProcessConditions.CalculatedViscosity =
                        AGACalculations.Viscosity(
                            this.AppliedProcessConditions.ProcessPressure,
                            this.AppliedProcessConditions.ProcessTemperature,
                            this.AppliedGasComposition.Aga8Compositions,
                            this.AppliedSetting.AtmosPressure,
                            this.AppliedSetting.Unit);

                // The tests are built in sequence inside one try block. If one constructor throws,
                // the whole health check fails with its exception.
                this.PathPerformanceTest = new UsPerformanceTest(
                    this.AppliedSetting,
                    this.MeterInformation,
                    this.HealthCheckObservations,
                    this.LangMan);

                // Every test below is given the same observation collection as
                // PathPerformanceTest. They differ only in which of settings, meter parameters and
                // process conditions they also receive.
                this.VOSFootprintTest = new UsVOSFootprintTest(
                    this.AppliedSetting,
                    this.MeterInformation,
                    this.HealthCheckObservations,
                    this.LangMan);

                // The AGC test takes no settings. It is built from the meter parameters, the
                // observations and the language manager only.
                this.PathAGCTest = new UsAGCTest(
                    this.MeterInformation,
                    this.HealthCheckObservations,
                    this.LangMan);

                // UsVOSTest is the only test handed AppliedProcessConditions. It is built after
                // the four AGA assignments, so it receives the object with those values already
                // filled in, and it has to stay below those assignments.
                this.VOSTest = new UsVOSTest(
                    this.AppliedSetting,
                    this.MeterInformation,
                    this.AppliedProcessConditions,
                    this.HealthCheckObservations,
                    this.LangMan);

                this.PathVOGRatioTest = new UsPathVOGRatioTest(
                    this.AppliedSetting,
                    this.MeterInformation,
                    this.HealthCheckObservations,
                    this.LangMan);

                this.AsymmetryTest = new UsAsymmetryTest(
                    this.AppliedSetting,
                    this.MeterInformation,
                    this.HealthCheckObservations,
                    this.LangMan);

                // The swirl angle and profile factor tests take settings and observations but not
                // the meter parameters.
                this.SwirlAngleTest = new UsSwirlAngleTest(
                    this.AppliedSetting,
                    this.HealthCheckObservations,
                    this.LangMan);

                this.ProfileFactorTest = new UsProfileFactorTest(
                    this.AppliedSetting,
                    this.HealthCheckObservations,
                    this.LangMan);

                this.VOGTest = new UsVOGTest(
                    this.AppliedSetting,
                    this.MeterInformation,
                    this.HealthCheckObservations,
                    this.LangMan);

                // TurbulenceTest is built last. Like the AGC test, it takes no settings.
                this.TurbulenceTest = new UsTurbulenceTest(
                    this.MeterInformation,
                    this.HealthCheckObservations,
                    this.LangMan);
            }
            catch (Exception e)
            {
                // Rethrown, so the caller gets no health check with null tests or missing gas
                // values.
                Logger.WriteException(e);
                // A bare throw keeps the original stack trace for the caller, whereas throw e
                // would reset it to this line.
                throw;
            }
        }

        /// <summary>
        /// Saves the report.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>true if the report was saved; otherwise false.</returns>
        public bool SaveReport(string fileName)
        {
            // Numbers and times are written in the invariant culture, in which MLogFile reads the
            // files back; a decimal comma would split a value over two CSV columns.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Only the current thread's culture changes. MakePreferenceFile and ReportToSave run
            // on this same thread, so the numbers and times they concatenate or call ToString on
            // are formatted with it.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // An empty name writes nothing and falls through to the final return false. A null
                // name passes this test, but Path.ChangeExtension returns null for it, the
                // StreamWriter constructor then throws, and the catch returns false.
                if (fileName != string.Empty)
                {
                    // The preference file sits beside the report and takes the report's name with
                    // its extension replaced. For example, run1.csv gives run1 followed by
                    // FilesInfo.ReportDatFileExtension.
                    string prefFileName = Path.ChangeExtension(fileName, FilesInfo.ReportDatFileExtension);

                    // An append argument of false means an existing file with this name is
                    // overwritten, not added to.
                    StreamWriter prefCsvFile = new StreamWriter(prefFileName, false);
                    // The rows are built only after the file is open. A failure to open the file
                    // reaches the catch before any row work is done.
                    string[] prefCsv = this.MakePreferenceFile();

                    if (prefCsv != null)
                    {
                        foreach (string oneLine in prefCsv)
                        {
                            prefCsvFile.WriteLine(oneLine);
                        }
                    }

                    // Close flushes the buffered rows and releases the file before the second
                    // writer opens. Dispose after Close finds nothing left to release.
                    prefCsvFile.Close();
                    prefCsvFile.Dispose();

                    StreamWriter csvFile = new StreamWriter(fileName, false);
                    // Null entries in the array are written by WriteLine as empty lines. These
                    // include slots left unused when there are fewer observations than
                    // RequiredRecords, and rows left unbuilt after a failure.
                    string[] reportCsv = this.ReportToSave();

                    if (reportCsv != null)
                    {
                        foreach (string oneLine in reportCsv)
                        {
                            csvFile.WriteLine(oneLine);
                        }
                    }

                    csvFile.Close();
                    csvFile.Dispose();

                    // True is returned only after both files have been written and closed.
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A failure in either file is logged and reported as false. If the preference file
                // was already written, it stays on disk.
                Logger.WriteException(ex, "Error while saving report to file.");
                return false;
            }
            finally
            {
                // This runs on every exit path: success, the caught failure and the empty-name
                // fall-through. The thread's culture is always restored.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // This line is reached only when fileName is empty, because every other path returns
            // inside the try or the catch.
            return false;
        }

        /// <summary>
        /// Stores one row at the index held in rownumber and then advances that index, so
        /// successive calls fill the array in order. An index at or past the array length throws
        /// IndexOutOfRangeException before the counter moves, which ends the caller's row building.
        /// </summary>
        private static void AddCsvRow(string rowtoadd, ref int rownumber, string[] reportCsv)
        {
            reportCsv[rownumber] = rowtoadd;
            rownumber += 1;
        }

        /// <summary>
        /// Creates a string holding the data to be written to the .csv file
        /// </summary>
        /// <returns>string array of the data to be written to the .csv file</returns>
        private string[] MakePreferenceFile()
        {
            // create a string array the right length for each field name and value
            // 49 is the number of Name/Value lines to be printed to the file
            // If this value is changed, then adjust the value below accordingly
            int reportArraySize = 49 +
                                   (this.MeterInformation.Paths.Count * 4) +
                                   this.MeterInformation.TimingConstants.Count +
                                   this.MeterInformation.AxialProfiles.Count +
                                   this.MeterInformation.SwirlProfiles.Count +
                                   this.MeterInformation.Coefficients.Count +
                                   this.MeterInformation.SubstitutionParameters.Count;

            // Worked size: with 4 paths, 10 timing constants, 5 axial profiles, 5 swirl profiles,
            // 8 coefficients and 3 substitution parameters, the array holds 49 + 16 + 10 + 5 + 5 +
            // 8 + 3 = 96 rows. The size is computed outside the try below, so a null collection
            // here throws straight out to SaveReport's catch.
            string[] preferenceCsv = new string[reportArraySize];

            int numberRows = 0;

            // A failure while filling, such as a null entry in Paths, is logged here. The rows
            // written so far are still returned, and the rest are left null.
            try
            {
                // the local variables used in this method
                int counterloop = 0;

                // add the results to the report string array
                AddCsvRow("Unit: " + this.MeterInformation.Unit, ref numberRows, preferenceCsv);
                // Together with the Unit row above, these are the first 12 of the 49 fixed rows.
                // The remaining fixed rows are 5 after the paths, 3 after the timing constants, 28
                // after the coefficients, and MeterFactor last. Adding or removing a fixed row
                // means changing 49 to match.
                AddCsvRow("NumberPaths: " + this.MeterInformation.NumPaths, ref numberRows, preferenceCsv);
                AddCsvRow("MeterType: " + this.MeterInformation.MeterType, ref numberRows, preferenceCsv);
                AddCsvRow("Control: " + this.MeterInformation.Control, ref numberRows, preferenceCsv);
                AddCsvRow("DetThreshold: " + this.MeterInformation.DetThreshold, ref numberRows, preferenceCsv);
                AddCsvRow("DetCriterion: " + this.MeterInformation.DetCriterion, ref numberRows, preferenceCsv);
                AddCsvRow("OptocouplerControl: " + this.MeterInformation.OptocouplerControl, ref numberRows, preferenceCsv);
                AddCsvRow("MiscellaneousControl: " + this.MeterInformation.MiscellaneousControl, ref numberRows, preferenceCsv);
                AddCsvRow("SerialNumber: " + this.MeterInformation.SerialNumber, ref numberRows, preferenceCsv);
                AddCsvRow("SoftwareVersion: " + this.MeterInformation.SoftwareVersion, ref numberRows, preferenceCsv);
                AddCsvRow("IdString: " + this.MeterInformation.IdString, ref numberRows, preferenceCsv);
                AddCsvRow("Diameter: " + this.MeterInformation.Diameter, ref numberRows, preferenceCsv);

                // Each path adds four rows, matching the Paths.Count * 4 term in the size. Paths
                // are numbered from 0 and the index sits before the colon, so the third path gives
                // PathName 2, PathAngle 2, PathLength 2 and PathType 2.
                for (counterloop = 0; counterloop < this.MeterInformation.Paths.Count; counterloop++)
                {
                    AddCsvRow("PathName " + counterloop + ": " + this.MeterInformation.Paths[counterloop].Name, ref numberRows, preferenceCsv);
                    AddCsvRow("PathAngle " + counterloop + ": " + this.MeterInformation.Paths[counterloop].Angle, ref numberRows, preferenceCsv);
                    AddCsvRow("PathLength " + counterloop + ": " + this.MeterInformation.Paths[counterloop].Length, ref numberRows, preferenceCsv);
                    AddCsvRow("PathType " + counterloop + ": " + this.MeterInformation.Paths[counterloop].PathType, ref numberRows, preferenceCsv);
                }

                AddCsvRow("VosLowLimit: " + this.MeterInformation.VosLowLimit, ref numberRows, preferenceCsv);
                AddCsvRow("VosHighLimit: " + this.MeterInformation.VosHighLimit, ref numberRows, preferenceCsv);
                AddCsvRow("GasVelocityLowLimit: " + this.MeterInformation.GasVelocityLowLimit, ref numberRows, preferenceCsv);
                AddCsvRow("GasVelocityHighLimit: " + this.MeterInformation.GasVelocityHighLimit, ref numberRows, preferenceCsv);
                AddCsvRow("SampleRateSet: " + this.MeterInformation.SampleRateSet, ref numberRows, preferenceCsv);

                // There is one row per timing constant, numbered from 0, and its value goes
                // through ToString under the invariant culture set by SaveReport.
                for (counterloop = 0; counterloop < this.MeterInformation.TimingConstants.Count; counterloop++)
                {
                    AddCsvRow("TimingConstants " + counterloop + ": " + this.MeterInformation.TimingConstants[counterloop].ToString(), ref numberRows, preferenceCsv);
                }

                AddCsvRow("PulseLength: " + this.MeterInformation.PulseLength, ref numberRows, preferenceCsv);
                AddCsvRow("Density: " + this.MeterInformation.Density, ref numberRows, preferenceCsv);
                AddCsvRow("Viscosity: " + this.MeterInformation.Viscosity, ref numberRows, preferenceCsv);

                // The axial profile, swirl profile and coefficient loops each add exactly their
                // list's Count rows. This matches the three Count terms in the size.
                for (counterloop = 0; counterloop < this.MeterInformation.AxialProfiles.Count; counterloop++)
                {
                    AddCsvRow("AxialProfiles " + counterloop + ": " + this.MeterInformation.AxialProfiles[counterloop].ToString(), ref numberRows, preferenceCsv);
                }

                for (counterloop = 0; counterloop < this.MeterInformation.SwirlProfiles.Count; counterloop++)
                {
                    AddCsvRow("SwirlProfiles " + counterloop + ": " + this.MeterInformation.SwirlProfiles[counterloop].ToString(), ref numberRows, preferenceCsv);
                }

                for (counterloop = 0; counterloop < this.MeterInformation.Coefficients.Count; counterloop++)
                {
                    AddCsvRow("Coefficients " + counterloop + ": " + this.MeterInformation.Coefficients[counterloop].ToString(), ref numberRows, preferenceCsv);
                }

                AddCsvRow("Adjust: " + this.MeterInformation.Adjust, ref numberRows, preferenceCsv);
                AddCsvRow("LowCutMode: " + this.MeterInformation.LowCutMode, ref numberRows, preferenceCsv);
                AddCsvRow("Threshold: " + this.MeterInformation.Threshold, ref numberRows, preferenceCsv);
                AddCsvRow("CurrOutSelect: " + this.MeterInformation.CurrOutSelect, ref numberRows, preferenceCsv);

                AddCsvRow("CurrOutLowCutEnable: " + this.MeterInformation.CurrOutLowCutEnable, ref numberRows, preferenceCsv);

                AddCsvRow("CurrOutLowCurrent: " + this.MeterInformation.CurrOutLowCurrent, ref numberRows, preferenceCsv);
                AddCsvRow("CurrOutHighCurrent: " + this.MeterInformation.CurrOutHighCurrent, ref numberRows, preferenceCsv);
                AddCsvRow("CurrOutErrorCurrent: " + this.MeterInformation.CurrOutErrorCurrent, ref numberRows, preferenceCsv);
                AddCsvRow("CurrOutLowValue: " + this.MeterInformation.CurrOutLowValue, ref numberRows, preferenceCsv);
                AddCsvRow("CurrOutHighValue: " + this.MeterInformation.CurrOutHighValue, ref numberRows, preferenceCsv);
                AddCsvRow("CurrLowCutValue: " + this.MeterInformation.CurrLowCutValue, ref numberRows, preferenceCsv);
                AddCsvRow("FreqOutSelect: " + this.MeterInformation.FreqOutSelect, ref numberRows, preferenceCsv);
                AddCsvRow("FreqOutLowCutEnable: " + this.MeterInformation.FreqOutLowCutEnable, ref numberRows, preferenceCsv);
                AddCsvRow("FreqOutLowFreq: " + this.MeterInformation.FreqOutLowFreq, ref numberRows, preferenceCsv);
                AddCsvRow("FreqOutHighFreq: " + this.MeterInformation.FreqOutHighFreq, ref numberRows, preferenceCsv);
                AddCsvRow("FreqOutErrFreq: " + this.MeterInformation.FreqOutErrFreq, ref numberRows, preferenceCsv);
                AddCsvRow("FreqOutLowValue: " + this.MeterInformation.FreqOutLowValue, ref numberRows, preferenceCsv);
                AddCsvRow("FreqOutHighValue: " + this.MeterInformation.FreqOutHighValue, ref numberRows, preferenceCsv);
                AddCsvRow("FreqOutLowCutValue: " + this.MeterInformation.FreqOutLowCutValue, ref numberRows, preferenceCsv);
                AddCsvRow("ConfigCheckSum: " + this.MeterInformation.ConfigCheckSum, ref numberRows, preferenceCsv);
                AddCsvRow("PulseHigh: " + this.MeterInformation.PulseHigh, ref numberRows, preferenceCsv);
                AddCsvRow("PulseLow: " + this.MeterInformation.PulseLow, ref numberRows, preferenceCsv);
                AddCsvRow("NumPulse: " + this.MeterInformation.NumPulse, ref numberRows, preferenceCsv);
                AddCsvRow("TRepStart: " + this.MeterInformation.TRepStart, ref numberRows, preferenceCsv);
                AddCsvRow("TRepStop: " + this.MeterInformation.TRepStop, ref numberRows, preferenceCsv);
                AddCsvRow("NumBurst: " + this.MeterInformation.NumBurst, ref numberRows, preferenceCsv);
                AddCsvRow("NumMultipleBurst: " + this.MeterInformation.NumMultipleBurst, ref numberRows, preferenceCsv);
                AddCsvRow("SubstitutionMode: " + this.MeterInformation.SubstitutionMode, ref numberRows, preferenceCsv);

                // The parameter is concatenated without an explicit ToString. Concatenation
                // formats it with the same current culture anyway.
                for (counterloop = 0; counterloop < this.MeterInformation.SubstitutionParameters.Count; counterloop++)
                {
                    AddCsvRow("SubstitutionParameters " + counterloop + ": " + this.MeterInformation.SubstitutionParameters[counterloop], ref numberRows, preferenceCsv);
                }

                // MeterFactor is the 49th fixed row. When every count matches the size formula, it
                // fills the last slot of the array.
                AddCsvRow("MeterFactor: " + this.MeterInformation.MeterFactor, ref numberRows, preferenceCsv);
            }
            catch (Exception e)
            {
                // The exception is logged but not rethrown. SaveReport still writes whatever rows
                // were filled and reports success.
                Logger.WriteException(e);
            }

            return preferenceCsv;
        }

        /// <summary>
        /// Builds the observation CSV. Row 0 is the header, then one row per observation, then a
        /// blank row, then the averages row written by AddCSVTotals.
        /// </summary>
        private string[] ReportToSave()
        {
            // create a string array the right size for column headings plus number of observations
            // plus 1 extra row for totals plus 1 extra for averages
            int reportArraySize = this.AppliedSetting.RequiredRecords + 1 + 2;
            // Worked layout: with RequiredRecords at 100, the array has 103 slots. The header is
            // at 0, data rows at 1 to 100, the blank row at 101 and averages at 102. With 60
            // observations the averages land at 62, and slots 63 to 102 stay null.
            string[] reportCsv = new string[reportArraySize];

            int numberRows = 0;
            try
            {
                ////Build header
                int numberPaths = this.MeterInformation.NumPaths;
                // The path count comes from MeterInformation.NumPaths, not from each observation's
                // NumPaths. The same value sizes every per-path block in the header, the data rows
                // and the averages, so the columns line up.
                StringBuilder columnHeader = new StringBuilder();

                columnHeader.Append("Sample");
                columnHeader.Append(",Number of Paths");
                columnHeader.Append(",Sample Rate");

                // Columns are grouped by quantity, not by path. With 2 paths the order is valid
                // samples for path 1 and path 2, then AGC level A for path 1 and path 2, and so
                // on. Paths are numbered from 1 here, unlike the preference file.
                for (int ip = 0; ip < numberPaths; ip++)
                {
                    columnHeader.Append(",Number of valid samples path " + (ip + 1));
                }

                for (int ip = 0; ip < numberPaths; ip++)
                {
                    columnHeader.Append(",AGC level transducer A path " + (ip + 1));
                }

                for (int ip = 0; ip < numberPaths; ip++)
                {
                    columnHeader.Append(",AGC level transducer B path " + (ip + 1));
                }

                for (int ip = 0; ip < numberPaths; ip++)
                {
                    columnHeader.Append(",AGC limit transducer A path " + (ip + 1));
                }

                for (int ip = 0; ip < numberPaths; ip++)
                {
                    columnHeader.Append(",AGC limit transducer B path " + (ip + 1));
                }

                // These two meter-wide columns sit between the four AGC blocks and the per-path
                // sound speed block. The data and averages rows follow the same order.
                columnHeader.Append(",Speed of sound");
                columnHeader.Append(",Gas velocity after profile correction");

                for (int ip = 0; ip < numberPaths; ip++)
                {
                    columnHeader.Append(",Velocity of sound in path " + (ip + 1));
                }

                for (int ip = 0; ip < numberPaths; ip++)
                {
                    columnHeader.Append(",Gas velocity in path " + (ip + 1));
                }

                for (int ip = 0; ip < numberPaths; ip++)
                {
                    columnHeader.Append(",Diagnostic information for path " + (ip + 1));
                }

                for (int ip = 0; ip < numberPaths; ip++)
                {
                    columnHeader.Append(",Calculated efficiency for path " + (ip + 1));
                }

                // A header with n paths has 3 + 5n + 2 + 4n + 5 = 10 + 9n columns. For example, 4
                // paths give 46 columns.
                columnHeader.Append(",Line Flow Rate");
                columnHeader.Append(",Pressure");
                columnHeader.Append(",Temperature");
                columnHeader.Append(",Swirl Angle");
                columnHeader.Append(",Observation Time");

                reportCsv[numberRows] = columnHeader.ToString();
                numberRows++;

                ////Build Data
                for (int t = 0; t < this.HealthCheckObservations.Count; t++)
                {
                    StringBuilder columnData = new StringBuilder();
                    // The sample number is 1-based, so the first observation, at t = 0, is written
                    // as 1.
                    columnData.Append(t + 1);
                    columnData.Append("," + this.HealthCheckObservations[t].NumPaths);
                    columnData.Append("," + this.HealthCheckObservations[t].SampRate);

                    // Every observation's PathData must have at least numberPaths entries. A
                    // shorter one throws, the catch logs it, the rows already built are returned
                    // with the rest null, and the averages row is not written.
                    for (int ip = 0; ip < numberPaths; ip++)
                    {
                        columnData.Append("," + this.HealthCheckObservations[t].PathData[ip].ValidSamples);
                    }

                    for (int ip = 0; ip < numberPaths; ip++)
                    {
                        columnData.Append("," + this.HealthCheckObservations[t].PathData[ip].AGCLevelA);
                    }

                    for (int ip = 0; ip < numberPaths; ip++)
                    {
                        columnData.Append("," + this.HealthCheckObservations[t].PathData[ip].AGCLevelB);
                    }

                    for (int ip = 0; ip < numberPaths; ip++)
                    {
                        columnData.Append("," + this.HealthCheckObservations[t].PathData[ip].AGCLimitA);
                    }

                    for (int ip = 0; ip < numberPaths; ip++)
                    {
                        columnData.Append("," + this.HealthCheckObservations[t].PathData[ip].AGCLimitB);
                    }

                    // These values are written with their default ToString under the invariant
                    // culture. Unlike the averages, they are not fixed to three decimals.
                    columnData.Append("," + this.HealthCheckObservations[t].SpdOfSnd);
                    columnData.Append("," + this.HealthCheckObservations[t].GasVel);

                    for (int ip = 0; ip < numberPaths; ip++)
                    {
                        columnData.Append("," + this.HealthCheckObservations[t].PathData[ip].SpeedOfSound.ToString());
                    }

                    for (int ip = 0; ip < numberPaths; ip++)
                    {
                        columnData.Append("," + this.HealthCheckObservations[t].PathData[ip].GasVelocity.ToString());
                    }

                    for (int ip = 0; ip < numberPaths; ip++)
                    {
                        columnData.Append("," + this.HealthCheckObservations[t].PathData[ip].DiagBits);
                    }

                    for (int ip = 0; ip < numberPaths; ip++)
                    {
                        columnData.Append("," + this.HealthCheckObservations[t].PathData[ip].PathEfficiency);
                    }

                    columnData.Append("," + this.HealthCheckObservations[t].LVFR.ToString());
                    columnData.Append("," + this.HealthCheckObservations[t].PT.ToString());
                    columnData.Append("," + this.HealthCheckObservations[t].TT.ToString());
                    columnData.Append("," + this.HealthCheckObservations[t].SwirlAngleCalculated.ToString());
                    // Observation time is formatted with the invariant culture SaveReport sets. It
                    // is the only column that has no matching average.
                    columnData.Append("," + this.HealthCheckObservations[t].ObservationTime.ToString());

                    // Each data row has the same 10 + 9n columns as the header, including the
                    // observation time at the end.
                    reportCsv[numberRows] = columnData.ToString();
                    numberRows++;
                }

                // The blank row separates the observation rows from the averages row that follows.
                reportCsv[numberRows] = string.Empty;
                numberRows++;

                // numberRows now points just past the blank row. That index is where the averages
                // row is written.
                this.AddCSVTotals(reportCsv, numberRows, numberPaths);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown. The partly built array is returned and
                // still written by SaveReport.
                Logger.WriteException(e);
            }

            return reportCsv;
        }

        /// <summary>
        /// Adds to the CSV totals.
        /// </summary>
        /// <param name="reportCsv">The report CSV.</param>
        /// <param name="rownumber">The row number.</param>
        /// <param name="numPaths">The number of paths.</param>
        private void AddCSVTotals(string[] reportCsv, int rownumber, int numPaths)
        {
            try
            {
                // The averages row mirrors the header column by column but stops after the swirl
                // angle. With n paths it has 9 + 9n columns, for example 45 with 4 paths.
                StringBuilder columnAverages = new StringBuilder();
                columnAverages.Append("Avg");
                // Math.Round defaults to rounding half to even. If the sample rate averages 2.5 it
                // is written as 2, and 3.5 is written as 4.
                columnAverages.Append("," + Math.Round(this.HealthCheckObservations.Average(od => od.NumPaths)));
                columnAverages.Append("," + Math.Round(this.HealthCheckObservations.Average(od => od.SampRate)));

                for (int i = 0; i < numPaths; i++)
                {
                    // Average runs immediately inside each iteration, so the lambda reads the
                    // current i. A deferred query would see i after the loop had finished, which
                    // is out of range for PathData.
                    columnAverages.Append("," + Math.Round(this.HealthCheckObservations.Average(od => od.PathData[i].ValidSamples)));
                }

                for (int i = 0; i < numPaths; i++)
                {
                    columnAverages.Append("," + Math.Round(this.HealthCheckObservations.Average(od => od.PathData[i].AGCLevelA)));
                }

                for (int i = 0; i < numPaths; i++)
                {
                    columnAverages.Append("," + Math.Round(this.HealthCheckObservations.Average(od => od.PathData[i].AGCLevelB)));
                }

                for (int i = 0; i < numPaths; i++)
                {
                    columnAverages.Append("," + Math.Round(this.HealthCheckObservations.Average(od => od.PathData[i].AGCLimitA)));
                }

                for (int i = 0; i < numPaths; i++)
                {
                    columnAverages.Append("," + Math.Round(this.HealthCheckObservations.Average(od => od.PathData[i].AGCLimitB)));
                }

                // The F3 format gives three decimals in the invariant culture. A mean of 341.2 is
                // written as 341.200.
                columnAverages.Append("," + this.HealthCheckObservations.Average(od => od.SpdOfSnd).ToString("F3"));
                columnAverages.Append("," + this.HealthCheckObservations.Average(od => od.GasVel).ToString("F3"));

                for (int i = 0; i < numPaths; i++)
                {
                    columnAverages.Append("," + this.HealthCheckObservations.Average(od => od.PathData[i].SpeedOfSound).ToString("F3"));
                }

                for (int i = 0; i < numPaths; i++)
                {
                    columnAverages.Append("," + this.HealthCheckObservations.Average(od => od.PathData[i].GasVelocity).ToString("F3"));
                }

                for (int i = 0; i < numPaths; i++)
                {
                    // Diagnostic values are averaged and rounded like the count columns. The
                    // result is a rounded mean over the observations, not a combination of their
                    // bits.
                    columnAverages.Append("," + Math.Round(this.HealthCheckObservations.Average(od => od.PathData[i].DiagBits)));
                }

                for (int i = 0; i < numPaths; i++)
                {
                    columnAverages.Append("," + this.HealthCheckObservations.Average(od => od.PathData[i].PathEfficiency).ToString("F3"));
                }

                // Line flow rate, pressure, temperature and swirl angle close the row, each
                // written with three decimals.
                columnAverages.Append("," + this.HealthCheckObservations.Average(od => od.LVFR).ToString("F3"));
                columnAverages.Append("," + this.HealthCheckObservations.Average(od => od.PT).ToString("F3"));
                columnAverages.Append("," + this.HealthCheckObservations.Average(od => od.TT).ToString("F3"));
                columnAverages.Append("," + this.HealthCheckObservations.Average(od => od.SwirlAngleCalculated).ToString("F3"));

                // The row is written only at rownumber. An earlier failure leaves that slot null,
                // so the file ends with the blank line.
                reportCsv[rownumber] = columnAverages.ToString();
            }
            catch (Exception e)
            {
                // Average throws on an empty collection, as does any observation with too few
                // PathData entries. The catch logs the exception and the averages slot stays null.
                Logger.WriteException(e);
            }
        }
    }
}
