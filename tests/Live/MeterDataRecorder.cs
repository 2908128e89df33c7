using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Melmeno.Common.Enums;
using Melmeno.Common.USMData;
using Melmeno.ModelInterface;

namespace Melmeno.Tests.Live
{
    /// <summary>
    /// Records what a meter data source publishes, in order, and waits for it with a timeout.
    /// </summary>
    internal class MeterDataRecorder
    {
        private readonly List<object> events = new List<object>();

        internal MeterDataRecorder(ICollectMeterData source)
        {
            source.ControlsArrived += c => this.Add(c);
            source.ParametersArrived += p => this.Add(p);
            source.ObservationArrived += o => this.Add(o);
            source.Result += r => this.Add(r);
        }

        /// <summary>
        /// Gets a copy of what has been published so far.
        /// </summary>
        internal List<object> Events
        {
            get { lock (this.events) return this.events.ToList(); }
        }

        internal int Observations
        {
            get { return this.Events.OfType<UsObservation>().Count(); }
        }

        /// <summary>
        /// Waits until at least <paramref name="count"/> observations have arrived; false on timeout.
        /// </summary>
        internal bool WaitForObservations(int count, int timeoutMs)
        {
            lock (this.events)
            {
                var end = System.DateTime.UtcNow.AddMilliseconds(timeoutMs);
                while (this.events.OfType<UsObservation>().Count() < count)
                {
                    int left = (int)(end - System.DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                        return false;
                    Monitor.Wait(this.events, left);
                }
                return true;
            }
        }

        private void Add(object item)
        {
            lock (this.events)
            {
                this.events.Add(item);
                Monitor.PulseAll(this.events);
            }
        }
    }
}
