/*
 * Derives a tolerance band for the axial-to-swirl and swirl-to-axial velocity ratios from the
 * applied settings, averages the measured ratios over all observations, and expresses each average
 * as a percentage deviation from the configured profile factor. All of this work happens once, in
 * the constructor. ProfileFactorForChart then repackages those stored values into three chart
 * points that share the band and carry the measured ratios only in the middle point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Melmeno.Common.Enums;
using Melmeno.Common.SettingsData;
using Midafen.MVVM;
using Midafen.Languages;
using Melmeno.Common.DebugLog;

namespace Melmeno.ViewModels.DeviceData
{
    /// <summary>
    /// Holds the profile factor limits, the averaged axial/swirl velocity ratios and their
    /// percentage deviation from the configured profile factor. Any exception in the constructor is
    /// logged and rethrown.
    /// </summary>
    public class UsProfileFactorTest
    {
        /// <summary>
        /// One chart point: the two measured ratios plus the band limits for both ratio directions.
        /// </summary>
        public struct ProfileFactor
        {
            public double ProfileFactorAxSw { get; set; }
            public double ProfileFactorSwAx { get; set; }
            public double ProfileFactorAxSwMax { get; set; }
            public double ProfileFactorAxSwMin { get; set; }
            public double ProfileFactorSwAxMax { get; set; }
            public double ProfileFactorSwAxMin { get; set; }
        }

        /// <summary>
        /// Holds the percentage deviation of the averaged axial/swirl ratio from the profile
        /// factor, not the ratio itself; it is NaN when the average gas velocity is at or below the
        /// threshold.
        /// </summary>
        public double ProfileFactorAxSw { get; set; }
        public double ProfileFactorSwAx { get; set; }
        /// <summary>
        /// The band limits are in ratio units and rounded to three decimals, and the Ax/Sw and
        /// Sw/Ax bands widen by the same absolute amount.
        /// </summary>
        public double ProfileFactorAxSwMax { get; set; }
        public double ProfileFactorAxSwMin { get; set; }
        public double ProfileFactorSwAxMax { get; set; }
        public double ProfileFactorSwAxMin { get; set; }
        public double RatioVOGAxialToVOGSwirlAverage { get; set; }
        public double RatioVOGSwirlToVOGAxialAverage { get; set; }

        public List<ProfileFactor> ProfileFactorForChart
        {
            // Builds a new list on every read. All three points repeat the same limits, so the
            // band comes out as flat lines across three positions. The outer points hold NaN
            // ratios, and only the middle point carries the averaged ratios, which are themselves
            // NaN at low gas velocity.
            get
            {
                List<ProfileFactor> chartPoints = new List<ProfileFactor>();
                ProfileFactor[] ProfileData = new ProfileFactor[3];

                ProfileData[0].ProfileFactorAxSw = Double.NaN;
                ProfileData[0].ProfileFactorSwAx = Double.NaN;
                ProfileData[0].ProfileFactorAxSwMax = ProfileFactorAxSwMax;
                ProfileData[0].ProfileFactorAxSwMin = ProfileFactorAxSwMin;
                ProfileData[0].ProfileFactorSwAxMax = ProfileFactorSwAxMax;
                ProfileData[0].ProfileFactorSwAxMin = ProfileFactorSwAxMin;

                ProfileData[1].ProfileFactorAxSw = RatioVOGAxialToVOGSwirlAverage;
                ProfileData[1].ProfileFactorSwAx = RatioVOGSwirlToVOGAxialAverage;
                ProfileData[1].ProfileFactorAxSwMax = ProfileFactorAxSwMax;
                ProfileData[1].ProfileFactorAxSwMin = ProfileFactorAxSwMin;
                ProfileData[1].ProfileFactorSwAxMax = ProfileFactorSwAxMax;
                ProfileData[1].ProfileFactorSwAxMin = ProfileFactorSwAxMin;

                ProfileData[2].ProfileFactorAxSw = Double.NaN;
                ProfileData[2].ProfileFactorSwAx = Double.NaN;
                ProfileData[2].ProfileFactorAxSwMax = ProfileFactorAxSwMax;
                ProfileData[2].ProfileFactorAxSwMin = ProfileFactorAxSwMin;
                ProfileData[2].ProfileFactorSwAxMax = ProfileFactorSwAxMax;
                ProfileData[2].ProfileFactorSwAxMin = ProfileFactorSwAxMin;

                chartPoints.AddRange(ProfileData);
                return chartPoints;
            }
        }

        public string AxisLabel { get; set; }
        public string AxisMinLabel { get; set; }
        public string AxisMaxLabel { get; set; }

        public UsProfileFactorTest(Settings appliedSetting, ObservableCollection<MeterObservation> observations, LanguageManager langMan)
        {
            try
            {
                AxisLabel = langMan.GetText("LegendUSM");
                AxisMaxLabel = langMan.GetText("LegendMAX");
                AxisMinLabel = langMan.GetText("LegendMIN");

                // The limit setting is a percentage applied as an absolute offset. For example,
                // value 1.2 and limit 5 give Ax/Sw limits of 1.25 and 1.15, and Sw/Ax limits of
                // 1/1.2 = 0.8333 plus or minus 0.05, rounded to 0.883 and 0.783.
                ProfileFactorAxSwMax = Math.Round(appliedSetting.ProfileFactorValue + (appliedSetting.ProfileFactorLimit / 100.0), 3);
                ProfileFactorAxSwMin = Math.Round(appliedSetting.ProfileFactorValue - (appliedSetting.ProfileFactorLimit / 100.0), 3);
                ProfileFactorSwAxMax = Math.Round((1.0 / appliedSetting.ProfileFactorValue) + (appliedSetting.ProfileFactorLimit / 100.0), 3);
                ProfileFactorSwAxMin = Math.Round((1.0 / appliedSetting.ProfileFactorValue) - (appliedSetting.ProfileFactorLimit / 100.0), 3);

                // Below 0.5 in absolute average gas velocity the ratios are reported as NaN rather
                // than averaged. An empty collection makes Average throw, and the exception is
                // logged and rethrown by the catch.
                if (Math.Abs(observations.Average(usData => usData.GasVel)) > 0.5)
                {
                    RatioVOGAxialToVOGSwirlAverage = observations.Average(usData => usData.RatioVOGAxialToVOGSwirl);
                    RatioVOGSwirlToVOGAxialAverage = observations.Average(usData => usData.RatioVOGSwirlToVOGAxial);


                    // Ax/Sw divides by the profile factor while Sw/Ax multiplies by it, because
                    // the swirl-to-axial target is its reciprocal. For example, value 1.2 with
                    // averages 1.14 and 0.8 gives (1 - 0.95) * 100 = 5 and (1 - 0.96) * 100 = 4. A
                    // positive result means the measured ratio is below its target.
                    ProfileFactorAxSw = (1.0 - (RatioVOGAxialToVOGSwirlAverage / appliedSetting.ProfileFactorValue)) * 100.0;
                    ProfileFactorSwAx = (1.0 - (RatioVOGSwirlToVOGAxialAverage * appliedSetting.ProfileFactorValue)) * 100.0;
                }
                else
                {
                    RatioVOGAxialToVOGSwirlAverage = Double.NaN;
                    RatioVOGSwirlToVOGAxialAverage = Double.NaN;
                    ProfileFactorAxSw = Double.NaN;
                    ProfileFactorSwAx = Double.NaN;
                }

            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

        }
    }
}
