/*
 * Compares each path's averaged gas velocity with the average over all observations, scaled by the
 * expected ratio for that path's type, and collects one result entry per path. The constructor
 * logs any exception without rethrowing it. The object can then be left with VelocityOfGasTest
 * null or only partly filled.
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
    public class UsVOGTest
    {
        /// <summary>
        /// Per-path result; DeviationVOGAvgLimits holds the configured limit for the path type
        /// rather than a computed deviation.
        /// </summary>
        public struct VOGTest
        {
            public string PathName { get; set; }
            public EPathType PathType { get; set; }
            public double GasVelocityAverage { get; set; }
            public double DeviationVOGAvgLimits { get; set; }
            public double VOGPathToVOGAvgAveragePercentage { get; set; }
        }

        public double GasVelAverage { get; set; }
        public List<VOGTest> VelocityOfGasTest { get; set; }

        public string AxisLabel { get; set; }
        public string AxisMinLabel { get; set; }
        public string AxisMaxLabel { get; set; }

        public UsVOGTest(Settings appliedSetting, MeterParameters meterInfo, ObservableCollection<MeterObservation> observations, LanguageManager langMan)
        {
            try
            {
                AxisLabel = langMan.GetText("LegendUSM");
                AxisMaxLabel = langMan.GetText("LegendMAX");
                AxisMinLabel = langMan.GetText("LegendMIN");

                GasVelAverage = observations.Average(usData => usData.GasVel);
                VelocityOfGasTest = new List<VOGTest>();

                double tempLimits, tempRatioMax;
                double tempAverage, tempPercentage;
                int numberPath = meterInfo.NumPaths;
                int countSwirlPath = 0;

                // Paths and each observation's PathData share the same index, so every observation
                // needs at least NumPaths entries; a shorter list throws, and the exception is
                // caught and logged.
                for (int i = 0; i < numberPath; i++)
                {
                    if (meterInfo.Paths[i].PathType == EPathType.Swirl)
                    {
                        countSwirlPath++;
                    }

                    tempLimits = meterInfo.Paths[i].PathType == EPathType.Swirl ? appliedSetting.SwirlVOGRatioLimit : appliedSetting.AxialVOGRatioLimit;
                    tempRatioMax = meterInfo.Paths[i].PathType == EPathType.Swirl ? appliedSetting.SwirlVOGRatioValue1 : appliedSetting.AxialVOGRatioValue;

                    // countSwirlPath counts swirl paths up to and including this one. Only the
                    // second swirl path gets SwirlVOGRatioValue2, and a third falls back to
                    // Value1; axial paths are unaffected. For example, paths Axial, Swirl, Swirl,
                    // Swirl use AxialVOGRatioValue, Value1, Value2, Value1.
                    if (countSwirlPath == 2)
                    {
                        tempRatioMax = meterInfo.Paths[i].PathType == EPathType.Swirl ? appliedSetting.SwirlVOGRatioValue2 : appliedSetting.AxialVOGRatioValue;
                    }

                    tempAverage = observations.Average(usdata => usdata.PathData[i].GasVelocity);
                    // Signs are dropped before dividing. A path average of 10.5, an overall
                    // average of 10 and a ratio of 1.0 give (1 - 1.05) * 100 = -5. A zero overall
                    // average yields an infinite or NaN percentage rather than an exception.
                    tempPercentage = (1.0 - (Math.Abs(tempAverage) / Math.Abs(GasVelAverage) / tempRatioMax)) * 100.0;

                    VelocityOfGasTest.Add(new VOGTest()
                    {
                        PathName = meterInfo.Paths[i].Name,
                        PathType = meterInfo.Paths[i].PathType,
                        GasVelocityAverage = tempAverage,
                        DeviationVOGAvgLimits = tempLimits,
                        VOGPathToVOGAvgAveragePercentage = tempPercentage
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

    }
}
