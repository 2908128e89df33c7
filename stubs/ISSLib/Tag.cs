// STAND-IN: this project stands for ISSLib, the outside tag-engine and device-protocol library
// that talks to the meter over a serial line. It holds only the types and members that Melmeno
// calls, and behind them a plain simulated meter (Devices.cs) in place of the real device and its
// protocol drivers. The tag base and poll block files named to it are not read.
using System;
using System.Collections;
using System.Collections.Generic;
using ISSLib.Delegates;
using ISSLib.Devices;

namespace ISSLib.Delegates
{
    /// <summary>
    /// Raised by a tag after a scan has stored a new value in it.
    /// </summary>
    /// <param name="sender">The <see cref="ISSLib.Tag.IssTag"/> that changed.</param>
    /// <param name="previousValue">The value it held before.</param>
    public delegate void TagValueChangedHandler(object sender, object previousValue);
}

namespace ISSLib.Tag
{
    /// <summary>
    /// One named value of a device, with the time it was last scanned.
    /// </summary>
    public class IssTag
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IssTag"/> class, never scanned.
        /// </summary>
        /// <param name="name">The tag name.</param>
        public IssTag(string name)
        {
            this.Name = name;
            this.LastScanTime = DateTime.MinValue;
        }

        /// <summary>
        /// Raised after a scan stored a value that differs from the one held before.
        /// </summary>
        public event TagValueChangedHandler TagValueChanged;

        /// <summary>
        /// Gets the tag name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the last scanned value (a number, or a string for text registers); null before the
        /// first scan.
        /// </summary>
        public object TagValue { get; private set; }

        /// <summary>
        /// Gets the time of the last scan; DateTime.MinValue before the first.
        /// </summary>
        public DateTime LastScanTime { get; private set; }

        /// <summary>
        /// Stores a scanned value and its scan time, then raises <see cref="TagValueChanged"/>
        /// when the value differs from the previous one.
        /// </summary>
        /// <param name="value">The scanned value.</param>
        /// <param name="scanTime">The time of the scan.</param>
        internal void Update(object value, DateTime scanTime)
        {
            object previous = this.TagValue;
            this.TagValue = value;
            this.LastScanTime = scanTime;
            if (!Equals(previous, value))
                this.TagValueChanged?.Invoke(this, previous);
        }
    }

    /// <summary>
    /// The tags of the tag base, looked up by name (case-insensitive).
    /// </summary>
    public class TagList : IEnumerable<IssTag>
    {
        private readonly List<IssTag> tags = new List<IssTag>();
        private readonly Dictionary<string, IssTag> byName =
            new Dictionary<string, IssTag>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new instance of the <see cref="TagList"/> class. The stand-in's tag base
        /// is the register map of its simulated meter; the file is not read.
        /// </summary>
        /// <param name="tagbaseFile">Path of the tag base file.</param>
        public TagList(string tagbaseFile)
        {
            foreach (string name in SimulatedMeter.TagNames)
            {
                var tag = new IssTag(name);
                this.tags.Add(tag);
                this.byName[name] = tag;
            }
        }

        /// <summary>
        /// Gets the tag with the given name, or null when the tag base has none.
        /// </summary>
        /// <param name="name">The tag name.</param>
        public IssTag this[string name]
        {
            get
            {
                IssTag tag;
                return this.byName.TryGetValue(name, out tag) ? tag : null;
            }
        }

        /// <inheritdoc/>
        public IEnumerator<IssTag> GetEnumerator()
        {
            return this.tags.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}

namespace ISSLib.CommBlocks
{
    /// <summary>
    /// The poll plan: which registers are read together. The stand-in scans every tag in one
    /// block, so the file is not read.
    /// </summary>
    public class CommBlockDefinitionList
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommBlockDefinitionList"/> class.
        /// </summary>
        /// <param name="pollBlocksFile">Path of the poll block file.</param>
        public CommBlockDefinitionList(string pollBlocksFile)
        {
        }
    }
}
