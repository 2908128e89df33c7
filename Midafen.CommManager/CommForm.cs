using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ISSLib.Tag;

namespace Midafen.CommManager
{
    /// <summary>
    /// The diagnostics window: the protocols' states in the title, and every tag with its last
    /// value and scan time, refreshed every second.
    /// </summary>
    internal class CommForm : Form
    {
        private readonly CommManager manager;
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private readonly Timer refresh = new Timer { Interval = 1000 };

        /// <summary>
        /// Initializes a new instance of the <see cref="CommForm"/> class.
        /// </summary>
        /// <param name="manager">The communication manager shown.</param>
        internal CommForm(CommManager manager)
        {
            this.manager = manager;
            this.Width = 640;
            this.Height = 480;
            this.list.Columns.Add("Tag", 260);
            this.list.Columns.Add("Value", 200);
            this.list.Columns.Add("Last scan", 140);
            this.Controls.Add(this.list);
            this.refresh.Tick += (sender, e) => this.Fill();
            this.FormClosed += (sender, e) => this.refresh.Dispose();
            this.Fill();
            this.refresh.Start();
        }

        private void Fill()
        {
            this.Text = "Communication: " + string.Join(", ", this.manager.Protocols.Select(
                p => p.Device.DeviceDefinition.DeviceName + " " + p.CommStatus));
            this.list.BeginUpdate();
            this.list.Items.Clear();
            if (this.manager.Tags != null)
            {
                foreach (IssTag tag in this.manager.Tags)
                {
                    string scanned = tag.LastScanTime == DateTime.MinValue ? string.Empty : tag.LastScanTime.ToString("T");
                    this.list.Items.Add(new ListViewItem(new[] { tag.Name, Convert.ToString(tag.TagValue, CultureInfo.InvariantCulture), scanned }));
                }
            }
            this.list.EndUpdate();
        }
    }
}
