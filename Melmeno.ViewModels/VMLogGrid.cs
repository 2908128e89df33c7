/*
 * Turns meter observations into log grid rows by wrapping each observation in a LogDataCollection.
 * It exposes the rows and a status message, and both properties raise change notifications when
 * assigned.
 */
using Midafen.MVVM;
using System.Collections.ObjectModel;
using Melmeno.ViewModels.DeviceData;

namespace Melmeno.ViewModels
{
    public class VMLogGrid : ViewModelBase
    {
        private ObservableCollection<LogDataCollection> mHealthCareObs;

        public string StatusMessage
        {
            get
            {
                return mStatusMessage;
            }
            set
            {
                mStatusMessage = value;
                NotifyPropertyChanged("StatusMessage");
            }
        }
        private string mStatusMessage;
        public ObservableCollection<LogDataCollection> HealthCareObs
        {
            get
            {
                return mHealthCareObs;
            }
            set
            {
                mHealthCareObs = value;
                NotifyPropertyChanged("HealthCareObs");
            }
        }

        /// <summary>
        /// Rows follow the order of the incoming observations. The collection is a snapshot, so
        /// observations added to the source later do not appear unless HealthCareObs is replaced.
        /// </summary>
        public VMLogGrid(ObservableCollection<MeterObservation> healthCheckObservations)
        {
            ObservableCollection<LogDataCollection> healthobscollection = new ObservableCollection<LogDataCollection>();
            foreach (MeterObservation observation in healthCheckObservations)
            {
                LogDataCollection logData = new LogDataCollection(observation);
                healthobscollection.Add(logData);
            }

            HealthCareObs = healthobscollection;
        }

    }
}
