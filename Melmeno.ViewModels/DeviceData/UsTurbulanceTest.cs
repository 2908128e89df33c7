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
    /// <summary>
    /// Builds one turbulence row per health-check observation, each computed from a rolling window
    /// of at most five recent velocity rows.
    /// </summary>
    public class UsTurbulanceTest
    {
        private string m_MaxLabel;
        private ObservableCollection<Turbulance> m_Turbulances;
        private CollectionViewSource m_TurbulanceView;

        public string MaxLabel
        {
            get { return this.m_MaxLabel; }
            set { this.m_MaxLabel = value; }
        }

        public ObservableCollection<Turbulance> Turbulances
        {
            get { return this.m_Turbulances; }
            set { this.m_Turbulances = value; }
        }

        public CollectionViewSource TurbulanceView
        {
            get { return this.m_TurbulanceView; }
            set { this.m_TurbulanceView = value; }
        }

        public UsTurbulanceTest(MeterParameters meterInformation, ObservableCollection<MeterObservation> healthCheckObservations, LanguageManager langMan)
        {
            try
            {
                this.MaxLabel = langMan.GetText("LegendMAX");
                this.Turbulances = new ObservableCollection<Turbulance>();
                List<double[]> last_five_rows = new List<double[]>();
                // Rows come out in the same order as the observations, so the chart's time axis
                // follows the collection order.
                foreach (MeterObservation observation in healthCheckObservations)
                {
                    // Dropping the oldest row before adding keeps the window at five; the first
                    // four observations use only one to four rows.
                    if (last_five_rows.Count >= 5)
                        last_five_rows.RemoveAt(0);
                    var path_vels = observation.PathData.Select(path_observation => path_observation.GasVelocity).ToArray();
                    last_five_rows.Add(path_vels);

                    // Sized by the meter's path count but filled by the observation's count; an
                    // observation with more paths than the meter would overflow this array.
                    var path_turbs = new double[meterInformation.NumPaths];
                    for (int path = 0; path < observation.NumPaths; ++path)
                    {
                        // Every row in the window must have at least path+1 velocities, or
                        // indexing throws and the catch ends the build early.
                        var windowVelocities = last_five_rows.Select(q => q[path]).ToArray();
                        path_turbs[path] = UsCalculations.CalculateTurbulence(windowVelocities);
                    }
                    // The limit is fixed at 1 for every row rather than read from settings.
                    this.Turbulances.Add(new Turbulance { TurbulanceLimit = 1, TurbulanceValues = path_turbs });
                }
                this.TurbulanceView = new CollectionViewSource { Source = this.Turbulances };
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
        }

        public struct Turbulance
        {
            private double m_turbulanceLimit;
            private double[] m_turbulanceValues;

            public double TurbulanceLimit
            {
                get { return this.m_turbulanceLimit; }
                set { this.m_turbulanceLimit = value; }
            }

            public double[] TurbulanceValues
            {
                get { return this.m_turbulanceValues; }
                set { this.m_turbulanceValues = value; }
            }
        }
    }
}
