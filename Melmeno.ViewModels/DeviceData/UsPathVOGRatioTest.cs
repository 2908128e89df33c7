/*
 * Builds per-path VOG ratio results for a chart from a set of meter observations. The constructor
 * averages each path's VOGPathToVOGAverage over all observations and pairs it with an acceptance
 * band from the applied settings, in path index order. It then derives the axis range and four
 * arrays in display order. VOGRatioForChart reorders the same results on each read using the
 * meter's DisplayOrder, so the meter parameters are kept. Any exception during construction is
 * logged and swallowed, and properties not yet reached keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Midafen.Languages;
using Melmeno.Common;
using Melmeno.Common.Enums;
using Melmeno.Common.SettingsData;
using Melmeno.ViewModels.DeviceData;

/// <summary>
/// IEC specified the VOG Ratio test at page. 37 in Section: "ZERO FLOW DRIFT using sensor ratios"
/// The IEP published the VOG Ratio test in the IEP Safety and Maintenance Manual, 
/// Chapter 7 – Health Check Diagnostics and Troubleshooting at page 69: "Wide Band – ZFS and Reynolds Analysis"
/// </summary>
namespace Melmeno.ViewModels.DeviceData
{
    public class UsPathVOGRatioTest
    {
        #region Fields

        /// <summary>
        /// Read only by VOGRatioForChart, which needs DisplayOrder after construction.
        /// </summary>
        private readonly MeterParameters mMeterParameters;

        #endregion

        public UsPathVOGRatioTest(Settings appliedSetting, MeterParameters meterInfo,
                                  ObservableCollection<MeterObservation> observations, LanguageManager langMan)
        {
            try
            {
                mMeterParameters = meterInfo;
                AxisLabel = langMan.GetText("LegendUSM");
                AxisMinLabel = langMan.GetText("LegendMIN");
                AxisMaxLabel = langMan.GetText("LegendMAX");

                // Each band is the target value plus or minus the limit taken as a percentage,
                // rounded to three decimals; a value of 1.0 with a limit of 5 gives 0.95 to 1.05.
                double axialMax = Math.Round(appliedSetting.AxialVOGRatioValue + (appliedSetting.AxialVOGRatioLimit/100d),3);
                double axialMin = Math.Round(appliedSetting.AxialVOGRatioValue - (appliedSetting.AxialVOGRatioLimit/100d),3);

                double swirlMax = Math.Round(appliedSetting.SwirlVOGRatioValue1 + (appliedSetting.SwirlVOGRatioLimit/100d),3);
                double swirlMin = Math.Round(appliedSetting.SwirlVOGRatioValue1 - (appliedSetting.SwirlVOGRatioLimit/100d),3);

                // The second swirl target uses the same swirl limit and applies only while exactly
                // two swirl paths have been counted.
                double swirlMaxDual = Math.Round(appliedSetting.SwirlVOGRatioValue2 + (appliedSetting.SwirlVOGRatioLimit / 100d), 3);
                double swirlMinDual = Math.Round(appliedSetting.SwirlVOGRatioValue2 - (appliedSetting.SwirlVOGRatioLimit / 100d), 3);

                // Counts the swirl paths met so far, including the current one.
                int pathCounter = 0;
                VOGRatioTest = new List<VOGRatio>();
                for (int idx = 0; idx < meterInfo.NumPaths; idx++)
                {                    
                    if (meterInfo.Paths[idx].PathType == Common.Enums.EPathType.Swirl)
                    {
                        ++pathCounter;
                    }
                    // Average throws on an empty observation collection, and each observation
                    // needs a PathData entry at every path index; either failure lands in the
                    // catch below.
                    var pathRatioAverage = observations.Average(usdata => usdata.PathData[idx].VOGPathToVOGAverage);
                    var maxValue = meterInfo.Paths[idx].PathType==Common.Enums.EPathType.Axial  ? axialMax: swirlMax;
                    var minValue = meterInfo.Paths[idx].PathType == Common.Enums.EPathType.Axial ? axialMin : swirlMin;
                    // An average outside 0.1 to 10 is stored as NaN, and the axis minimum below
                    // leaves it out.
                    if (pathRatioAverage > 10.0d || pathRatioAverage < 0.1d)
                    {//catch invalid average
                        pathRatioAverage = double.NaN;
                    }

                    // At a count of exactly two the current swirl path takes the second swirl
                    // band, and axial paths always keep the axial band. A third swirl path goes
                    // back to the first band because the count is then three. For paths Swirl,
                    // Axial, Swirl, Swirl the bands are swirl, axial, second swirl, swirl.
                    if (pathCounter == 2)
                    {
                        maxValue = meterInfo.Paths[idx].PathType == Common.Enums.EPathType.Axial ? axialMax : swirlMaxDual;
                        minValue = meterInfo.Paths[idx].PathType == Common.Enums.EPathType.Axial ? axialMin : swirlMinDual;                        
                    }

                    VOGRatioTest.Add(new VOGRatio()
                    {
                        PathName = meterInfo.Paths[idx].Name,
                        PathType = meterInfo.Paths[idx].PathType,
                        VOGPathToVOGAvgAverage = pathRatioAverage,
                        MinimumValue = minValue,
                        MaximumValue = maxValue,
                        
                    });
                }

                //For WPF Series chart binding check
                double yValueMin = (VOGRatioTest.Select(usHealthCheck => usHealthCheck.VOGPathToVOGAvgAverage).Where(v => !double.IsNaN(v)).DefaultIfEmpty(double.NaN).Min());
                // Both swirl bands widen the axis even when the meter has fewer than two swirl
                // paths.
                double bandMin = Math.Min(axialMin, swirlMin);
                bandMin = Math.Min(bandMin, swirlMinDual);
                // The axis runs 0.1 below the lower of the lowest band minimum and the lowest
                // average. NaN averages are left out, as Max leaves them out; when all are NaN,
                // the comparison with NaN is false, so the band minimum is used.
                AxisMinValue = yValueMin < (bandMin - 0.1) ? yValueMin - 0.1 : bandMin - 0.1;

                // With no paths the sequence is empty, so Max throws and the axis and graph arrays
                // stay unset.
                double yValueMax = VOGRatioTest.Select(usHealthCheck => usHealthCheck.VOGPathToVOGAvgAverage).Max();
                double bandMax = Math.Max(axialMax, swirlMax);
                bandMax = Math.Max(bandMax, swirlMaxDual);
                // With a band maximum of 1.05, a highest average of 1.2 exceeds 1.15 and gives
                // 1.3, while 1.1 gives 1.15.
                AxisMaxValue = yValueMax > (bandMax + 0.1) ? yValueMax + 0.1 : bandMax + 0.1;

                PathNamesForGraph = new string[meterInfo.NumPaths];
                VOGRatioForGraph = new double[meterInfo.NumPaths];
                VOGRatioMinForGraph = new double[meterInfo.NumPaths];
                VOGRatioMaxForGraph = new double[meterInfo.NumPaths];
                
                // DisplayOrder needs at least NumPaths valid path indices, and entry idx names the
                // path shown in position idx; for order {2,0,1}, position 0 shows path 2.
                for (int idx = 0; idx < meterInfo.NumPaths; idx++)
                {
                    PathNamesForGraph[idx] = VOGRatioTest[meterInfo.DisplayOrder[idx]].PathName;
                    VOGRatioForGraph[idx] = VOGRatioTest[meterInfo.DisplayOrder[idx]].VOGPathToVOGAvgAverage;
                    VOGRatioMinForGraph[idx] = VOGRatioTest[meterInfo.DisplayOrder[idx]].MinimumValue;
                    VOGRatioMaxForGraph[idx] = VOGRatioTest[meterInfo.DisplayOrder[idx]].MaximumValue;
                }

            }
            catch (Exception ex)
            {
                Common.DebugLog.Logger.WriteException(ex);
            }
        }

        #region ChartSeries

        public double AxisMinValue { get; set; }

        public double AxisMaxValue { get; set; }
        public string AxisLabel { get; set; }

        public string AxisMaxLabel { get; set; }
        public string AxisMinLabel { get; set; }
        public List<VOGRatio> VOGRatioTest { get; set; }

        #endregion

        #region WPFChart

        /// <summary>
        /// Each read builds a new list of struct copies in the same order as the graph arrays, so
        /// editing an item leaves VOGRatioTest unchanged.
        /// </summary>
        public List<VOGRatio> VOGRatioForChart
        {
            get
            {
                List<int> displayOrder = mMeterParameters.DisplayOrder;
                return displayOrder.Select(i => VOGRatioTest[i]).ToList();
            }
        }

        #endregion

        #region OldGraph

        public string[] PathNamesForGraph { get; set; }

        public double[] VOGRatioForGraph { get; set; }

        public double[] VOGRatioMinForGraph { get; set; }

        public double[] VOGRatioMaxForGraph { get; set; }

        #endregion

        /// <summary>
        /// One row per path: its averaged ratio, or NaN when out of range, and the band limits
        /// chosen for its type.
        /// </summary>
        public struct VOGRatio
        {
            public string PathName { get; set; }

            public EPathType PathType { get; set; }

            public double VOGPathToVOGAvgAverage { get; set; }

            public double MinimumValue { get; set; }

            public double MaximumValue { get; set; }
        }
    }
}
