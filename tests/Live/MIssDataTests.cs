/*
 * Runs MIssData and records every event in arrival order through MeterDataRecorder. The first test
 * checks the order: controls first, then one parameters set directly followed by
 * IssEngineParametersArrived, then observations, and a disconnect after stopping. It also checks
 * that no observation arrives long after ConnectionStop. The second test starts and stops at once
 * and reads only the serial setting string.
 */
using System.Linq;
using System.Threading;
using Melmeno.Common.Enums;
using Melmeno.Common.SettingsData;
using Melmeno.Common.USMData;
using Melmeno.IssModel;
using Xunit;

namespace Melmeno.Tests.Live
{
    /// <summary>
    /// MIssData against the ISSLib stand-in meter (5 paths).
    /// </summary>
    public class MIssDataTests
    {
        [Fact]
        public void PublishesControlsParametersAndObservationsUntilStopped()
        {
            var model = new MIssData(new Settings());
            var recorder = new MeterDataRecorder(model);

            model.ConnectionStart();
            // Waits for two observations or 20 seconds; the stop follows either way so the timers
            // do not run past the test.
            bool observed = recorder.WaitForObservations(2, 20000);
            model.ConnectionStop();

            Assert.True(observed, "no observations within 20 s");
            var events = recorder.Events;
            Assert.IsType<UsControl>(events[0]);
            var parameters = events.OfType<UsParameters>().Single();
            int published = events.IndexOf(parameters);
            // IndexOf finds the same parameters object, so the event right after it must be the
            // arrival notice.
            Assert.Equal(EProcessResult.IssEngineParametersArrived, events[published + 1]);
            Assert.True(published < events.FindIndex(e => e is UsObservation));
            Assert.Equal(EMeasurementUnits.ImperialAbsolute, parameters.Unit);   // the default Settings unit
            Assert.Equal(5, parameters.NumPaths);
            Assert.Equal(5, parameters.PathLengths.Count);
            Assert.Equal("3.10", parameters.SoftwareVersion);
            Assert.Equal(0x5A3C, parameters.ConfigCheckSum);
            Assert.Contains(EProcessResult.IssEngineDisconnected, events.OfType<EProcessResult>());

            // A timer tick already running when the timers stopped may still end; later ones may not.
            Thread.Sleep(200);
            // The count is taken after the grace period and must then stay the same over a further
            // 2.5 s.
            int afterStop = recorder.Observations;
            Thread.Sleep(2500);
            Assert.Equal(afterStop, recorder.Observations);
        }

        [Fact]
        public void EvenParityGivesAnEInTheSerialSettings()
        {
            var model = new MIssData(new Settings { ParityChar = "Even" });
            var recorder = new MeterDataRecorder(model);

            model.ConnectionStart();
            model.ConnectionStop();

            // Even parity becomes a lowercase e; the port, baud rate, data bits and stop bits come
            // from the Settings defaults.
            Assert.Equal("COM1:4800,e,8,1", recorder.Events.OfType<UsControl>().First().DeviceComSetting);
        }
    }
}
