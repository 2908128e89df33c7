// STAND-IN (ISSLib, see Tag.cs): device definitions, and a simulated meter in place of the real
// device and its protocol drivers. Once started it scans every tag of its register map on one
// thread, one tag at a time, path count first, with the values of a healthy 5-path meter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ISSLib.Tag;

namespace ISSLib.Devices
{
    /// <summary>
    /// How to reach one device: protocol, name, address and serial settings.
    /// </summary>
    public class DeviceDefinition
    {
        public string Protocol { get; set; }
        public string DeviceName { get; set; }
        public int DeviceId { get; set; }
        public string Options { get; set; }
        public string Settings { get; set; }
    }

    /// <summary>
    /// The devices the engine talks to.
    /// </summary>
    public class DeviceDefinitionList : List<DeviceDefinition>
    {
    }

    /// <summary>
    /// One device on the engine: scans the tags of a tag list from its meter on a thread of its
    /// own until stopped.
    /// </summary>
    public class Device
    {
        private const int ScanPauseMs = 200;
        private readonly ManualResetEvent stopRequested = new ManualResetEvent(false);
        private Thread scanThread;

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="definition">How to reach the device.</param>
        public Device(DeviceDefinition definition)
        {
            this.DeviceDefinition = definition;
        }

        /// <summary>
        /// Gets how to reach the device.
        /// </summary>
        public DeviceDefinition DeviceDefinition { get; }

        /// <summary>
        /// Starts scanning: each cycle reads every register of the meter that the tag list holds,
        /// stores value and scan time in the tag, which then raises its change event.
        /// </summary>
        /// <param name="tags">The tags to fill.</param>
        public void Start(TagList tags)
        {
            if (this.scanThread != null)
                return;
            this.stopRequested.Reset();
            var registers = SimulatedMeter.Registers(this.DeviceDefinition);
            this.scanThread = new Thread(() =>
            {
                for (long cycle = 0; !this.stopRequested.WaitOne(cycle == 0 ? 0 : ScanPauseMs); cycle++)
                {
                    foreach (var register in registers)
                    {
                        IssTag tag = tags?[register.Key];
                        if (tag != null && !this.stopRequested.WaitOne(0))
                            tag.Update(register.Value(cycle), DateTime.Now);
                    }
                }
            }) { IsBackground = true, Name = "ISSLib scan " + this.DeviceDefinition.DeviceName };
            this.scanThread.Start();
        }

        /// <summary>
        /// Stops scanning and waits for the scan in progress to end.
        /// </summary>
        public void Stop()
        {
            Thread thread = this.scanThread;
            this.scanThread = null;
            this.stopRequested.Set();
            if (thread != null && thread != Thread.CurrentThread)
                thread.Join(5000);
        }
    }

    /// <summary>
    /// The register map of the simulated meter: a healthy 5-path meter of type 12 (paths 1, 3 and
    /// 5 axial, 2 and 4 swirl) in a 0.3 m line, 400 m/s speed of sound, 5 m/s gas velocity, in the
    /// meter's own units (m, m/s, m3/h, kPa, K). Readings vary slightly from cycle to cycle.
    /// </summary>
    internal static class SimulatedMeter
    {
        private const int MeterType = 12;
        private const int Paths = 5;
        private const double Diameter = 0.3;
        private const double SpeedOfSound = 400.0;
        private const double GasVelocity = 5.0;

        /// <summary>
        /// Gets the register names, in scan order.
        /// </summary>
        internal static IEnumerable<string> TagNames
        {
            get { return Registers(new DeviceDefinition()).Select(r => r.Key); }
        }

