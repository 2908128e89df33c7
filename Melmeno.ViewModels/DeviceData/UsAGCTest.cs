/*
 * Averages per-path AGC readings over a set of observations and shapes the results into arrays for
 * charts. The constructor does all the work in one pass. First it fills AGCRatioTest with one
 * entry per path. Next it builds the A/B ratio chart arrays in the meter's display order. Last it
 * forms level ratios between every pair of swirl paths and every pair of axial paths, with swirl
 * entries first. AGCRatioForChart reads AGCRatioTest and the stored meter parameters on each call,
 * so it relies on the constructor having completed.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Melmeno.Common.Constants;
using Melmeno.Common.DebugLog;
using Melmeno.Common.Enums;
using Melmeno.Common.Maths;
using Midafen.Languages;

namespace Melmeno.ViewModels.DeviceData
{
    public class UsAGCTest
    {
        /// <summary>
        /// Kept so that AGCRatioForChart can read DisplayOrder after construction.
        /// </summary>
        private readonly MeterParameters mMeterInfo;

        /// <summary>
        /// One path's averaged results, stored at the same index as that path in meterInfo.Paths.
        /// </summary>
        public struct AGCRatio
        {
            public string PathName { get; set; }
            public EPathType PathType { get; set; }
            public Double AGCLevelAAverage { get; set; }
            public Double AGCLevelBAverage { get; set; }
            /// <summary>
            /// Average A level divided by average B level for the path.
            /// </summary>
            public Double AGCLimitLevelMismatch { get; set; }
            public Double RatioLimitAToLevelAAverage { get; set; }
            public Double RatioLimitBToLevelBAverage { get; set; }
            public Double MinimumValue { get; set; }
        }

        public List<AGCRatio> AGCRatioTest { get; set; }

        /// <summary>
        /// One pairwise level ratio between two swirl paths or two axial paths, with the chart
        /// limits it is drawn against.
        /// </summary>
        public struct RatioSwAx
        {
            public string PathNames { get; set; }
            public Double RatioValue { get; set; }
            public Double AGCSwirlAxialMin { get; set; }
            public Double AGCSwirlAxialMax { get; set; }

            /// <summary>
            /// The label drops every "Path" substring and trims the ends, so "Path1A/Path2A"
            /// becomes "1A/2A". The limits are copied from GraphLimits when the struct is created.
            /// </summary>
            public RatioSwAx(string path, Double value) : this()
            {
                PathNames = path.Replace("Path", string.Empty).Trim();
                RatioValue = value;
                AGCSwirlAxialMax = GraphLimits.AGCSwirlAxialMax;
                AGCSwirlAxialMin = GraphLimits.AGCSwirlAxialMin;
            }
        }

        public List<RatioSwAx> AGCRatioSwirlAxial { get; set; }

        public struct AGCRatioGraph
        {
            public string RatioName { get; set; }
            public double RatioValue { get; set; }
            public double MinimumValue { get; set; }
        }

        /// <summary>
        /// Builds a new list on each get, with two points per path in DisplayOrder, matching the
        /// arrays the constructor stores in RatioNamesForGraph and RatioValuesForGraph. Every
        /// DisplayOrder entry must be a valid zero-based index into AGCRatioTest.
        /// </summary>
        public List<AGCRatioGraph> AGCRatioForChart
        {
            get
            {
                List<AGCRatioGraph> ratioList = new List<AGCRatioGraph>();

                foreach (int idx in mMeterInfo.DisplayOrder)
                {
                    ratioList.Add(new AGCRatioGraph
                    {
                        MinimumValue = GraphLimits.PathAGCRatioMin,
                        RatioName = (idx + 1) + "A",
                        RatioValue = AGCRatioTest[idx].RatioLimitAToLevelAAverage
                    });

                    ratioList.Add(new AGCRatioGraph
                    {
                        MinimumValue = GraphLimits.PathAGCRatioMin,
                        RatioName = (idx + 1) + "B",
                        RatioValue = AGCRatioTest[idx].RatioLimitBToLevelBAverage
                    });
                }
                return ratioList;
            }
        }

        public string AxisLabel { get; set; }
        public string AxisMinLabel { get; set; }
        public string AxisMaxLabel { get; set; }

        /// <summary>
        /// Parallel arrays: element k of the names, values and minimums describes the same chart
        /// point.
        /// </summary>
        public string[] RatioNamesForGraph { get; set; }
        public double[] RatioValuesForGraph { get; set; }
        public double[] RatioValuesMinForGraph { get; set; }

        /// <summary>
        /// Parallel arrays in the same order as AGCRatioSwirlAxial.
        /// </summary>
        public string[] RatioSwAxNames { get; set; }
        public Double[] RatioSwAxValues { get; set; }
        public Double[] AGCSwirlAxialMin { get; set; }
        public Double[] AGCSwirlAxialMax { get; set; }

        public UsAGCTest(MeterParameters meterInfo, ObservableCollection<MeterObservation> observations, LanguageManager langMan)
        {
            // Any failure is logged and rethrown, so a caller never receives an object with some
            // properties unset.
            try
            {
                //store the meter info
                mMeterInfo = meterInfo;

                //setup the chart data
                AxisLabel = langMan.GetText("LegendUSM");
                AxisMinLabel = langMan.GetText("LegendMIN");
                AxisMaxLabel = langMan.GetText("LegendMAX");

                // Filled in path order, so index idx here lines up with meterInfo.Paths[idx]. The
                // swirl and axial path indexes below look entries up by that index.
                AGCRatioTest = new List<AGCRatio>();

                //loop through the paths and perform the analysis on each of the paths
                for (int idx = 0; idx < meterInfo.NumPaths; idx++)
                {
                    // Average throws on an empty observation collection, which the catch below
                    // rethrows.
                    Double levelA = observations.Average(usdata => usdata.PathData[idx].AGCLevelA);
                    // Average runs at once, so each lambda reads the current value of idx before
                    // the loop moves on.
                    Double levelB = observations.Average(usdata => usdata.PathData[idx].AGCLevelB);
                    // These are doubles, so a zero B average gives Infinity or NaN instead of
                    // throwing. For example, 40 / 50 gives 0.8.
                    Double levelMismatch = levelA / levelB;

                    //fill in all the details
                    AGCRatioTest.Add(
                        new AGCRatio
                        {
                            PathName = meterInfo.Paths[idx].Name,
                            PathType = meterInfo.Paths[idx].PathType,
                            AGCLevelAAverage = levelA,
                            AGCLevelBAverage = levelB,
                            AGCLimitLevelMismatch = levelMismatch,
                            RatioLimitAToLevelAAverage = observations.Average(usdata => usdata.PathData[idx].RatioLimitAToLevelA),
                            RatioLimitBToLevelBAverage = observations.Average(usdata => usdata.PathData[idx].RatioLimitBToLevelB)
                        });
                }

                //prepare the data for the graph
                var names = new List<string>();
                var values = new List<double>();
                var minimums = new List<double>();
                foreach (int idx in mMeterInfo.DisplayOrder)
                {
                    // Labels are one-based, so path index 0 gives "1A" and "1B".
                    names.Add((idx + 1) + "A");
                    values.Add(AGCRatioTest[idx].RatioLimitAToLevelAAverage);
                    minimums.Add(GraphLimits.PathAGCRatioMin);

                    names.Add((idx + 1) + "B");
                    values.Add(AGCRatioTest[idx].RatioLimitBToLevelBAverage);
                    minimums.Add(GraphLimits.PathAGCRatioMin);
                }

                RatioNamesForGraph = names.ToArray();
                RatioValuesForGraph = values.ToArray();
                RatioValuesMinForGraph = minimums.ToArray();

                // The returned arrays hold zero-based path indexes into meterInfo.Paths and
                // AGCRatioTest.
                var swirlPaths = UsCalculations.GetSwirlPaths(meterInfo.MeterType);
                var axialPaths = UsCalculations.GetAxialPaths(meterInfo.MeterType);
                // When the meter type yields neither swirl nor axial paths, both sets are taken
                // from the path count instead.
                if (swirlPaths.Length == 0 && axialPaths.Length == 0)
                {
                    swirlPaths = UsCalculations.GetSwirlPaths(meterInfo.NumPaths, true);
                    axialPaths = UsCalculations.GetAxialPaths(meterInfo.NumPaths, true);
                }

                // Each pair i < j gives two entries, one for A and one for B. So n paths give
                // n(n-1)/2 pairs and n(n-1) entries: 4 swirl paths give 12, and 0 or 1 paths give
                // none. The list is pre-sized with default structs and filled by index, so count
                // must end exactly at this size.
                AGCRatioSwirlAxial =
                    new RatioSwAx[swirlPaths.Length * (swirlPaths.Length - 1) +
                                  axialPaths.Length * (axialPaths.Length - 1)].ToList();
                // Running write position shared by the swirl and axial loops.
                int count = 0;
                for (int i = 0; i < swirlPaths.Length; i ++)
                    for(int j = i + 1; j < swirlPaths.Length; j++)
                    {
                        // Path i is the numerator and path j the denominator. Names "Path 1" and
                        // "Path 2" become "Path1A/Path2A" once spaces are removed, and the
                        // RatioSwAx constructor then shortens that to "1A/2A".
                        AGCRatioSwirlAxial[count] = new RatioSwAx((meterInfo.Paths[swirlPaths[i]].Name + "A/" + meterInfo.Paths[swirlPaths[j]].Name + "A").Replace(" ", string.Empty),
                            AGCRatioTest[swirlPaths[i]].AGCLevelAAverage / AGCRatioTest[swirlPaths[j]].AGCLevelAAverage);
                        count++;
                        // The B-level ratio for the same pair goes in the very next slot.
                        AGCRatioSwirlAxial[count] = new RatioSwAx((meterInfo.Paths[swirlPaths[i]].Name + "B/" + meterInfo.Paths[swirlPaths[j]].Name + "B").Replace(" ", string.Empty),
                            AGCRatioTest[swirlPaths[i]].AGCLevelBAverage / AGCRatioTest[swirlPaths[j]].AGCLevelBAverage);
                        count++;
                    }
                // Axial pairs continue from where the swirl pairs stopped, so they follow all
                // swirl entries.
                for (int i = 0; i < axialPaths.Length; i++)
                    for (int j = i + 1; j < axialPaths.Length; j++)
                    {
                        AGCRatioSwirlAxial[count] = new RatioSwAx((meterInfo.Paths[axialPaths[i]].Name + "A/" + meterInfo.Paths[axialPaths[j]].Name + "A").Replace(" ", string.Empty),
                            AGCRatioTest[axialPaths[i]].AGCLevelAAverage / AGCRatioTest[axialPaths[j]].AGCLevelAAverage);
                        count++;
                        AGCRatioSwirlAxial[count] = new RatioSwAx((meterInfo.Paths[axialPaths[i]].Name + "B/" + meterInfo.Paths[axialPaths[j]].Name + "B").Replace(" ", string.Empty),
                            AGCRatioTest[axialPaths[i]].AGCLevelBAverage / AGCRatioTest[axialPaths[j]].AGCLevelBAverage);
                        count++;
                    }

                //prepare the data for the graph
                RatioSwAxNames = AGCRatioSwirlAxial.Select(item => item.PathNames).ToArray();
                // Flattened into arrays so that the chart can bind names, values and both limits
                // by position.
                RatioSwAxValues = AGCRatioSwirlAxial.Select(item => item.RatioValue).ToArray();
                AGCSwirlAxialMin = AGCRatioSwirlAxial.Select(item => item.AGCSwirlAxialMin).ToArray();
                AGCSwirlAxialMax = AGCRatioSwirlAxial.Select(item => item.AGCSwirlAxialMax).ToArray();
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }
    }
}
