using System;
using Melmeno.Common.Enums;
using Melmeno.Common.USMData;

namespace Melmeno.ModelInterface
{
    /// <summary>
    /// A source of meter data: a live meter, the simulator or a log file.
    /// </summary>
    public interface ICollectMeterData
    {
        /// <summary>
        /// Name of the file being replayed; empty for live data.
        /// </summary>
        string LogFileName { get; set; }

        /// <summary>
        /// Raised once per connection or file, with the meter's configuration.
        /// </summary>
        event Action<UsParameters> ParametersArrived;

        /// <summary>
        /// Raised for each reading (a live tick or a file row).
        /// </summary>
        event Action<UsObservation> ObservationArrived;

        /// <summary>
        /// Raised with port, protocol and status of the connection.
        /// </summary>
        event Action<UsControl> ControlsArrived;

        /// <summary>
        /// Raised with the outcome of the collection.
        /// </summary>
        event Action<EProcessResult> Result;

        /// <summary>
        /// Starts collecting or replaying; does not throw.
        /// </summary>
        void ConnectionStart();

        /// <summary>
        /// Stops; harmless when not started.
        /// </summary>
        void ConnectionStop();

        /// <summary>
        /// Shows the communication diagnostics, where there are any.
        /// </summary>
        void ShowCommView();
    }
}
