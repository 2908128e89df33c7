using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Melmeno.Common.Enums;
using Melmeno.Common.USMData;

namespace Melmeno.Common.Maths
{
    /// <summary>
    /// Figures derived from a meter's configuration and readings: path layout, path efficiency,
    /// deviations, gain ratios, swirl angle, asymmetry and turbulence. Percentages are returned in
    /// percent (0..100), angles in degrees.
    /// </summary>
    public static class UsCalculations
    {
        /// <summary>
        /// The order in which paths are shown on the charts: path 1 first, one entry per path.
        /// </summary>
        /// <param name="numPaths">Number of paths of the meter.</param>
        /// <returns>Zero-based path indices 0..numPaths-1.</returns>
        public static List<int> GetDisplayOrder(int numPaths)
        {
            return Enumerable.Range(0, Math.Max(numPaths, 0)).ToList();
        }

        /// <summary>
        /// Builds one path per meter path, named "Path 1".."Path n", with its angle and length and
        /// the path type from <see cref="GetSwirlPaths"/> (by meter type, else by path count).
        /// A path without an angle or length in the lists gets 0.
        /// </summary>
        /// <param name="angles">Beam angles in degrees, in path order.</param>
        /// <param name="lengths">Path lengths, in path order.</param>
        /// <param name="numPaths">Number of paths.</param>
        /// <param name="meterType">Meter type (instrument type code).</param>
        /// <returns>The paths.</returns>
        public static List<UsPath> GetPaths(IList<double> angles, IList<double> lengths, ushort numPaths, ushort meterType)
        {
            int[] swirl = GetSwirlPaths(meterType);
            if (swirl.Length == 0 && GetAxialPaths(meterType).Length == 0)
                swirl = GetSwirlPaths(numPaths, true);

            var paths = new List<UsPath>();
            for (int i = 0; i < numPaths; i++)
            {
                paths.Add(new UsPath
                {
                    Name = "Path " + (i + 1),
                    PathType = swirl.Contains(i) ? EPathType.Swirl : EPathType.Axial,
                    Angle = angles != null && i < angles.Count ? angles[i] : 0,
                    Length = lengths != null && i < lengths.Count ? lengths[i] : 0
                });
            }
            return paths;
        }

