// Stand-in for the ComponentOne WPF chart data and series (C1.WPF.C1Chart), part of a chart
// renderer that is not rebuilt here: plain holders of the items, names and series the callers set.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace C1.WPF.C1Chart
{
    /// <summary>
    /// The chart data: the item names or items source and the series drawn over them.
    /// </summary>
    public class ChartData
    {
        /// <summary>
        /// Creates data without series.
        /// </summary>
        public ChartData()
        {
            this.Children = new Collection<DataSeries>();
        }

        /// <summary>
        /// Gets or sets the names of the items along the X axis.
        /// </summary>
        public IEnumerable ItemNames { get; set; }

        /// <summary>
        /// Gets or sets the items a series' ValueBinding is evaluated against.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }

        /// <summary>
        /// Gets the series.
        /// </summary>
        public Collection<DataSeries> Children { get; private set; }
    }

    /// <summary>
    /// One series: its values (given, or bound per item), its type, axis, label and brushes.
    /// </summary>
    public class DataSeries
    {
        /// <summary>
        /// Gets or sets the series type; null takes the chart's type.
        /// </summary>
        public ChartType? ChartType { get; set; }

        /// <summary>
        /// Gets or sets the values.
        /// </summary>
        public DoubleCollection Values { get; set; }

        /// <summary>
        /// Gets or sets the binding that reads one value from each item of the items source.
        /// </summary>
        public Binding ValueBinding { get; set; }

        /// <summary>
        /// Gets or sets the series label (legend text).
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the name of the X axis the series is drawn against.
        /// </summary>
        public string AxisX { get; set; }

        /// <summary>
        /// Gets or sets the template of a point's tooltip.
        /// </summary>
        public DataTemplate PointTooltipTemplate { get; set; }

        /// <summary>
        /// Gets or sets the fill of the symbols or bars.
        /// </summary>
        public Brush SymbolFill { get; set; }

        /// <summary>
        /// Gets or sets the fill of the connecting line.
        /// </summary>
        public Brush ConnectionFill { get; set; }

        /// <summary>
        /// Gets or sets the brush of the connecting line.
        /// </summary>
        public Brush ConnectionStroke { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the connecting line.
        /// </summary>
        public double ConnectionStrokeThickness { get; set; }
    }

    /// <summary>
    /// A series of X/Y values.
    /// </summary>
    public class XYDataSeries : DataSeries
    {
    }
}
