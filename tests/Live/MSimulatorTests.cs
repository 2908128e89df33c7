/*
 * Runs the simulator model on the SIMULATOR port and checks its event stream. Controls, parameters
 * and IssEngineParametersArrived must fill the first three slots, with exactly one parameters set.
 * A single disconnect must come last even though ConnectionStop is called twice. Each observation
 * must pass the settings' own efficiency and speed-of-sound limits, and none may arrive after
 * stopping.
 */
using System.Linq;
using System.Threading;
using Melmeno.Common.Enums;
using Melmeno.Common.Maths;
using Melmeno.Common.SettingsData;
using Melmeno.Common.USMData;
using Melmeno.SimulatorModel;
using Xunit;

namespace Melmeno.Tests.Live
{
    public class MSimulatorTests
    {
        [Fact]
        public void PublishesControlsParametersAndHealthyObservationsUntilStopped()
        {
            var settings = new Settings { SelectedPort = "SIMULATOR" };
            var model = new MSimulator(settings);
            var recorder = new MeterDataRecorder(model);

            model.ConnectionStart();
            bool observed = recorder.WaitForObservations(2, 10000);
            model.ConnectionStop();
            // Only one IssEngineDisconnected may be published, so the second stop must not report
            // again.
            model.ConnectionStop();

            Assert.True(observed, "no observations within 10 s");
            var events = recorder.Events;
            Assert.Equal("SIMULATOR:4800,n,8,1", Assert.IsType<UsControl>(events[0]).DeviceComSetting);
            var parameters = Assert.IsType<UsParameters>(events[1]);
            Assert.Equal(EProcessResult.IssEngineParametersArrived, events[2]);
            Assert.Equal(parameters.NumPaths, parameters.PathLengths.Count);
            Assert.Single(events.OfType<UsParameters>());
            Assert.Equal(EProcessResult.IssEngineDisconnected, events.Last());
            Assert.Single(events.OfType<EProcessResult>(), r => r == EProcessResult.IssEngineDisconnected);

            var observations = events.OfType<UsObservation>().ToList();
            // Distinct objects show that each tick publishes a new observation instead of reusing
            // one.
            Assert.NotSame(observations[0], observations[1]);
            foreach (UsObservation o in observations)
            {
                // Take limits the speeds to the meter's paths, so the mean used for each ratio
                // covers only those entries.
                double[] vos = o.SpeedOfSound.Take(parameters.NumPaths).ToArray();
                for (int i = 0; i < parameters.NumPaths; i++)
                {
                    // Each path's efficiency must lie between the PathPerformance threshold and
                    // 100 %, and its speed-of-sound ratio to the mean must be within
                    // VOSFPRatioLimit percent of 1.
                    Assert.InRange(UsCalculations.CalculatePathEfficiency(o.ValidSamples[i], o.SampRate), settings.PathPerformance, 100);
                    Assert.InRange(UsCalculations.CalculateVOSGraphical(vos, i), 1 - settings.VOSFPRatioLimit / 100, 1 + settings.VOSFPRatioLimit / 100);
                }
            }

            int afterStop = recorder.Observations;
            Thread.Sleep(2500);
            Assert.Equal(afterStop, recorder.Observations);
        }
    }
}
