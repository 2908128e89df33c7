/*
 * Replays a three-path meter log through MLogFile, or builds a one-path observation by hand, and
 * checks the figures that MeterParameters, MeterObservation and LogDataCollection derive from it.
 * Replay fills the meter and observations fields from the model's events, so tests read them only
 * after it returns. The parameters handler must run before the observation handler, because each
 * MeterObservation is built with whatever meter holds at that moment. Dispose removes the log
 * file; File.Delete does not throw for a file that was never written, as in the hand-built test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Melmeno.Common.Enums;
using Melmeno.Common.ProcessData;
using Melmeno.Common.SettingsData;
using Melmeno.Common.USMData;
using Melmeno.LogFileModel;
using Melmeno.ViewModels.DeviceData;
using Xunit;

namespace Melmeno.Tests.ViewModels
{
    public class MeterDataTests : IDisposable
    {
        /// <summary>
        /// A Guid in the name keeps each test instance on its own log file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "melmeno-vm-" + Guid.NewGuid().ToString("N") + ".txt");

        /// <summary>
        /// Null until ParametersArrived fires during Replay.
        /// </summary>
        private MeterParameters meter;
        private readonly List<MeterObservation> observations = new List<MeterObservation>();

        public void Dispose()
        {
            File.Delete(this.file);
        }

        /// <summary>
        /// Replays a three-path log (paths 1 and 3 axial, path 2 swirl) through MLogFile and builds
        /// MeterParameters and MeterObservation from its events, as VMMain's handlers do.
        /// </summary>
        private void Replay()
        {
            // One data row follows the column list: valid samples 10, 9, 8; path VOS 404, 398,
            // 400; path velocities 5.5, 4.5, 5. The AGC columns are listed for path 2 first, then
            // paths 1 and 3, so the checks only pass if columns are matched by path number rather
            // than by position.
            File.WriteAllLines(this.file, new[]
            {
                "InstrumentType: 12",
                "> Q.Sonic-3 test meter",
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
                "Meter Factor: 3600",
                "Column  Item",
                "1\tInterval #",
                "2\tSample Rate; [Hz]",
                "3\tV.o.S.; [m/s]",
                "4\tGas Velocity; [m/s]",
                "5\tValid Samples path 1",
                "6\tValid Samples path 2",
                "7\tValid Samples path 3",
                "8\tV.o.S. path 1; [m/s]",
                "9\tV.o.S. path 2; [m/s]",
                "10\tV.o.S. path 3; [m/s]",
                "11\tV path 1; [m/s]",
                "12\tV path 2; [m/s]",
                "13\tV path 3; [m/s]",
                "14\tAGC Level (Trd.A) path 2",
                "15\tAGC Level (Trd.B) path 2",
                "16\tAGC Limit (Trd.A) path 2",
                "17\tAGC Limit (Trd.B) path 2",
                "18\tAGC Level (Trd.A) path 1",
                "19\tAGC Level (Trd.B) path 1",
                "20\tAGC Limit (Trd.A) path 1",
                "21\tAGC Limit (Trd.B) path 1",
                "22\tAGC Level (Trd.A) path 3",
                "23\tAGC Level (Trd.B) path 3",
                "24\tAGC Limit (Trd.A) path 3",
                "25\tAGC Limit (Trd.B) path 3",
                "100 10 400 5 10 9 8 404 398 400 5.5 4.5 5 20 25 60 50 20 25 60 50 30 25 60 50"
            });

            var settings = new Settings { Unit = EMeasurementUnits.Metric };
            // AGA10VOS of 404 is the calculated speed of sound that the measured 400 m/s is
            // compared against.
            var conditions = new ProcessConditions(settings.Unit, settings.AtmosPressure) { AGA10VOS = 404 };
            var model = new MLogFile(settings) { LogFileName = this.file };
            // Set by the Result handler; the wait below blocks on it for up to 20 seconds.
            var done = new ManualResetEventSlim();
            var results = new List<EProcessResult>();
            model.ParametersArrived += p => this.meter = new MeterParameters(p);
            model.ObservationArrived += o => this.observations.Add(new MeterObservation(o, this.meter, conditions));
            // Every Result is recorded, so a second result or a failure shows up in the assertion
            // below.
            model.Result += r => { results.Add(r); done.Set(); };
            model.ConnectionStart();

            Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            // Exactly one result is expected, and it must be Success.
            Assert.Equal(new[] { EProcessResult.Success }, results.ToArray());
        }

        [Fact]
        public void LogFileGivesMeterParametersAndObservationFigures()
        {
            Replay();

            Assert.Equal(EMeasurementUnits.Metric, this.meter.Unit);
            Assert.Equal(3600, this.meter.MeterFactor);
            Assert.Equal(new[] { "Path 1", "Path 2", "Path 3" }, this.meter.Paths.Select(p => p.Name).ToArray());
            Assert.Equal(new[] { EPathType.Axial, EPathType.Swirl, EPathType.Axial }, this.meter.Paths.Select(p => p.PathType).ToArray());
            Assert.Equal(new[] { 0.4, 0.9, 0.4 }, this.meter.Paths.Select(p => p.Length).ToArray());
            // Path 2 is the only swirl path, so the average is its 70 degree beam angle.
            Assert.Equal(70, this.meter.SwirlAvg);

            var o = Assert.Single(this.observations);
            Assert.Equal(new[] { "Path 1", "Path 2", "Path 3" }, o.PathData.Select(p => p.PathName).ToArray());
            Assert.Equal(new[] { EPathType.Axial, EPathType.Swirl, EPathType.Axial }, o.PathData.Select(p => p.PathType).ToArray());
            // Efficiency: valid samples of 10; VOS and VOG deviations in percent of the meter's
            // 400 m/s and 5 m/s.
            Assert.Equal(new[] { 100.0, 90.0, 80.0 }, o.PathData.Select(p => Math.Round(p.PathEfficiency, 9)).ToArray());
            // (100 + 90 + 80) / 3 = 90.
            Assert.Equal(90, o.AvgEfficiency, 9);
            // Path 1: (404 - 400) / 400 = +1 %; path 2: (398 - 400) / 400 = -0.5 %.
            Assert.Equal(new[] { 1.0, -0.5, 0.0 }, o.PathData.Select(p => Math.Round(p.DeviationVOStoVOSAvg, 9)).ToArray());
            Assert.Equal(new[] { 10.0, -10.0, 0.0 }, o.PathData.Select(p => Math.Round(p.DeviationVOGAvgToGasVelocity, 9)).ToArray());
            // Path velocity over the 5 m/s average, e.g. 5.5 / 5 = 1.1.
            Assert.Equal(new[] { 1.1, 0.9, 1.0 }, o.PathData.Select(p => Math.Round(p.VOGPathToVOGAverage, 9)).ToArray());
            // AGC of path 2: limits 60 and 50 over levels 20 and 25.
            var path2 = o.PathData[1];
            Assert.Equal(3, path2.RatioLimitAToLevelA, 9);
            Assert.Equal(2, path2.RatioLimitBToLevelB, 9);
            // Mean of the two ratios: (3 + 2) / 2 = 2.5; the level average below is (20 + 25) / 2.
            Assert.Equal(2.5, path2.AvgAGCLimitRatio, 9);
            Assert.Equal(22.5, path2.AGCLevelAverage, 9);
            // Gain ratios A {3, 3, 2} and B {2, 2, 2}: every one counts, equal ones too.
            Assert.Equal(14.0 / 6, o.AvgSeriesLimitLevelRatio, 9);
            // Measured 400 m/s over the AGA 10 404 m/s.
            Assert.Equal(400.0 / 404, o.RatioVOSMeasuredvsVOSCalculated, 9);
        }

        [Fact]
        public void AxialOnlyMeterGetsEveryFigureAndAnObservationWithMorePathsThanTheMeterThrows()
        {
            // One path, which the default layout makes axial: there is no swirl group to average.
            var meter = new MeterParameters(new UsParameters { NumPaths = 1, MeterType = 12, PathAngles = { 60 }, PathLengths = { 0.4 } });
            // The second argument fills the slot that Replay fills from settings.AtmosPressure.
            var conditions = new ProcessConditions(EMeasurementUnits.Metric, 1.01325) { AGA10VOS = 404 };
            var usdata = new UsObservation(1) { SampRate = 10, SpdOfSnd = 400, GasVel = 5 };
            usdata.SpeedOfSound[0] = 400;
            usdata.GasVelocity[0] = 5.5;

            var o = new MeterObservation(usdata, meter, conditions);

            Assert.Equal(400, o.AvgVOSAxialPaths);
            // With no swirl path the average is NaN, and so is the axial-to-swirl ratio that
            // depends on it.
            Assert.True(double.IsNaN(o.AvgVOSSwirlPaths));
            Assert.True(double.IsNaN(o.RatioVOGAxialToVOGSwirl));
            // Path velocity 5.5 minus the single-path average 5.
            Assert.Equal(0.5, o.PathData[0].DeviationVOGminusVOGAverage, 9);
            // Path and meter VOS are both 400 here, giving 1.
            Assert.Equal(1, o.PathData[0].VOSRatioGraphical, 9);
            Assert.Equal(403, o.MaxVelocityOfSound);
            Assert.Equal(2, o.MinVelocityOfGas);

            // Two paths measured against a one-path meter: no half-built observation comes back.
            Assert.ThrowsAny<Exception>(() => new MeterObservation(new UsObservation(2), meter, conditions));
        }

        [Fact]
        public void LogDataCollectionPutsEachPathInTheSlotOfItsNumber()
        {
            Replay();
            var o = this.observations[0];
            // Reversing gives paths 3, 2, 1, and removing index 1 then drops path 2, leaving paths
            // 3 and 1 in reverse order.
            o.PathData.Reverse();
            o.PathData.RemoveAt(1);

            // Each path must still land in the slot named by its number, not in the slot given by
            // its list position.
            var row = new LogDataCollection(o);

            Assert.Equal("Path 1", row.PathName1);
            Assert.Equal(EPathType.Axial, row.PathType1);
            Assert.Equal(10u, row.ValidSamples1);
            Assert.Equal(404, row.SpeedOfSound1);
            Assert.Equal(5.5, row.GasVelocity1);
            // Slot 2 has no path, so it keeps a null name and a zero speed of sound.
            Assert.Null(row.PathName2);
            Assert.Equal(0, row.SpeedOfSound2);
            Assert.Equal("Path 3", row.PathName3);
            Assert.Equal(8u, row.ValidSamples3);
            Assert.Equal(400, row.SpeedOfSound3);
            // Path 3 has 8 valid samples of 10, which gives 80.
            Assert.Equal(80, row.PathEfficiency3, 9);
            Assert.Equal(0, row.DeviationVOGAvgToGasVelocity3, 9);
        }
    }
}
