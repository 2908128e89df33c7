using ISSLib.Devices;

namespace Midafen.CommManager.Interfacing
{
    /// <summary>
    /// Communication state of a protocol.
    /// </summary>
    public enum ECommStatus
    {
        Stopped, Running
    }

    /// <summary>
    /// One protocol instance of the engine: the device it talks to and its state.
    /// </summary>
    public class Protocol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Protocol"/> class, stopped.
        /// </summary>
        /// <param name="device">The device it talks to.</param>
        public Protocol(Device device)
        {
            this.Device = device;
            this.CommStatus = ECommStatus.Stopped;
        }

        /// <summary>
        /// Gets the device it talks to.
        /// </summary>
        public Device Device { get; }

        /// <summary>
        /// Gets the communication state.
        /// </summary>
        public ECommStatus CommStatus { get; internal set; }
    }
}
