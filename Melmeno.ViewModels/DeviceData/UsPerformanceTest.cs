/*
 * Builds a per-path signal performance summary from a set of meter observations in a single
 * constructor pass. It first averages the sample rate over all observations, then creates one
 * Performance entry per path from that path's averaged efficiency and valid-sample counts plus the
 * configured limit. It then copies names, efficiencies and limits into three parallel arrays in
 * display order for graphing. The meter parameters are kept so the chart list can be rebuilt from
 * DisplayOrder later. Any exception is logged and rethrown, so a failed build yields no instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Midafen.Languages;
using Melmeno.Common.DebugLog;
using Melmeno.Common.SettingsData;
using Melmeno.Common.USMData;

namespace Melmeno.ViewModels.DeviceData
{
    /// <summary>
    /// Per-path signal performance averaged over all observations, plus arrays reordered by the
    /// meter's display order for the chart.
    /// </summary>
    public class UsPerformanceTest
    {
        /// <summary>
        /// Kept after construction because PathPerformanceForChart reads DisplayOrder from it on
        /// every access.
        /// </summary>
        private readonly MeterParameters mMeterInfo;

        private double m_PathSampleRateAverage;
        private double m_AxisMinValue;
        private double m_AxisMaxValue;

        private string m_AxisLabel;
        private string m_AxisMinLabel;

        /// <summary>
        /// Indexed by the meter's own path index, not by display order; the graph arrays and chart
        /// list hold the reordered view.
        /// </summary>
        private List<Performance> m_PathPerformance;

        public double PathSampleRateAverage
        {
            get { return this.m_PathSampleRateAverage; }
            set { this.m_PathSampleRateAverage = value; }
        }

        public double AxisMinValue
        {
            get { return this.m_AxisMinValue; }
            set { this.m_AxisMinValue = value; }
        }

        public double AxisMaxValue
        {
            get { return this.m_AxisMaxValue; }
            set { this.m_AxisMaxValue = value; }
        }

        public string AxisLabel
        {
            get { return this.m_AxisLabel; }
            set { this.m_AxisLabel = value; }
        }

        public string AxisMinLabel
        {
            get { return this.m_AxisMinLabel; }
            set { this.m_AxisMinLabel = value; }
        }

        public List<Performance> PathPerformance
        {
            get { return this.m_PathPerformance; }
            set { this.m_PathPerformance = value; }
        }

        /// <summary>
        /// Rebuilt on every read; each DisplayOrder entry must be a valid index into
        /// PathPerformance.
        /// </summary>
        public List<Performance> PathPerformanceForChart
        {
            get
            {
                var displayOrder = this.mMeterInfo.DisplayOrder;
                // Reads whatever PathPerformance holds at the time of the call, so replacing that
                // list changes the next result.
                return displayOrder.Select(i => PathPerformance[i]).ToList();
            }
        }

        private string[] m_PathNamesForGraph;
        public string[] PathNamesForGraph
        {
            get { return this.m_PathNamesForGraph; }
            set { this.m_PathNamesForGraph = value; }
        }

        private double[] m_PerformanceValuesForGraph;
        public double[] PerformanceValuesForGraph
        {
            get { return this.m_PerformanceValuesForGraph; }
            set { this.m_PerformanceValuesForGraph = value; }
        }

        private double[] m_PathLimitsForGraph;
        public double[] PathLimitsForGraph
        {
            get { return this.m_PathLimitsForGraph; }
            set { this.m_PathLimitsForGraph = value; }
        }

        public UsPerformanceTest(Settings appliedSettings, MeterParameters meterInfo, ObservableCollection<MeterObservation> observations, LanguageManager langMan)
        {
            try
            {
                mMeterInfo = meterInfo;
                // Average throws on an empty collection, which the catch logs and rethrows.
                this.PathSampleRateAverage = observations.Average(usData => usData.SampRate);

                this.AxisLabel = langMan.GetText("LegendUSM");
                this.AxisMinLabel = langMan.GetText("LegendMIN");

                // A fixed range, not derived from the computed averages.
                this.AxisMinValue = 0.0;
                this.AxisMaxValue = 100.0;

                this.PathPerformance = new List<Performance>();
                // Each observation must carry at least NumPaths path entries, because pathIndex
                // indexes PathData directly.
                for (int pathIndex = 0; pathIndex < meterInfo.NumPaths; ++pathIndex)
                {
                    // Each Average lambda runs to completion inside this iteration, so it sees the
                    // current pathIndex. AcquiredSamplesAverage truncates both averages before
                    // dividing: for example, 47.8 valid samples and a rate of 50.6 give 47 / 50 *
                    // 100 = 94. A rate average under 1 truncates to 0, and the double division
                    // then gives Infinity or NaN rather than throwing.
                    this.PathPerformance.Add(new Performance
                    {
                        PathName = meterInfo.Paths[pathIndex].Name,
                        PathEfficiencyAverage =
                            observations.Average(usData => usData.PathData[pathIndex].PathEfficiency),
                        AcquiredSamplesAverage = Math.Truncate(
                            observations.Average(usData => usData.PathData[pathIndex].ValidSamples)) /
                            Math.Truncate(this.PathSampleRateAverage) * 100,
                        PathPerformanceLimit = appliedSettings.PathPerformance
                    });
                }

                // The arrays are sized by NumPaths, so DisplayOrder needs at least NumPaths
                // entries; with DisplayOrder {2, 0, 1}, slot 0 of each array gets path 2's values.
                this.PathNamesForGraph = new string[meterInfo.NumPaths];
                this.PerformanceValuesForGraph = new double[meterInfo.NumPaths];
                this.PathLimitsForGraph = new double[meterInfo.NumPaths];
                // Slot i of each graph array holds the path at DisplayOrder[i], so all three
                // arrays stay aligned with one another.
                for (int pathIndex = 0; pathIndex < meterInfo.NumPaths; ++pathIndex)
                {
                    this.PathNamesForGraph[pathIndex] = this.PathPerformance[mMeterInfo.DisplayOrder[pathIndex]].PathName;
                    this.PerformanceValuesForGraph[pathIndex] =
                        this.PathPerformance[mMeterInfo.DisplayOrder[pathIndex]].PathEfficiencyAverage;
                    this.PathLimitsForGraph[pathIndex] =
                        this.PathPerformance[mMeterInfo.DisplayOrder[pathIndex]].PathPerformanceLimit;
                }
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace after logging.
                Logger.WriteException(ex);
                throw;
            }
        }

        /// <summary>
        /// A value type, so changing a list element requires replacing it rather than editing it in
        /// place.
        /// </summary>
        public struct Performance
        {
            /// <summary>
            /// A default Performance has a null PathName and zero for every average and the limit.
            /// </summary>
            private string m_PathName;
            private double m_AcquiredSamplesAverage;
            private double m_PathEfficiencyAverage;
            private double m_PathPerformanceLimit;

            public string PathName
            {
                get { return this.m_PathName; }
                set { this.m_PathName = value; }
            }

            public double AcquiredSamplesAverage
            {
                get { return this.m_AcquiredSamplesAverage; }
                set { this.m_AcquiredSamplesAverage = value; }
            }

            public double PathEfficiencyAverage
            {
                get { return this.m_PathEfficiencyAverage; }
                set { this.m_PathEfficiencyAverage = value; }
            }

            public double PathPerformanceLimit
            {
                get { return this.m_PathPerformanceLimit; }
                set { this.m_PathPerformanceLimit = value; }
            }
        }
    }
}