        /// <summary>
        /// The meter name shown for a meter type. The code holds no table of type names, so the
        /// name is the type code itself.
        /// </summary>
        /// <param name="meterType">Meter type (instrument type code).</param>
        /// <returns>The name shown for it.</returns>
        public static string GetMeterName(ushort meterType)
        {
            return meterType.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Mean beam angle of the swirl paths, in degrees; 0 when the meter has no swirl path.
        /// </summary>
        /// <param name="paths">The meter's paths.</param>
        /// <returns>The mean swirl path angle.</returns>
        public static double CalculateSwirlPathAngleAverage(List<UsPath> paths)
        {
            var angles = paths.Where(p => p.PathType == EPathType.Swirl).Select(p => p.Angle).ToArray();
            return angles.Length == 0 ? 0 : angles.Average();
        }

        /// <summary>
        /// The swirl factor of the mean swirl path angle: tan(angle). A swirl path sees the
        /// tangential velocity multiplied by this factor on top of the axial one.
        /// </summary>
        /// <param name="swirlAvg">Mean swirl path angle in degrees.</param>
        /// <returns>tan(swirlAvg).</returns>
        public static double CalculateSwirlAux(double swirlAvg)
        {
            return Math.Tan(swirlAvg * Math.PI / 180.0);
        }

        /// <summary>
        /// Meter factor in pulses per volume unit: the full-scale frequency (pulses per second)
        /// times 3600, divided by the full-scale flow (volume per hour). 0 when the full-scale flow
        /// is 0.
        /// </summary>
        /// <param name="freqOutHighValue">Flow at the upper frequency limit, per hour.</param>
        /// <param name="freqOutHighFreq">Upper frequency limit in Hz.</param>
        /// <returns>Pulses per volume unit.</returns>
        public static double CalculateMeterFactor(double freqOutHighValue, double freqOutHighFreq)
        {
            return freqOutHighValue == 0 ? 0 : freqOutHighFreq * 3600.0 / freqOutHighValue;
        }

        /// <summary>
        /// Path efficiency: valid samples in percent of the sample rate; 0 when the rate is 0.
        /// </summary>
        /// <param name="validSamples">Valid samples of the path.</param>
        /// <param name="sampRate">Samples taken (sample rate).</param>
        /// <returns>Efficiency in percent.</returns>
        public static double CalculatePathEfficiency(uint validSamples, uint sampRate)
        {
            return sampRate == 0 ? 0 : 100.0 * validSamples / sampRate;
        }

        /// <summary>
        /// Deviation of a path's speed of sound from the meter's, in percent of the meter's.
        /// </summary>
        /// <param name="pathVos">Speed of sound of the path.</param>
        /// <param name="meterVos">Speed of sound of the meter.</param>
        /// <returns>(pathVos - meterVos) / meterVos * 100.</returns>
        public static double CalculateDeviationVOStoVOSAvg(double pathVos, double meterVos)
        {
            return CalculateDeviation(meterVos, pathVos);
        }

        /// <summary>
        /// Deviation of a value from a reference, in percent of the reference.
        /// </summary>
        /// <param name="reference">The reference value.</param>
        /// <param name="value">The value compared with it.</param>
        /// <returns>(value - reference) / reference * 100.</returns>
        public static double CalculateDeviation(double reference, double value)
        {
            return (value - reference) / reference * 100.0;
        }

        /// <summary>
        /// Ratio of a transducer's gain limit to its gain level (compared with
        /// Limits.LimitLevelRatioAlarm and Limits.LimitLevelRatioWarning). The code holds no
        /// per-type scaling, so the meter type does not change the ratio.
        /// </summary>
        /// <param name="agcLimit">AGC limit.</param>
        /// <param name="agcLevel">AGC level.</param>
        /// <param name="meterType">Meter type.</param>
        /// <returns>agcLimit / agcLevel.</returns>
        public static double CalculateSeriesLimitLevel(uint agcLimit, uint agcLevel, ushort meterType)
        {
            return (double)agcLimit / agcLevel;
        }

        /// <summary>
        /// Swirl angle in degrees from the swirl path velocities. Swirl paths alternate in their
        /// sense of rotation (first, third, ... one way; second, fourth, ... the other), so a path
        /// sees v = u + s * w * tan(a), with u the axial velocity, w the tangential one, s = +1 or
        /// -1 and a the swirl path angle. With v1 and v2 the mean velocities of the two groups, the
        /// angle is atan((v1 - v2) / ((v1 + v2) * tan(a))). NaN with fewer than two swirl paths.
        /// </summary>
        /// <param name="swirlPathVelocities">Gas velocities of the swirl paths, in path order.</param>
        /// <param name="swirlAvg">Mean swirl path angle in degrees.</param>
        /// <returns>The swirl angle in degrees.</returns>
        public static double CalculateSwirlAngle(double[] swirlPathVelocities, double swirlAvg)
        {
            if (swirlPathVelocities.Length < 2)
                return double.NaN;
            double v1 = swirlPathVelocities.Where((v, i) => i % 2 == 0).Average();
            double v2 = swirlPathVelocities.Where((v, i) => i % 2 == 1).Average();
            return Math.Atan((v1 - v2) / ((v1 + v2) * CalculateSwirlAux(swirlAvg))) * 180.0 / Math.PI;
        }

        /// <summary>
        /// Asymmetry of the axial profile: (sum of the first half of the axial paths - sum of the
        /// second half) / (sum of both halves). With an odd count the middle path is left out.
        /// 0 for a symmetric profile; NaN with fewer than two axial paths.
        /// </summary>
        /// <param name="numPaths">Number of paths of the meter (all types).</param>
        /// <param name="axialPathVelocities">Gas velocities of the axial paths, in path order.</param>
        /// <returns>The asymmetry as a ratio.</returns>
        public static double CalculateAsymmetry(uint numPaths, double[] axialPathVelocities)
        {
            int half = axialPathVelocities.Length / 2;
            if (numPaths < 2 || half == 0)
                return double.NaN;
            double first = axialPathVelocities.Take(half).Sum();
            double second = axialPathVelocities.Skip(axialPathVelocities.Length - half).Sum();
            return (first - second) / (first + second);
        }

        /// <summary>
        /// A path's speed of sound relative to the mean of all paths (1 when equal).
        /// </summary>
        /// <param name="pathVos">Speed of sound of every path.</param>
        /// <param name="pathIndex">Zero-based index of the path.</param>
        /// <returns>pathVos[pathIndex] / mean(pathVos).</returns>
        public static double CalculateVOSGraphical(double[] pathVos, int pathIndex)
        {
            return pathVos[pathIndex] / pathVos.Average();
        }

        /// <summary>
        /// Turbulence of a path: the standard deviation of its consecutive velocities in percent of
        /// their mean magnitude; 0 for fewer than two values or a zero mean.
        /// </summary>
        /// <param name="velocities">Consecutive gas velocities of one path.</param>
        /// <returns>Turbulence in percent.</returns>
        public static double CalculateTurbulence(double[] velocities)
        {
            if (velocities.Length < 2)
                return 0;
            double mean = velocities.Average();
            if (mean == 0)
                return 0;
            double variance = velocities.Sum(v => (v - mean) * (v - mean)) / velocities.Length;
            return Math.Sqrt(variance) / Math.Abs(mean) * 100.0;
        }

        /// <summary>
        /// Zero-based indices of the swirl paths. The code holds no table of path layouts per
        /// meter type, so by meter type (byPathCount false) the layout is unknown and the array is
        /// empty; callers then ask by path count. By path count (byPathCount true) the default
        /// layout alternates, starting with an axial path: the odd indices (paths 2, 4, ...) are
        /// swirl paths and the even ones (paths 1, 3, 5) axial paths.
        /// </summary>
        /// <param name="meterTypeOrPathCount">Meter type, or path count when byPathCount is true.</param>
        /// <param name="byPathCount">True to use the default layout for a path count.</param>
        /// <returns>The swirl path indices.</returns>
        public static int[] GetSwirlPaths(int meterTypeOrPathCount, bool byPathCount = false)
        {
            return GetDefaultLayout(meterTypeOrPathCount, byPathCount, 1);
        }

        /// <summary>
        /// Zero-based indices of the axial paths, by the rule of <see cref="GetSwirlPaths"/>:
        /// empty by meter type; by path count the even indices (paths 1, 3, 5).
        /// </summary>
        /// <param name="meterTypeOrPathCount">Meter type, or path count when byPathCount is true.</param>
        /// <param name="byPathCount">True to use the default layout for a path count.</param>
        /// <returns>The axial path indices.</returns>
        public static int[] GetAxialPaths(int meterTypeOrPathCount, bool byPathCount = false)
        {
            return GetDefaultLayout(meterTypeOrPathCount, byPathCount, 0);
        }

        private static int[] GetDefaultLayout(int meterTypeOrPathCount, bool byPathCount, int parity)
        {
            if (!byPathCount)
                return new int[0];
            return Enumerable.Range(0, Math.Max(meterTypeOrPathCount, 0)).Where(i => i % 2 == parity).ToArray();
        }
    }
}
