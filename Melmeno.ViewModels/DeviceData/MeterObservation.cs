/*
 * Builds a display-ready snapshot of one ultrasonic meter reading. The constructor copies the
 * meter-level values from a UsObservation, then turns the observation's per-path arrays into one
 * UsPathData per path, taking each path's name and type from the same index of
 * meterParameters.Paths. Once all paths exist, it works out meter-wide averages, the swirl angle,
 * asymmetry and axial-versus-swirl group figures. A second pass over the paths then fills in the
 * values that depend on those averages. Finally it sets alarm bands around the meter's speed of
 * sound and gas velocity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melmeno.Common.USMData;
using Melmeno.Common.ProcessData;
using Melmeno.Common.DebugLog;
using Melmeno.Common.Enums;
using Melmeno.Common.Maths;
using Melmeno.Common.Constants;

namespace Melmeno.ViewModels.DeviceData
{
    public class MeterObservation
    {
        #region private fields

        private ushort _numPaths;
        private uint _sampRate;
        private double _spdOfSnd;
        private double _gasVel;
        private double _BFR;
        private double _LVFR;
        private double _PT;
        private double _TT;
        private double _AccVF_F;
        private double _AccErrVF_F;
        private double _AccVF_R;
        private double _AccErrVF_R;
        private long _interval;
        private int _stability;
        private double _tSpare;
        private double _swirlAngle;
        private DateTime _observationTime;
        /// <summary>
        /// Worked out from the swirl-path gas velocities in the constructor, unlike _swirlAngle,
        /// which is copied from the observation.
        /// </summary>
        private double _swirlAngleCalculated;
        private double _asymmetry; // asymmetry
        private double _avgEfficiency; // efficiency
        private double _avgVOSRatio; // VOS
        private double _avgSeriesLimitLevelRatio; // len_level
        private double _avgVOSSwirlPaths;
        private double _avgVOSAxialPaths;
        private double _avgVOGSwirlPaths;
        private double _avgVOGAxialPaths;
        private double _ratioVOSAxialToVOSSwirl;
        private double _ratioVOSSwirlToVOSAxial;
        private double _ratioVOGAxialToVOGSwirl;
        private double _ratioVOGSwirlToVOGAxial;
        private double _deviationAxialToSwirlPaths;

        /// <summary>
        /// These four bands are set only at the end of the constructor, so they stay 0 when the
        /// observation has no paths.
        /// </summary>
        private double _maxVelocityOfSound;
        private double _minVelocityOfSound;
        private double _maxVelocityOfGas;
        private double _minVelocityOfGas;
        private double _ratioVOSMeasuredvsVOSCalculated;
        /// <summary>
        /// Entry i belongs to path i: it matches index i of meterParameters.Paths and of every
        /// per-path array in the observation.
        /// </summary>
        private List<UsPathData> _pathData;
        #endregion

        #region public properties
        public ushort NumPaths { get => _numPaths; set => _numPaths = value; }
        public uint SampRate { get => _sampRate; set => _sampRate = value; }
        public double SpdOfSnd { get => _spdOfSnd; set => _spdOfSnd = value; }
        public double GasVel { get => _gasVel; set => _gasVel = value; }
        public double BFR { get => _BFR; set => _BFR = value; }

        public double LVFR { get => _LVFR; set => _LVFR = value; }
        public double PT { get => _PT; set => _PT = value; }
        public double TT { get => _TT; set => _TT = value; }
        public double AccVF_F { get => _AccVF_F; set => _AccVF_F = value; }
        public double AccErrVF_F { get => _AccErrVF_F; set => _AccErrVF_F = value; }
        public double AccVF_R { get => _AccVF_R; set => _AccVF_R = value; }
        public double AccErrVF_R { get => _AccErrVF_R; set => _AccErrVF_R = value; }
        public long Interval { get => _interval; set => _interval = value; }
        public int Stability { get => _stability; set => _stability = value; }
        public double Tspare { get => _tSpare; set => _tSpare = value; }
        public double SwirlAngle { get => _swirlAngle; set => _swirlAngle = value; }

        public DateTime ObservationTime { get => _observationTime; set => _observationTime = value; }

        public double SwirlAngleCalculated { get => _swirlAngleCalculated; set => _swirlAngleCalculated = value; }
        public double Asymmetry { get => _asymmetry; set => _asymmetry = value; }
        public double AvgEfficiency { get => _avgEfficiency; set => _avgEfficiency = value; }
        public double AvgVOSRatio { get => _avgVOSRatio; set => _avgVOSRatio = value; }
        public double RatioVOSMeasuredvsVOSCalculated { get => _ratioVOSMeasuredvsVOSCalculated; set => _ratioVOSMeasuredvsVOSCalculated = value; }
        public double AvgSeriesLimitLevelRatio { get => _avgSeriesLimitLevelRatio; set => _avgSeriesLimitLevelRatio = value; }
        public double AvgVOSSwirlPaths { get => _avgVOSSwirlPaths; set => _avgVOSSwirlPaths = value; }
        public double AvgVOSAxialPaths { get => _avgVOSAxialPaths; set => _avgVOSAxialPaths = value; }
        public double AvgVOGSwirlPaths { get => _avgVOGSwirlPaths; set => _avgVOGSwirlPaths = value; }
        public double AvgVOGAxialPaths { get => _avgVOGAxialPaths; set => _avgVOGAxialPaths = value; }
        public double RatioVOSAxialToVOSSwirl { get => _ratioVOSAxialToVOSSwirl; set => _ratioVOSAxialToVOSSwirl = value; }
        public double RatioVOSSwirlToVOSAxial { get => _ratioVOSSwirlToVOSAxial; set => _ratioVOSSwirlToVOSAxial = value; }
        public double RatioVOGAxialToVOGSwirl { get => _ratioVOGAxialToVOGSwirl; set => _ratioVOGAxialToVOGSwirl = value; }
        public double RatioVOGSwirlToVOGAxial { get => _ratioVOGSwirlToVOGAxial; set => _ratioVOGSwirlToVOGAxial = value; }
        public double DeviationAxialToSwirlPaths { get => _deviationAxialToSwirlPaths; set => _deviationAxialToSwirlPaths = value; }

        public double MaxVelocityOfSound { get => _maxVelocityOfSound; set => _maxVelocityOfSound = value; }
        public double MinVelocityOfSound { get => _minVelocityOfSound; set => _minVelocityOfSound = value; }
        public double MaxVelocityOfGas { get => _maxVelocityOfGas; set => _maxVelocityOfGas = value; }
        public double MinVelocityOfGas { get => _minVelocityOfGas; set => _minVelocityOfGas = value; }

        /// <summary>
        /// The constructor always replaces this with a fresh list, which stays empty when NumPaths
        /// is below 1.
        /// </summary>
        public List<UsPathData> PathData { get => _pathData; set => _pathData = value; }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="usdata"></param>
        /// <param name="meterParameters"></param>
        /// <param name="processConditions"></param>
        public MeterObservation(UsObservation usdata, MeterParameters meterParameters, ProcessConditions processConditions)
        {
            // Any failure is logged and rethrown, so no half-built observation reaches the caller.
            try
            {
                this.NumPaths = usdata.NumPaths;
                this.SampRate = usdata.SampRate;
                this.SpdOfSnd = usdata.SpdOfSnd;
                this.GasVel = usdata.GasVel;
                this.BFR = usdata.BFR;
                this.LVFR = usdata.LVFR;
                this.PT = usdata.PT;
                this.TT = usdata.TT;
                this.AccVF_F = usdata.AccVF_F;
                this.AccErrVF_F = usdata.AccErrVF_F;
                this.AccVF_R = usdata.AccVF_R;
                this.AccErrVF_R = usdata.AccErrVF_R;
                this.Interval = usdata.Interval;
                this.Stability = usdata.Stability;
                this.Tspare = usdata.Tspare;
                this.SwirlAngle = usdata.SwirlAngle;
                this.ObservationTime = usdata.Date;

                this.PathData = new List<UsPathData>();

                // With no paths, the Average calls below would throw on an empty sequence, so the
                // constructor stops here, leaving every derived value at 0.
                if (this.NumPaths < 1)
                    return;

                int i;
                // Each of the observation's per-path arrays, and meterParameters.Paths, must hold
                // at least NumPaths entries; a shorter one throws IndexOutOfRangeException, which
                // is logged and rethrown.
                for (i = 0; i < this.NumPaths; i++)
                {
                    UsPathData pathsData = new UsPathData {
                        PathName = meterParameters.Paths[i].Name,
                        PathType = meterParameters.Paths[i].PathType,
                        AGCLevelA = usdata.AGCLevelA[i],
                        AGCLevelB = usdata.AGCLevelB[i],
                        AGCLimitA = usdata.AGCLimitA[i],
                        AGCLimitB = usdata.AGCLimitB[i],
                        DiagBits = usdata.DiagBits[i],
                        GasVelocity = usdata.GasVelocity[i],    // vf
                        SpeedOfSound = usdata.SpeedOfSound[i],  // vos
                        ValidSamples = usdata.ValidSamples[i],
                    };

                    // calculated fields for each path
                    pathsData.PathEfficiency = UsCalculations.CalculatePathEfficiency(pathsData.ValidSamples, this.SampRate);

                    // The path's speed of sound is passed first and the meter's overall speed of
                    // sound second.
                    pathsData.DeviationVOStoVOSAvg = UsCalculations.CalculateDeviationVOStoVOSAvg(pathsData.SpeedOfSound, this.SpdOfSnd);
                  
                    // For example, a path at 345 on a meter averaging 340 gives 345 / 340 ≈
                    // 1.0147. A meter speed of 0 gives Infinity or NaN rather than an exception,
                    // because this is double division.
                    pathsData.VOSRatio = pathsData.SpeedOfSound / this.SpdOfSnd;



                    pathsData.DeviationVOGAvgToGasVelocity = UsCalculations.CalculateDeviation(this.GasVel, pathsData.GasVelocity);
                    // For example, a path at 10.5 on a meter averaging 10 gives 1.05. As above, a
                    // meter velocity of 0 yields Infinity or NaN.
                    pathsData.VOGPathToVOGAverage = pathsData.GasVelocity / this.GasVel;

                    // For example, levels 30 and 34 give 32.
                    pathsData.AGCLevelAverage = (pathsData.AGCLevelA + pathsData.AGCLevelB) / 2.0;

                    pathsData.AGCLimitAverage = (pathsData.AGCLimitA + pathsData.AGCLimitB) / 2.0;


                    // The limit-to-level value depends on the meter type. Each side's result is
                    // stored on the path and also reused for the per-path average below.
                    double seriesLimitLevelA = UsCalculations.CalculateSeriesLimitLevel(pathsData.AGCLimitA, pathsData.AGCLevelA, meterParameters.MeterType);
                    pathsData.RatioLimitAToLevelA = seriesLimitLevelA;
                    double seriesLimitLevelB = UsCalculations.CalculateSeriesLimitLevel(pathsData.AGCLimitB, pathsData.AGCLevelB, meterParameters.MeterType);
                    pathsData.RatioLimitBToLevelB = seriesLimitLevelB;

                    // The mean of the two sides: values of 1.2 and 1.4 give 1.3.
                    pathsData.AvgAGCLimitRatio = (seriesLimitLevelA + seriesLimitLevelB) / 2.0;

                    // The path is added in index order, so the second loop can reach it again
                    // through PathData[i].
                    this.PathData.Add(pathsData);   // each path
                }

                // This is safe from the empty-sequence exception because the early return
                // guarantees at least one path.
                this.AvgEfficiency = this.PathData.Select(pd => pd.PathEfficiency).ToArray().Average();
                this.AvgVOSRatio = this.PathData.Select(pd => pd.VOSRatio).ToArray().Average();
                // Every path's A and B ratios count, equal values included.
                this.AvgSeriesLimitLevelRatio = this.PathData.Select(pd => pd.RatioLimitAToLevelA).ToArray().Concat(this.PathData.Select(pd => pd.RatioLimitBToLevelB)).ToArray().Average(); // meter level

                // swirl angle
                double swirlAngle = UsCalculations.CalculateSwirlAngle(
                    this.PathData.Where(pd => pd.PathType == EPathType.Swirl).Select(pd => pd.GasVelocity).ToArray(), 
                    meterParameters.SwirlAvg);  // meter parameters
                // Only swirl-type paths feed the swirl angle; the array is empty when the meter
                // has none.
                this.SwirlAngleCalculated = swirlAngle;

                // asymmetry
                this.Asymmetry = UsCalculations.CalculateAsymmetry(this.NumPaths, this.PathData.Where(pd => pd.PathType == EPathType.Axial).Select(pd => pd.GasVelocity).ToArray());

                // The meter's measured speed of sound over the AGA 10 calculated one.
                this.RatioVOSMeasuredvsVOSCalculated = this.SpdOfSnd / processConditions.AGA10VOS;

                // A meter with no axial or no swirl paths has no average for that group: NaN, and
                // so are the ratios and the deviation between the groups.
                this.AvgVOSAxialPaths = this.PathData.Where(pd => pd.PathType == EPathType.Axial).Select(pd => pd.SpeedOfSound).DefaultIfEmpty(double.NaN).Average();
                // Swirl paths are selected in the same way as axial paths on the line above, but
                // by EPathType.Swirl.
                this.AvgVOSSwirlPaths = this.PathData.Where(pd => pd.PathType == EPathType.Swirl).Select(pd => pd.SpeedOfSound).DefaultIfEmpty(double.NaN).Average();
                this.AvgVOGAxialPaths = this.PathData.Where(pd => pd.PathType == EPathType.Axial).Select(pd => pd.GasVelocity).DefaultIfEmpty(double.NaN).Average();
                this.AvgVOGSwirlPaths = this.PathData.Where(pd => pd.PathType == EPathType.Swirl).Select(pd => pd.GasVelocity).DefaultIfEmpty(double.NaN).Average();

                // These four lines form reciprocal pairs. For example, an axial average of 340 and
                // a swirl average of 342 give 0.99415 and 1.00588.
                this.RatioVOSAxialToVOSSwirl = this.AvgVOSAxialPaths / this.AvgVOSSwirlPaths;
                this.RatioVOSSwirlToVOSAxial = this.AvgVOSSwirlPaths / this.AvgVOSAxialPaths;
                this.RatioVOGAxialToVOGSwirl = this.AvgVOGAxialPaths / this.AvgVOGSwirlPaths;
                this.RatioVOGSwirlToVOGAxial = this.AvgVOGSwirlPaths / this.AvgVOGAxialPaths;
                // Compares the two group gas-velocity averages, passing the swirl average first.
                this.DeviationAxialToSwirlPaths = UsCalculations.CalculateDeviation(this.AvgVOGSwirlPaths, this.AvgVOGAxialPaths);

                // This runs as a separate pass because it needs AvgVOSRatio and the complete
                // PathData list. For example, an average ratio of 1.0 and a path ratio of 1.0147
                // give a deviation of 0.0147. The full speed-of-sound array is rebuilt on each
                // iteration and passed with the path index.
                for (i = 0; i < this.NumPaths; i++)
                {
                    // assign speed of sound ratio data for each path
                    this.PathData[i].DeviationVOSminusVOSRatio = Math.Abs(this.AvgVOSRatio - this.PathData[i].VOSRatio);     // measured vs calculated speed of sound for each path
                    // assign velocity of gas results for each path
                    this.PathData[i].DeviationVOGminusVOGAverage = Math.Abs(this.PathData[i].GasVelocity - this.GasVel);     // measured vs calculated velocity of gas for each path

                    // velocity of sound at each path
                    this.PathData[i].VOSRatioGraphical = UsCalculations.CalculateVOSGraphical(this.PathData.Select(pd => pd.SpeedOfSound).ToArray(), i);
                }

                // The bands are symmetric around the meter value. With a limit of 2, for instance,
                // a speed of 340 gives a maximum of 342 and a minimum of 338.
                this.MaxVelocityOfSound = this.SpdOfSnd + Limits.SpeedOfSoundDeviationAlarm;
                this.MinVelocityOfSound = this.SpdOfSnd - Limits.SpeedOfSoundDeviationAlarm;
                // The gas-velocity band works the same way, but uses its own limit.
                this.MaxVelocityOfGas = this.GasVel + Limits.VelocityOfGasDeviationAlarm;
                this.MinVelocityOfGas = this.GasVel - Limits.VelocityOfGasDeviationAlarm;
            }
            catch (Exception e)
            {
                Logger.WriteException(e);
                // A bare throw keeps the original stack trace for the caller after logging.
                throw;
            }
        }
    }
}
