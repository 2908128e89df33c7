/*
 * Produces the asymmetry value and limits shown in the chart of the USM verification view, using a
 * set of meter observations. The constructor reads localized axis labels and decides from the
 * meter type, or failing that the path count, whether the meter has at least two axial paths. Only
 * then does it average the observations' Asymmetry values and set symmetric limits from the
 * applied settings; otherwise all three values are NaN. AsymmetryForChart packages these values
 * into three chart entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Melmeno.Common.DebugLog;
using Melmeno.Common.Maths;
using Midafen.Languages;
using Melmeno.Common.SettingsData;

namespace Melmeno.ViewModels.DeviceData
{
    public class UsAsymmetryTest
    {
        #region private variables

        private double asymmetryCalculated;
        private double asymmetryMin;
        private double asymmetryMax;
        private string axisLabel ;
        private string axisMinLabel;
        private string axisMaxLabel;

        #endregion

        #region public properties

        public double AsymmetryCalculated
        {
            get { return asymmetryCalculated; }
            set { asymmetryCalculated = value; }
        }

        public double AsymmetryMin
        {
            get { return asymmetryMin; }
            set { asymmetryMin = value; }
        }

        public double AsymmetryMax
        {
            get { return asymmetryMax; }
            set { asymmetryMax = value; }
        }

        public string AxisLabel
        {
            get { return axisLabel; }
            set { axisLabel = value; }
        }

        public string AxisMinLabel
        {
            get { return axisMinLabel; }
            set { axisMinLabel = value; }
        }

        public string AxisMaxLabel
        {
            get { return axisMaxLabel; }
            set { axisMaxLabel = value; }
        }

        /// <summary>
        /// Builds a new three-entry list on every read. The limits are repeated in all three
        /// entries, while the measured value appears only in the middle one and the outer entries
        /// carry NaN.
        /// </summary>
        public List<Asymmetry> AsymmetryForChart
        {
            get
            {
                return new List<Asymmetry>
                {
                    new Asymmetry {AsymmetryCalculated = Double.NaN, AsymmetryMin = AsymmetryMin, AsymmetryMax = AsymmetryMax},
                    new Asymmetry {AsymmetryCalculated = AsymmetryCalculated, AsymmetryMin = AsymmetryMin, AsymmetryMax = AsymmetryMax}, 
                    new Asymmetry {AsymmetryCalculated = Double.NaN, AsymmetryMin = AsymmetryMin, AsymmetryMax = AsymmetryMax}
                };
            }
        }

        #endregion

        #region SmallClass

        /// <summary>
        /// Asymmetry Data structure  for the chart in the usm verification view
        /// </summary>
        public struct Asymmetry
        {
            public double AsymmetryCalculated { get; set; }
            public double AsymmetryMin { get; set; }
            public double AsymmetryMax { get; set; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="meterInfo">reference to the parameter class holding all information about USM and measurement performed.</param>
        /// <param name="observations">Collection of MeterObservation --"> the raw data collected</param>
        /// <param name="langMan">The language manager class. It has been used inside View class that has been moved up into ViewModel.</param>
        public UsAsymmetryTest(Melmeno.Common.SettingsData.Settings appliedSetting, MeterParameters meterInfo, ObservableCollection<MeterObservation> observations, LanguageManager langMan)
        {
            // Any failure, such as a null language manager, settings object or meter info, is
            // logged and rethrown.
            try
            {
                // Labels are assigned first.
                AxisLabel = langMan.GetText("LegendUSM");
                AxisMaxLabel = langMan.GetText("LegendMAX");
                AxisMinLabel = langMan.GetText("LegendMIN");

                // The swirl path array is used only in the emptiness check below and takes no part
                // in the calculation.
                int[] swirl = UsCalculations.GetSwirlPaths(meterInfo.MeterType, false);
                int[] axial = UsCalculations.GetAxialPaths(meterInfo.MeterType, false);
                // When the meter type yields neither swirl nor axial paths, axial paths are looked
                // up from the path count instead, with the flag set to true.
                if (swirl.Length == 0 && axial.Length == 0)
                {
                    axial = UsCalculations.GetAxialPaths(meterInfo.NumPaths, true);
                }

                // Fewer than two axial paths leaves the value and both limits NaN.
                if (axial.Length >= 2)
                {
                    // Average throws InvalidOperationException on an empty observation collection,
                    // which the catch rethrows.
                    AsymmetryCalculated = observations.Average(usdata => usdata.Asymmetry);
                    AsymmetryMax = appliedSetting.AsymmetryLimit;
                    // The limits are symmetric about zero: an AsymmetryLimit of 2 gives a maximum
                    // of 2 and a minimum of -2.
                    AsymmetryMin = (-1) * appliedSetting.AsymmetryLimit;
                }
                else
                {
                    AsymmetryCalculated = double.NaN;
                    AsymmetryMax = double.NaN;
                    AsymmetryMin = double.NaN;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
                throw;
            }
        }
    }
}