        /// <summary>
        /// The registers in scan order, path count first, each with its reading for a scan cycle.
        /// </summary>
        /// <param name="device">The device definition that the engine tags report.</param>
        internal static List<KeyValuePair<string, Func<long, object>>> Registers(DeviceDefinition device)
        {
            var map = new List<KeyValuePair<string, Func<long, object>>>();
            Action<string, Func<long, object>> add = (name, read) => map.Add(new KeyValuePair<string, Func<long, object>>(name, read));
            Action<string, object> fixedValue = (name, value) => add(name, c => value);

            fixedValue("US_NumPaths", (ushort)Paths);
            fixedValue("US_NumPathsUF", (ushort)Paths);
            fixedValue("US_Type", (ushort)MeterType);

            add("DEVICE_US1_COMSETTING", c => device.Settings);
            add("DEVICE_US1_PROTOCOL", c => device.Protocol);
            fixedValue("DEVICE_US1_START", 1);
            fixedValue("DEVICE_US1_STOP", 0);
            fixedValue("DEVICE_US1_STATUS", "Running");
            add("DEVICE_US1_OPTIONS", c => device.Options);
            fixedValue("ENGINE_RESTART", 0);
            fixedValue("ENGINE_EXIT", 0);
            fixedValue("COMM_START", 1);
            fixedValue("COMM_STOP", 0);
            fixedValue("COMM_STATUS", "Running");
            fixedValue("SYSTEM_NAME", Environment.MachineName);
            add("SYSTEM_TIME", c => DateTime.Now.ToString("s"));
            fixedValue("SYSTEM_ID", 1);

            fixedValue("US_Control", 0u);
            fixedValue("US_DetThreshold", 1.5);
            fixedValue("US_DetCriterion", 3u);
            fixedValue("US_OptocouplerControl", 0u);
            fixedValue("US_MiscellaneousControl", 0u);
            fixedValue("US_SerialNumber", 20240001UL);
            fixedValue("US_SoftwareVersion", "3.10\0\0\0\0");
            fixedValue("US_IdString", "SIMULATED METER\0");
            fixedValue("US_Diameter", Diameter);
            for (int p = 1; p <= Paths; p++)
                fixedValue("US_PathLength0" + p, IsSwirl(p) ? 0.6928 : 0.3464);
            for (int p = 1; p <= Paths; p++)
                fixedValue("US_PathAngle0" + p, 60.0);
            fixedValue("US_VosLowLimit", 250.0);
            fixedValue("US_VosHighLimit", 500.0);
            fixedValue("US_GasVelocityLowLimit", -40.0);
            fixedValue("US_GasVelocityHighLimit", 40.0);
            fixedValue("US_SampleRateSet", 10u);
            for (int i = 1; i <= 3; i++)
                fixedValue("US_TimingConstant" + i, (uint)(4000 - 1000 * i));
            fixedValue("US_PulsLength", 12u);
            fixedValue("US_Density", 40.0);
            fixedValue("US_Viscosity", 1.1E-05);
            for (int i = 1; i <= 6; i++)
                fixedValue("US_AxialProfile" + i, 1.0);
            for (int i = 1; i <= 6; i++)
                fixedValue("US_SwirlProfile" + i, 1.0);
            for (int g = 1; g <= 6; g++)
                for (int i = 1; i <= 4; i++)
                    fixedValue("US_Coefficient" + g + "_" + i, i == 1 ? 1.0 : 0.0);
            fixedValue("US_Adjust", 1.0);
            fixedValue("US_LowCutMode", 1);
            fixedValue("US_Threshold", 0.05);
            fixedValue("US_CurrOutSelect", 1);
            fixedValue("US_CurrOutLowCutEnable", 0);
            fixedValue("US_CurrOutLowCurrent", 4.0);
            fixedValue("US_CurrOutHighCurrent", 20.0);
            fixedValue("US_CurrOutErrorCurrent", 3.6);
            fixedValue("US_CurrOutLowValue", 0.0);
            fixedValue("US_CurrOutHighValue", 2500.0);
            fixedValue("US_CurrLowCutValue", 0.0);
            fixedValue("US_FreqOutSelect", 1);
            fixedValue("US_FreqOutLowCutEnable", 0);
            fixedValue("US_FreqOutLowFreq", 0.0);
            fixedValue("US_FreqOutHighFreq", 1000.0);
            fixedValue("US_FreqOutErrFreq", 0.0);
            fixedValue("US_FreqOutLowValue", 0.0);
            fixedValue("US_FreqOutHighValue", 2500.0);
            fixedValue("US_FreqOutLowCutValue", 0.0);
            fixedValue("US_ConfigCheckSum", 0x5A3C);
            fixedValue("US_PulseHigh", 10);
            fixedValue("US_PulseLow", 10);
            fixedValue("US_NumPulse", 8);
            fixedValue("US_TRepStart", 0);
            fixedValue("US_TRepStop", 0);
            fixedValue("US_NumBurst", 1);
            fixedValue("US_NumMultipleBurst", 1);
            fixedValue("US_SubstitutionMode", 0);
            for (int i = 1; i <= 3; i++)
                fixedValue("US_SubstitutionParameter" + i, 0.0);
            // The last parameter tag; it repeats US_Type.
            fixedValue("US_TypeUF", (ushort)MeterType);

            // Readings: every path sees all samples, gains well inside their limits, the speed of
            // sound within 0.05 % of the mean on every path, axial paths 1.0456 and swirl paths
            // 0.995 times the meter's gas velocity.
            fixedValue("US_SampRate", 10u);
            for (int p = 1; p <= Paths; p++)
                fixedValue("US_ValSamples" + p + "1", 10u);
            foreach (string gain in new[] { "US_AGClevelA", "US_AGClevelB" })
                for (int p = 1; p <= Paths; p++)
                    fixedValue(gain + p + "1", IsSwirl(p) ? 1300u : 1200u);
            foreach (string gain in new[] { "US_AGClimitA", "US_AGClimitB" })
                for (int p = 1; p <= Paths; p++)
                    fixedValue(gain + p + "1", 4000u);
            add("US_SpdOfSnd", c => Enumerable.Range(1, Paths).Average(p => PathSpeedOfSound(p, c)));
            add("US_GasVel", c => MeterGasVelocity(c));
            for (int p = 1; p <= Paths; p++)
            {
                int path = p;
                add("US_Cpp" + p + "1", c => PathSpeedOfSound(path, c));
            }
            for (int p = 1; p <= Paths; p++)
            {
                int path = p;
                add("US_Vpp" + p + "1", c => MeterGasVelocity(c) * (IsSwirl(path) ? 0.995 : 1.0456));
            }
            for (int p = 1; p <= Paths; p++)
                fixedValue("US_DiagBits" + p + "1", 0u);
            for (int p = 1; p <= Paths; p++)
                fixedValue("US_Eff" + p + "1", 100.0);
            add("US_LVFR", c => LineFlow(c));
            add("US_BFR", c => LineFlow(c) * 50.0);
            fixedValue("US_PT", 5000.0);
            fixedValue("US_TT", 288.15);
            fixedValue("US_AccVF_F", 0.0);
            fixedValue("US_AccErrVF_F", 0.0);
            fixedValue("US_AccVF_R", 0.0);
            fixedValue("US_AccErrVF_R", 0.0);
            add("US_Interval", c => c);
            fixedValue("US_Stability", 0);
            fixedValue("US_Tspare", 0.0);
            return map;
        }

        private static bool IsSwirl(int path)
        {
            return path % 2 == 0;
        }

        private static double PathSpeedOfSound(int path, long cycle)
        {
            return SpeedOfSound * (1 + 0.0005 * Math.Sin(cycle + path));
        }

        private static double MeterGasVelocity(long cycle)
        {
            return GasVelocity * (1 + 0.002 * Math.Sin(0.7 * cycle));
        }

        private static double LineFlow(long cycle)
        {
            return MeterGasVelocity(cycle) * Math.PI * Diameter * Diameter / 4 * 3600;
        }
    }
}
