/*
 * Builds one turbulence row for each health-check observation, in order. Each row holds a value
 * per path, computed from the gas velocities of that observation and up to four before it. The
 * rows are exposed as a collection and through a CollectionViewSource for binding. Any exception
 * during construction is logged and swallowed, so the properties can be left partly filled or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using Midafen.Languages;
using Melmeno.Common.DebugLog;
using Melmeno.Common.Maths;
using Melmeno.Common.USMData;

namespace Melmeno.ViewModels.DeviceData
{
    public class UsTurbulenceTest
    {
        private string m_MaxLabel;
        private ObservableCollection<Turbulence> m_Turbulences;
        private CollectionViewSource m_TurbulenceView;

        public string MaxLabel
        {
            get { return this.m_MaxLabel; }
            set { this.m_MaxLabel = value; }
        }

        public ObservableCollection<Turbulence> Turbulences
        {
            get { return this.m_Turbulences; }
            set { this.m_Turbulences = value; }
        }

        public CollectionViewSource TurbulenceView
        {
            get { return this.m_TurbulenceView; }
            set { this.m_TurbulenceView = value; }
        }

        public UsTurbulenceTest(MeterParameters meterInformation, ObservableCollection<MeterObservation> healthCheckObservations, LanguageManager langMan)
        {
            try
            {
                this.MaxLabel = langMan.GetText("LegendMAX");
                this.Turbulences = new ObservableCollection<Turbulence>();
                // Sliding window of per-path velocity arrays. The oldest row is dropped before
                // each add, so it never holds more than five.
                List<double[]> last_five_rows = new List<double[]>();
                foreach (MeterObservation observation in healthCheckObservations)
                {
                    if (last_five_rows.Count >= 5)
                        last_five_rows.RemoveAt(0);
                    var path_vels = observation.PathData.Select(path_observation => path_observation.GasVelocity).ToArray();
                    last_five_rows.Add(path_vels);

                    // The array is sized by the meter's path count but filled only up to the
                    // observation's path count, and entries past that stay 0. Early rows use
                    // shorter windows: the first observation's turbulence comes from one value,
                    // and the seventh from observations three to seven.
                    var path_turbs = new double[meterInformation.NumPaths];
                    for (int path = 0; path < observation.NumPaths; ++path)
                    {
                        var windowVelocities = last_five_rows.Select(q => q[path]).ToArray();
                        path_turbs[path] = UsCalculations.CalculateTurbulence(windowVelocities);
                    }
                    // The limit is fixed at 1 for every row.
                    this.Turbulences.Add(new Turbulence { TurbulenceLimit = 1, TurbulenceValues = path_turbs });
                }
                this.TurbulenceView = new CollectionViewSource { Source = this.Turbulences };
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        /// <summary>
        /// A value type holding a limit and an array reference, so copies of a Turbulence share the
        /// same values array.
        /// </summary>
        public struct Turbulence
        {
            private double m_turbulenceLimit;
            private double[] m_turbulenceValues;

            public double TurbulenceLimit
            {
                get { return this.m_turbulenceLimit; }
                set { this.m_turbulenceLimit = value; }
            }

            public double[] TurbulenceValues
            {
                get { return this.m_turbulenceValues; }
                set { this.m_turbulenceValues = value; }
            }
        }
    }
}
