// Stand-in for the ComponentOne WPF chart control (C1.WPF.C1Chart), a chart renderer that is not
// rebuilt here: C1Chart and C1ChartLegend are plain WPF controls that hold the chart type, view
// and data the callers set, and draw no chart. Only the members TalneVan uses exist.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF.C1Chart")]

namespace C1.WPF.C1Chart
{
    /// <summary>
    /// The kinds of chart the callers choose between.
    /// </summary>
    public enum ChartType
    {
        Bar,
        Column,
        Line,
        LineSmoothed,
        LineSymbols
    }

    /// <summary>
    /// Holds the chart type, the view (axes) and the data (series); its content is a child
    /// element such as the legend.
    /// </summary>
    public class C1Chart : ContentControl
    {
        /// <summary>
        /// Creates an empty chart with a default view and no data.
        /// </summary>
        public C1Chart()
        {
            this.View = new ChartView();
            this.Data = new ChartData();
        }

        /// <summary>
        /// Gets or sets the chart type.
        /// </summary>
        public ChartType ChartType { get; set; }

        /// <summary>
        /// Gets or sets whether series are generated from the items source.
        /// </summary>
        public bool AutoGenerateSeries { get; set; }

        /// <summary>
        /// Gets or sets the view with its axes.
        /// </summary>
        public ChartView View { get; set; }

        /// <summary>
        /// Gets or sets the data with its series.
        /// </summary>
        public ChartData Data { get; set; }
    }

    /// <summary>
    /// The chart legend; only its visibility is used.
    /// </summary>
    public class C1ChartLegend : Control
    {
    }
}
