/*
 * Drives the file-backed models end to end against real files in a per-test temporary folder.
 * Replay wires MLogFile's four events into lists and a reset event, starts the model, and blocks
 * until the Result event, so assertions run only after the model reports completion. The lists are
 * instance fields, and xUnit builds a new class instance for each test, so they start empty every
 * time. The cases cover a text log, a missing file, a health-check export read together with its
 * companion .dat file, and MSettingsFile saving, loading and refusing files that are not its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using Melmeno.Common.Enums;
using Melmeno.Common.SettingsData;
using Melmeno.Common.USMData;
using Melmeno.LogFileModel;
using Melmeno.SettingsFileModel;
using Xunit;

namespace Melmeno.Tests.Data
{
    public class DataFileTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder keeps repeated or parallel runs from sharing files; the constructor
        /// creates it and Dispose deletes it recursively, with everything written into it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "melmeno-data-" + Guid.NewGuid().ToString("N"));

        private readonly List<UsParameters> parameters = new List<UsParameters>();
        private readonly List<UsControl> controls = new List<UsControl>();
        private readonly List<UsObservation> observations = new List<UsObservation>();
        private readonly List<EProcessResult> results = new List<EProcessResult>();
        /// <summary>
        /// Set only by the Result handler; Replay waits on it so that no assertion reads the lists
        /// before the model has reported an outcome.
        /// </summary>
        private readonly ManualResetEventSlim done = new ManualResetEventSlim();

        public DataFileTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Writes each string as one line into the test folder and returns the full path, so a test
        /// can hand it straight to a model.
        /// </summary>
        private string Write(string name, params string[] lines)
        {
            string path = Path.Combine(this.folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Runs MLogFile the way VMMain does: handlers attached, then ConnectionStart, until a result.
        /// </summary>
        private void Replay(string fileName)
        {
            // With a Metric unit, the expected values below are the file's own metre figures, so
            // 0.4000 m becomes 0.4.
            var model = new MLogFile(new Settings { Unit = EMeasurementUnits.Metric }) { LogFileName = fileName };
            model.ParametersArrived += p => this.parameters.Add(p);
            model.ControlsArrived += c => this.controls.Add(c);
            model.ObservationArrived += o => this.observations.Add(o);
            // The outcome is added to the list before the event is set, so the results list is
            // complete by the time Wait returns.
            model.Result += r => { this.results.Add(r); this.done.Set(); };
            model.ConnectionStart();
            // Twenty seconds bounds a model that never reports; a false return fails the test
            // instead of leaving it blocked.
            Assert.True(this.done.Wait(TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void TextLogPublishesParametersControlsObservationsThenSuccess()
        {
            // The meter type has no known layout, so the path count comes from the model line
            // (3 paths) and the default layout: paths 1 and 3 axial, path 2 swirl.
            Replay(Write("meter.txt",
                "InstrumentType: 12",
                "> Q.Sonic-3 test meter",
                "UNIFORM point-to-point",
                "COM1:9600,N,8,1",
                "Diameter: 0.3000 m",
                "Line 1 Axial",
                "Path Length: 0.4000 m",
                "Beam Angle: 60.00 deg",
                "Line 2 Swirl",
                "Path Length: 0.9000 m",
                "Beam Angle: 70.00 deg",
                "Line 3 Axial",
                "Path Length: 0.4000 m",
                "Beam Angle: 60.00 deg",
                "Velocity of Sound Range:",
                "Lower Limit: 300 m/s",
                "Upper Limit: 500 m/s",
                "Column  Item",
                "1\tInterval #",
                "2\tSample Rate; [Hz]",
                "3\tV.o.S.; [m/s]",
                "4\tGas Velocity; [m/s]",
                "5\tValid Samples path 1",
                "6\tValid Samples path 3",
                "7\tV path 2; [m/s]",
                "Time: Monday January 15 10:20:30 2024",
                "100 10 400.1 5.0 10 9 4.95",
                "101 10 400.2 5.1 9 10 5.05",
                "103 10 400.3 5.2 8 7 5.15"));

            // Exactly one Success is expected, so the model must report once and must not also
            // report an error.
            Assert.Equal(new[] { EProcessResult.Success }, this.results.ToArray());
            var p = Assert.Single(this.parameters);
            Assert.Equal(12, p.MeterType);
            Assert.Equal(3, p.NumPaths);
            // Path 2's 0.9 and 70 degrees sit in the middle, so the published lists must follow
            // the Line order of the file.
            Assert.Equal(new[] { 0.4, 0.9, 0.4 }, p.PathLengths.ToArray());
            Assert.Equal(new[] { 60.0, 70.0, 60.0 }, p.PathAngles.ToArray());
            // The limit comes from the Upper Limit line under the Velocity of Sound Range heading.
            Assert.Equal(500, p.VosHighLimit);
            var c = Assert.Single(this.controls);
            // The protocol is the first word of the line after the model line, and the serial
            // setting is the whole line that follows it.
            Assert.Equal("UNIFORM", c.DeviceProtocol);
            Assert.Equal("COM1:9600,N,8,1", c.DeviceComSetting);

            // Three data rows give three observations; the last row's interval 103 follows 101, so
            // a gap in the interval numbers does not drop a row.
            Assert.Equal(3, this.observations.Count);
            var last = this.observations[2];
            Assert.Equal(3, last.NumPaths);
            Assert.Equal(103, last.Interval);
            Assert.Equal(400.3, last.SpdOfSnd);
            Assert.Equal(5.2, last.GasVel);
            // The column table lists valid samples for paths 1 and 3 only, and they land at
            // indexes 0 and 2; the V path 2 column lands at GasVelocity[1].
            Assert.Equal(8u, last.ValidSamples[0]);
            Assert.Equal(7u, last.ValidSamples[2]);
            Assert.Equal(5.15, last.GasVelocity[1]);
            // The header time is 10:20:30, the first row is interval 100 and this row is 103, and
            // the expected time is three seconds later.
            Assert.Equal(new DateTime(2024, 1, 15, 10, 20, 33), last.Date);
        }

        [Fact]
        public void MissingLogFileGivesFileNotFound()
        {
            // The file is never written, yet the model must still raise Result with FileNotFound,
            // or Replay's wait would fail.
            Replay(Path.Combine(this.folder, "absent.txt"));

            Assert.Equal(new[] { EProcessResult.FileNotFound }, this.results.ToArray());
            // No parameters are published when the file cannot be opened.
            Assert.Empty(this.parameters);
        }

        [Fact]
        public void HealthCheckExportReadsBackWithFractionsUnitNameAndSwirlProfiles()
        {
            // The .dat file shares the export's base name and carries the meter configuration that
            // the parameters are expected to hold. Fractions such as 60.5 and 3600.75 check that
            // no value is rounded when read.
            Write("report.dat",
                "Unit: Metric",
                "NumberPaths: 2",
                "MeterType: 12",
                "Control: 3",
                "Diameter: 0.3",
                "PathName 0: Path 1",
                "PathAngle 0: 60.5",
                "PathLength 0: 0.4",
                "PathType 0: Axial",
                "PathName 1: Path 2",
                "PathAngle 1: 70.25",
                "PathLength 1: 0.9",
                "PathType 1: Swirl",
                "AxialProfiles 0: 1.1",
                "SwirlProfiles 0: 2.2",
                "Coefficients 5: 0.75",
                "CurrOutHighCurrent: 20.5",
                "FreqOutHighFreq: 1000.5",
                "FreqOutHighValue: 1200.25",
                "MeterFactor: 3600.75");
            // Rows are comma-separated under a header that names each column. The blank line and
            // the Avg summary row after it must not become observations, so only two are expected.
            Replay(Write("report.csv",
                "Sample,Number of Paths,Sample Rate,Number of valid samples path 1,Speed of sound,Gas velocity after profile correction,Gas velocity in path 2,Swirl Angle,Observation Time",
                "1,2,10,9,400.25,5.5,5.75,1.5,01/15/2024 10:20:30",
                "2,2,10,8,400.5,5.25,5.5,1.25,01/15/2024 10:20:31",
                "",
                "Avg,2,10,8.5,400.375,5.375,5.625,1.375,"));

            Assert.Equal(new[] { EProcessResult.Success }, this.results.ToArray());
            var p = Assert.Single(this.parameters);
            Assert.Equal(EMeasurementUnits.Metric, p.Unit);
            Assert.Equal(2, p.NumPaths);
            Assert.Equal(new[] { 60.5, 70.25 }, p.PathAngles.ToArray());
            Assert.Equal(1.1, p.AxialProfiles[0]);
            Assert.Equal(2.2, p.SwirlProfiles[0]);
            Assert.Equal(0.75, p.Coefficients[1, 1]);
            Assert.Equal(20.5, p.CurrOutHighCurrent);
            Assert.Equal(1000.5, p.FreqOutHighFreq);
            Assert.Equal(3600.75, p.MeterFactor);

            Assert.Equal(2, this.observations.Count);
            var second = this.observations[1];
            Assert.Equal(8u, second.ValidSamples[0]);
            Assert.Equal(400.5, second.SpdOfSnd);
            Assert.Equal(5.5, second.GasVelocity[1]);
            // The Observation Time column is read month first, as the expected value shows.
            Assert.Equal(new DateTime(2024, 1, 15, 10, 20, 31), second.Date);
        }

        [Fact]
        public void SettingsFileRoundTripsAndRejectsOtherFiles()
        {
            // The non-default values, including a fractional stop-bit count and a small limit,
            // make the property-by-property comparison after loading meaningful.
            var settings = new Settings
            {
                Unit = EMeasurementUnits.Metric,
                TestEngineer = "Engineer",
                Notes = "Line 7",
                SelectedPort = "SIMULATOR",
                SelectedStopBits = 1.5,
                AsymmetryLimit = 0.025
            };
            string path = Path.Combine(this.folder, "settings.txt");
            var model = new MSettingsFile();

            // Save reports through EProcessResult, while Load returns null for a file it cannot
            // read as settings.
            Assert.Equal(EProcessResult.Success, model.Save(settings, path));
            Settings loaded = model.Load(path);

            Assert.NotNull(loaded);
            // Every public property of Settings is compared by reflection, so the ones left at
            // their defaults above must also survive the round trip.
            foreach (var property in typeof(Settings).GetProperties())
                Assert.Equal(property.GetValue(settings), property.GetValue(loaded));
            Assert.Null(model.Load(Write("other.txt", "not a settings file")));

            // A settings file replaced by one that names another type: that type is not built.
            Assert.Null(model.Load(Write("foreign.txt",
                "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">",
                "<SOAP-ENV:Body>",
                "<a1:ForeignObject id=\"ref-1\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Melmeno.Tests.Data/Melmeno.Tests\">",
                "</a1:ForeignObject>",
                "</SOAP-ENV:Body>",
                "</SOAP-ENV:Envelope>")));
            // Built is static and set only by the deserialization callback, so it stays false only
            // if the loader never built the named type.
            Assert.False(ForeignObject.Built);
        }
    }

    /// <summary>
    /// A serializable type that records being built by a deserializer.
    /// </summary>
    [Serializable]
    public class ForeignObject
    {
        /// <summary>
        /// Static so the test can read it without holding an instance; nothing resets it, so once
        /// set it stays true for the rest of the run.
        /// </summary>
        internal static bool Built;

        /// <summary>
        /// OnDeserialized makes the formatter call this after it has filled in an instance, so
        /// building the type through deserialization sets the flag.
        /// </summary>
        [OnDeserialized]
        private void Deserialized(StreamingContext context)
        {
            Built = true;
        }
    }
}
