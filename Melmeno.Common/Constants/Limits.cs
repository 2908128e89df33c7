namespace Melmeno.Common.Constants
{
    /// <summary>
    /// Thresholds for the path checks. They are static readonly rather than const, so other
    /// assemblies read the value at run time instead of compiling it in.
    /// </summary>
    public static class Limits
    {
        // Velocity of gas deviation between Daniels or External VSoS limits
        public static readonly double SpeedOfSoundDeviationAlarm = 3;     // Speed of sound alarm

        // Velocity of gas deviation between Daniels or External VoG limits
        public static readonly double VelocityOfGasDeviationAlarm = 3;    // Velocity of Gas alarm

        // Valid VoS and VoG ranges
        public static readonly double MinVOSLimitMetric = 122;
        public static readonly double MaxVOSLimitMetric = 1000;

        public static readonly double MinVOGLimitMetric = -100;
        public static readonly double MaxVOGLimitMetric = 100;

        public static readonly double MinVOSLimitImperial = 400;
        public static readonly double MaxVOSLimitImperial = 4200;

        public static readonly double MinVOGLimitImperial = -200;
        public static readonly double MaxVOGLimitImperial = 200;

        // Path Level Ratio limits for axial flow
        public static readonly double AxialPathLevelRatioMin = 0.5;
        /// <summary>
        /// Ratio band for axial paths. Inside 0.66..1.5 nothing is flagged, between that band and
        /// 0.5..2 is a warning, and outside 0.5..2 is an alarm. The bounds are near reciprocals
        /// (0.5 = 1/2, 0.66 ≈ 1/1.5), so A/B and B/A are judged alike.
        /// </summary>
        public static readonly double AxialPathLevelRatioMax = 2;
        public static readonly double AxialPathLevelRatioWarningMin = 0.66;
        public static readonly double AxialPathLevelRatioWarningMax = 1.5;

        // Path Level Ratio limits for swirl
        public static readonly double SwirlPathLevelRatioMin = 0.5;
        /// <summary>
        /// Same band as the axial one, held apart so that swirl paths can be tuned on their own.
        /// </summary>
        public static readonly double SwirlPathLevelRatioMax = 2;
        public static readonly double SwirlPathLevelRatioWarningMin = 0.66;
        public static readonly double SwirlPathLevelRatioWarningMax = 1.5;
        // Elevated level for axial path
        public static readonly int ElevatedLevelMax = 40000;
        /// <summary>
        /// The warning sits below the maximum, so levels from 35000 up to 40000 warn before they
        /// reach the limit.
        /// </summary>
        public static readonly int ElevatedLevelWarning = 35000;

        // Level Ratio limits
        public static readonly double LimitLevelRatioWarning = 2;
        public static readonly double LimitLevelRatioAlarm = 1.5;

        // A side/B side level ratio mismatch limits
        public static readonly double LevelAvsBMismatchMin = 0.5;
        /// <summary>
        /// The same reciprocal band applied to the ratio of the A side to the B side.
        /// </summary>
        public static readonly double LevelAvsBMismatchMax = 2;
        public static readonly double LevelAvsBMismatchWarningMin = 0.66;
        public static readonly double LevelAvsBMismatchWarningMax = 1.5;
    }
}
