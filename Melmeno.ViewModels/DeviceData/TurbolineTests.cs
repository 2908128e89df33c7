/*
 * Builds chart view models for three ultrasonic meter checks from a collection of meter
 * observations and the applied settings. Each constructor fetches localized axis labels, averages
 * a per-observation value across all observations, and derives limits from the settings. The
 * resulting objects expose plain values plus lists or arrays shaped for charts. The speed of sound
 * test compares the average against the AGA10 value from the process conditions. The footprint
 * test averages a ratio per path and reorders the results by the meter's display order, and the
 * swirl test bounds the average angle by a symmetric limit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Midafen.Languages;
using Melmeno.Common;
using Melmeno.Common.DebugLog;
using Melmeno.Common.ProcessData;
using Melmeno.Common.SettingsData;

namespace Melmeno.ViewModels.DeviceData
{
    #region USM Velocity of Sound test Chart ViewModel

    public class UsVOSTest
    {
        public double SpdOfSndAverage { get; set; }

        public double VOSRatioMeasuredToAGA10 { get; set; }

        public double VOSRatioMeasuredToAGA10Absolute { get; set; }

        public double AGA10VOSLimit { get; set; }

        public string AxisLabel { get; set; }

        public string AxisMinLabel { get; set; }

        public string AxisMaxLabel { get; set; }

        /// <summary>
        /// Built anew on each read. All three entries share the limit, but only the middle one
        /// carries the measured ratio; the outer two hold NaN.
        /// </summary>
        public List<VOSRatioToAGA10> VOSRatioToAGA10ForChart
        {
            get
            {
                return new List<VOSRatioToAGA10>()
                    {
                        new VOSRatioToAGA10() {VOSRatioMeasuredToAGA10 = double.NaN, AGA10VOSLimit = AGA10VOSLimit},
                        new VOSRatioToAGA10() {VOSRatioMeasuredToAGA10 = VOSRatioMeasuredToAGA10,AGA10VOSLimit = AGA10VOSLimit},
                        new VOSRatioToAGA10() {VOSRatioMeasuredToAGA10 = double.NaN, AGA10VOSLimit = AGA10VOSLimit}
                    };
            }
        }

        public UsVOSTest(Settings appliedSetting, MeterParameters meterInfo, ProcessConditions processConditions,
            ObservableCollection<MeterObservation> observations, LanguageManager langMan)
        {
            try
            {
                AxisLabel = langMan.GetText("LegendUSM");
                AxisMaxLabel = langMan.GetText("LegendMAX");
                AxisMinLabel = langMan.GetText("LegendMIN");

                // Average throws on an empty collection. The catch below logs and rethrows it.
                SpdOfSndAverage = observations.Average(usData => usData.SpdOfSnd);
                // Percentage deviation from AGA10, rounded to two places and never negative
                // because of Math.Abs. An average of 398 against 400 gives (1 - 0.995) * 100 =
                // 0.5; an average of 402 gives -0.5, which is also reported as 0.5.
                VOSRatioMeasuredToAGA10 =
                    Math.Abs(Math.Round((1 - (SpdOfSndAverage / processConditions.AGA10VOS)) * 100,
                        2));
                // Unrounded plain ratio, so 398 against 400 gives 0.995. A zero AGA10VOS gives
                // infinity or NaN here rather than an exception, since this is double division.
                VOSRatioMeasuredToAGA10Absolute =
                    SpdOfSndAverage / processConditions.AGA10VOS;

                AGA10VOSLimit = VOSRatioMeasuredToAGA10 < 0
                        ? -appliedSetting.VOSvsAGA10Limit
                        : appliedSetting.VOSvsAGA10Limit;
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }

        /// <summary>
        /// One chart point; the field names match the owning class's properties so the chart
        /// entries mirror them.
        /// </summary>
        public struct VOSRatioToAGA10
        {
            public double VOSRatioMeasuredToAGA10 { get; set; }
            public double AGA10VOSLimit { get; set; }
        }

    }

    #endregion


    #region USM Velocity of Sound Footprint Test ViewModel

    public class UsVOSFootprintTest
    {
        /// <summary>
        /// Kept so that VOSFootprintForChart can read DisplayOrder on each access after
        /// construction.
        /// </summary>
        private readonly MeterParameters mMeterParameters;

        public double AxisMinValue { get; set; }

        public double AxisMaxValue { get; set; }

        public string AxisLabel { get; set; }

        public string AxisMaxLabel { get; set; }

        public string AxisMinLabel { get; set; }

        public List<VOSFootPrint> VOSFootprintTest { get; set; }

        /// <summary>
        /// Rebuilt on every read by mapping each DisplayOrder value to an entry of
        /// VOSFootprintTest. For example, DisplayOrder {2, 0, 1} yields the entries for paths 2, 0
        /// and 1 in that order. Any index not below the entry count throws.
        /// </summary>
        public List<VOSFootPrint> VOSFootprintForChart
        {
            get
            {
                {
                    var displayOrder = mMeterParameters.DisplayOrder;
                    return displayOrder.Select(i => VOSFootprintTest[i]).ToList();
                }
            }
        }

        public string[] PathNamesForGraph { get; set; }

        public double[] VOSFingerprintForGraph { get; set; }

        public double[] VOSFingerprintMinValuesForGraph { get; set; }

        public double[] VOSFingerprintMaxValuesForGraph { get; set; }

        public struct VOSFootPrint
        {
            public string PathName { get; set; }
            public double FootprintMeasured { get; set; }
            public double FootprintPercentage { get; set; }
            public double MinimumValue { get; set; }
            public double MaximumValue { get; set; }
        }

        public UsVOSFootprintTest(Settings appliedSetting, MeterParameters meterInfo,
            ObservableCollection<MeterObservation> observations, LanguageManager langMan)
        {
            // Any exception is logged and rethrown, so no test with null graph arrays is built.
            try
            {
                mMeterParameters = meterInfo;
                AxisLabel = langMan.GetText("LegendUSM");
                AxisMinLabel = langMan.GetText("LegendMIN");
                AxisMaxLabel = langMan.GetText("LegendMAX");


                // Tolerance band around a ratio of 1: a limit of 0.2 gives a minimum of 0.998 and
                // a maximum of 1.002.
                double vosfpMax = 1 + (appliedSetting.VOSFPRatioLimit / 100);
                double vosfpMin = 1 - (appliedSetting.VOSFPRatioLimit / 100);

                // Pads the axis by 0.002 beyond the band, so that example gives an axis from 0.996
                // to 1.004.
                AxisMaxValue = vosfpMax + .002;
                AxisMinValue = vosfpMin - .002;

                VOSFootprintTest = new List<VOSFootPrint>();

                double value;
                // Adds one entry per path in the meter's own path order. Each observation's
                // PathData must hold at least NumPaths entries.
                for (int idx = 0; idx < meterInfo.NumPaths; idx++)
                {
                    // Average runs immediately, so the lambda reads the current idx rather than a
                    // later one. An empty observation set throws here.
                    value = observations.Average(usdata => usdata.PathData[idx].VOSRatioGraphical);
                    // FootprintPercentage is the unsigned deviation from 1: a measured 0.997 and a
                    // measured 1.003 both give 0.3.
                    VOSFootprintTest.Add(new VOSFootPrint()
                    {
                        PathName = meterInfo.Paths[idx].Name,
                        FootprintMeasured = value,
                        FootprintPercentage = Math.Abs((1 - value) * 100),
                        MinimumValue = vosfpMin,
                        MaximumValue = vosfpMax
                    });
                }

                // These arrays hold the same entries rearranged into display order. DisplayOrder
                // must have at least NumPaths elements, and each must be a valid path index.
                PathNamesForGraph = new string[meterInfo.NumPaths];
                VOSFingerprintForGraph = new double[meterInfo.NumPaths];
                VOSFingerprintMinValuesForGraph = new double[meterInfo.NumPaths];
                VOSFingerprintMaxValuesForGraph = new double[meterInfo.NumPaths];

                for (int idx = 0; idx < meterInfo.NumPaths; idx++)
                {
                    PathNamesForGraph[idx] = VOSFootprintTest[meterInfo.DisplayOrder[idx]].PathName;
                    VOSFingerprintForGraph[idx] = VOSFootprintTest[meterInfo.DisplayOrder[idx]].FootprintMeasured;
                    VOSFingerprintMinValuesForGraph[idx] = VOSFootprintTest[meterInfo.DisplayOrder[idx]].MinimumValue;
                    VOSFingerprintMaxValuesForGraph[idx] = VOSFootprintTest[meterInfo.DisplayOrder[idx]].MaximumValue;
                }


            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }


    }

    #endregion

    #region USM Swirl Angle Test ViewModel

    public class UsSwirlAngleTest
    {
        public double SwirlAngleAverage { get; set; }

        public double SwirlAngleMin { get; set; }

        public double SwirlAngleMax { get; set; }

        public string AxisLabel { get; set; }

        public string AxisMinLabel { get; set; }

        public string AxisMaxLabel { get; set; }

        /// <summary>
        /// Uses the same three-entry shape as the speed of sound chart: NaN averages at both ends,
        /// the real average in the middle, and the limits on every entry.
        /// </summary>
        public List<SwirlAngle> SwirlAngleForChart
        {
            get
            {
                return new List<SwirlAngle>()
                    {
                        new SwirlAngle() {SwirlAngleAverage = double.NaN, SwirlAngleMin = SwirlAngleMin, SwirlAngleMax = SwirlAngleMax},
                        new SwirlAngle() {SwirlAngleAverage = SwirlAngleAverage,SwirlAngleMin = SwirlAngleMin, SwirlAngleMax = SwirlAngleMax},
                        new SwirlAngle() {SwirlAngleAverage =double.NaN, SwirlAngleMin = SwirlAngleMin, SwirlAngleMax = SwirlAngleMax}
                    };
            }
        }

        public struct SwirlAngle
        {
            public double SwirlAngleAverage { get; set; }
            public double SwirlAngleMin { get; set; }
            public double SwirlAngleMax { get; set; }
        }

        public UsSwirlAngleTest(Settings appliedSetting, ObservableCollection<MeterObservation> observations, LanguageManager langMan)
        {
            try
            {
                AxisLabel = langMan.GetText("LegendUSM");
                AxisMaxLabel = langMan.GetText("LegendMAX");
                AxisMinLabel = langMan.GetText("LegendMIN");

                SwirlAngleAverage = observations.Average(usData => usData.SwirlAngleCalculated);
                // An average outside -90 to 90 degrees is replaced with NaN.
                if (SwirlAngleAverage < -90.0 || SwirlAngleAverage > 90.0)
                {
                    SwirlAngleAverage = double.NaN;
                }

                // Symmetric band around zero: a limit of 5 gives -5 to 5.
                SwirlAngleMax = appliedSetting.SwirlAngleLimit;
                SwirlAngleMin = 0 - appliedSetting.SwirlAngleLimit;
            }
            catch (Exception ex)
            {
                // This catch logs but does not rethrow, so the constructor returns normally. If
                // Average fails on an empty collection, the labels are already set while the
                // average and both limits stay 0.
                Logger.WriteException(ex);
            }
        }

    }

    #endregion
}
