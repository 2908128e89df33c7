namespace Melmeno.Common.Constants
{
    /// <summary>
    /// Limit lines drawn on the gain (AGC) charts. They are the alarm bounds of
    /// <see cref="Limits"/>, so the charts and the report judge alike.
    /// </summary>
    public static class GraphLimits
    {
        /// <summary>
        /// Upper bound of the level ratio of two paths of one group (swirl or axial).
        /// </summary>
        public static readonly double AGCSwirlAxialMax = Limits.SwirlPathLevelRatioMax;

        /// <summary>
        /// Lower bound of the level ratio of two paths of one group (swirl or axial).
        /// </summary>
        public static readonly double AGCSwirlAxialMin = Limits.SwirlPathLevelRatioMin;

        /// <summary>
        /// Lowest limit-to-level ratio of a transducer before it is an alarm.
        /// </summary>
        public static readonly double PathAGCRatioMin = Limits.LimitLevelRatioAlarm;
    }
}
