using System;
using System.Collections.Generic;
using ISSLib.CommBlocks;
using ISSLib.Devices;
using ISSLib.Tag;
using Midafen.CommManager.Interfacing;

namespace Midafen.CommManager
{
    /// <summary>
    /// Owns the tags, devices and poll blocks of the tag engine, starts and stops the
    /// communication with the devices, and shows its diagnostics.
    /// </summary>
    public class CommManager : IDisposable
    {
        /// <summary>
        /// Raised when the communication state of the protocols changes.
        /// </summary>
        public event EventHandler CommStatusChanged;

        /// <summary>
        /// Gets the protocols, one per device definition once the engine is initialized.
        /// </summary>
        public List<Protocol> Protocols { get; } = new List<Protocol>();

        /// <summary>
        /// Gets or sets the tags that the devices fill.
        /// </summary>
        public TagList Tags { get; set; }

        /// <summary>
        /// Gets or sets the devices to talk to.
        /// </summary>
        public DeviceDefinitionList DeviceDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the poll plan.
        /// </summary>
        public CommBlockDefinitionList BlockDefinitions { get; set; }

        /// <summary>
        /// Builds one stopped protocol per device definition. Nothing is scanned before
        /// <see cref="StartComm"/>.
        /// </summary>
        public void InitializeEngine()
        {
            this.Protocols.Clear();
            if (this.DeviceDefinitions == null)
                return;
            foreach (DeviceDefinition definition in this.DeviceDefinitions)
                this.Protocols.Add(new Protocol(new Device(definition)));
        }

        /// <summary>
        /// Sets every protocol running, raises <see cref="CommStatusChanged"/> and starts scanning
        /// the tags.
        /// </summary>
        public void StartComm()
        {
            foreach (Protocol protocol in this.Protocols)
                protocol.CommStatus = ECommStatus.Running;
            this.CommStatusChanged?.Invoke(this, EventArgs.Empty);
            foreach (Protocol protocol in this.Protocols)
                protocol.Device.Start(this.Tags);
        }

        /// <summary>
        /// Shows the communication diagnostics: protocols and the tags with their last values.
        /// </summary>
        public void StartForms()
        {
            new CommForm(this).Show();
        }

        /// <summary>
        /// Stops scanning; the protocols end stopped.
        /// </summary>
        public void Dispose()
        {
            foreach (Protocol protocol in this.Protocols)
            {
                protocol.Device.Stop();
                protocol.CommStatus = ECommStatus.Stopped;
            }
        }
    }
}
