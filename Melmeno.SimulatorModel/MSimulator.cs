namespace Melmeno.SimulatorModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Melmeno.Common.DebugLog;
    using Melmeno.Common.Enums;
    using Melmeno.Common.Maths;
    using Melmeno.Common.SettingsData;
    using Melmeno.Common.USMData;
    using Melmeno.ModelInterface;
    using Timer = System.Timers.Timer;

    /// <summary>
    /// A simulated meter, chosen with the port "SIMULATOR": it publishes the controls, then on the
    /// first tick one parameter set, and every UpdateRate seconds a new reading of a healthy 5-path
    /// meter (400 m/s speed of sound, 5 m/s gas velocity in a 0.3 m line at 5000 kPa and 288.15 K),
    /// in the unit of the settings. The readings vary slightly from tick to tick.
    /// </summary>
    public class MSimulator : ICollectMeterData
    {
        #region constants

        private const ushort NumPaths = 5;
        private const ushort MeterType = 12;
        private const double Diameter = 0.3;
        private const double SpeedOfSound = 400.0;
        private const double GasVelocity = 5.0;
        private const double Pressure = 5000.0;
        private const double Temperature = 288.15;
        private const uint SampleRate = 10;

        /// <summary>
        /// Paths 1..5 with their types as UsCalculations lays them out for this meter.
        /// </summary>
        private static readonly List<UsPath> Layout =
            UsCalculations.GetPaths(new List<double>(), new List<double>(), NumPaths, MeterType);
        #endregion

        #region class variables

        private readonly object mSync = new object();
        private readonly Settings mAppliedSetting;
        private Timer mTimer;
        private bool mParametersSent;
        private long mInterval;
        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MSimulator"/> class.
        /// </summary>
        /// <param name="appliedSettings">The applied settings.</param>
        public MSimulator(Settings appliedSettings)
        {
            this.mAppliedSetting = appliedSettings;
            this.LogFileName = string.Empty;
        }
        #endregion

        #region properties and events

        /// <inheritdoc/>
        public string LogFileName { get; set; }

        /// <inheritdoc/>
        public event Action<UsParameters> ParametersArrived;

        /// <inheritdoc/>
        public event Action<UsObservation> ObservationArrived;

        /// <inheritdoc/>
        public event Action<UsControl> ControlsArrived;

        /// <inheritdoc/>
        public event Action<EProcessResult> Result;
        #endregion

        #region public members

        /// <summary>
        /// Publishes the controls and starts the timer whose first tick publishes the parameters.
        /// </summary>
        public void ConnectionStart()
        {
            try
            {
                lock (this.mSync)
                {
                    if (this.mTimer != null)
                        return;
                    Settings settings = this.mAppliedSetting;
                    char parity = string.IsNullOrEmpty(settings.ParityChar) ? 'n' : char.ToLowerInvariant(settings.ParityChar[0]);
                    this.ControlsArrived?.Invoke(new UsControl
                    {
                        DeviceComSetting = FormattableString.Invariant($"{settings.SelectedPort}:{settings.BaudRate},{parity},{settings.DataBits},{settings.SelectedStopBits}"),
                        DeviceProtocol = "Simulator",
                        DeviceStatus = "Running",
                        DeviceOptions = "deviceaddress=" + settings.DeviceId.ToString(CultureInfo.InvariantCulture)
                    });
                    this.mParametersSent = false;
                    this.mTimer = new Timer(Math.Max(1, settings.UpdateRate) * 1000.0);
                    this.mTimer.Elapsed += (sender, e) => this.Tick();
                    this.mTimer.Start();
                }
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        /// <summary>
        /// Stops the timer and publishes IssEngineDisconnected; does nothing when not running.
        /// </summary>
        public void ConnectionStop()
        {
            try
            {
                Timer timer;
                // Taken under the lock, so a tick that is publishing finishes first and no later
                // tick publishes anything.
                lock (this.mSync)
                {
                    timer = this.mTimer;
                    this.mTimer = null;
                }
                if (timer == null)
                    return;
                timer.Stop();
                timer.Dispose();
                this.Result?.Invoke(EProcessResult.IssEngineDisconnected);
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        /// <summary>
        /// The simulator has no communication to show.
        /// </summary>
        public void ShowCommView()
        {
        }
        #endregion

        #region private members

        private void Tick()
        {
            try
            {
                lock (this.mSync)
                {
                    if (this.mTimer == null)
                        return;
                    if (!this.mParametersSent)
                    {
                        this.mParametersSent = true;
                        this.ParametersArrived?.Invoke(this.MakeParameters());
                        this.Result?.Invoke(EProcessResult.IssEngineParametersArrived);
                    }
                    this.ObservationArrived?.Invoke(this.MakeObservation(this.mInterval++));
                }
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
            }
        }

        private UsParameters MakeParameters()
        {
            var parameters = new UsParameters
            {
                Unit = this.mAppliedSetting.Unit,
                NumPaths = NumPaths,
                MeterType = MeterType,
                DetThreshold = 150,
                DetCriterion = 3,
                SerialNumber = 1,
                SoftwareVersion = "Simulator",
                IdString = "SIMULATOR",
                Diameter = this.ToUnit(Diameter, EMeasurementTypes.Length),
                VosLowLimit = this.ToUnit(250, EMeasurementTypes.Velocity),
                VosHighLimit = this.ToUnit(500, EMeasurementTypes.Velocity),
                GasVelocityLowLimit = this.ToUnit(-40, EMeasurementTypes.Velocity),
                GasVelocityHighLimit = this.ToUnit(40, EMeasurementTypes.Velocity),
                SampleRateSet = SampleRate,
                PulseLength = 12,
                Density = this.ToUnit(40, EMeasurementTypes.Density),
                Viscosity = this.ToUnit(1.1E-05, EMeasurementTypes.Viscosity),
                Adjust = 1,
                LowCutMode = 1,
                Threshold = this.ToUnit(0.05, EMeasurementTypes.Velocity),
                CurrOutSelect = 1,
                CurrOutLowCurrent = 4,
                CurrOutHighCurrent = 20,
                CurrOutErrorCurrent = 3.6,
                CurrOutHighValue = 2500,
                FreqOutSelect = 1,
                FreqOutHighFreq = 1000,
                FreqOutHighValue = this.ToUnit(2500, EMeasurementTypes.Flow),
                PulseHigh = 10,
                PulseLow = 10,
                NumPulse = 8,
                NumBurst = 1,
                NumMultipleBurst = 1
            };
            foreach (UsPath path in Layout)
            {
                parameters.PathAngles.Add(60);
                parameters.PathLengths.Add(this.ToUnit(path.PathType == EPathType.Swirl ? 0.6928 : 0.3464, EMeasurementTypes.Length));
            }
            for (int i = 0; i < parameters.TimingConstants.Count; i++)
                parameters.TimingConstants[i] = (uint)(3000 - 1000 * i);
            for (int i = 0; i < parameters.AxialProfiles.Count; i++)
            {
                parameters.AxialProfiles[i] = 1;
                parameters.SwirlProfiles[i] = 1;
                parameters.Coefficients[i, 0] = 1;
            }
            return parameters;
        }

        /// <summary>
        /// A reading: every path sees all samples, gains well inside their limits, the speed of
        /// sound within 0.05 % of the mean on every path, and the path gas velocities at the
        /// ratios that the settings expect of axial paths and of the first and second swirl path.
        /// </summary>
        private UsObservation MakeObservation(long interval)
        {
            double gasVelocity = GasVelocity * (1 + 0.002 * Math.Sin(0.7 * interval));
            double lineFlow = gasVelocity * Math.PI * Diameter * Diameter / 4 * 3600;
            var observation = new UsObservation(NumPaths)
            {
                Date = DateTime.Now,
                Interval = interval,
                SampRate = SampleRate,
                GasVel = this.ToUnit(gasVelocity, EMeasurementTypes.Velocity),
                LVFR = this.ToUnit(lineFlow, EMeasurementTypes.Flow),
                BFR = this.ToUnit(lineFlow * Pressure / 101.325 * 288.15 / Temperature, EMeasurementTypes.Flow),
                PT = this.ToUnit(Pressure, EMeasurementTypes.Pressure),
                TT = this.ToUnit(Temperature, EMeasurementTypes.Temperature)
            };
            int swirlPaths = 0;
            for (int i = 0; i < NumPaths; i++)
            {
                bool swirl = Layout[i].PathType == EPathType.Swirl;
                double ratio = !swirl ? this.mAppliedSetting.AxialVOGRatioValue
                    : ++swirlPaths < 2 ? this.mAppliedSetting.SwirlVOGRatioValue1 : this.mAppliedSetting.SwirlVOGRatioValue2;
                observation.ValidSamples[i] = SampleRate;
                observation.AGCLevelA[i] = observation.AGCLevelB[i] = swirl ? 1300u : 1200u;
                observation.AGCLimitA[i] = observation.AGCLimitB[i] = 4000;
                observation.SpeedOfSound[i] = this.ToUnit(SpeedOfSound * (1 + 0.0005 * Math.Sin(interval + i)), EMeasurementTypes.Velocity);
                observation.GasVelocity[i] = observation.GasVel * ratio;
            }
            observation.SpdOfSnd = observation.SpeedOfSound.Take(NumPaths).Average();
            return observation;
        }

        /// <summary>
        /// Converts a value in the meter's own (metric) units to the unit of the settings.
        /// </summary>
        private double ToUnit(double value, EMeasurementTypes type)
        {
            return this.mAppliedSetting.Unit == EMeasurementUnits.Metric
                ? value
                : UnitConverter.Switch(value, this.mAppliedSetting.Unit, type);
        }
        #endregion
    }
}
