// Stand-in for the ComponentOne WPF chart view and axes (C1.WPF.C1Chart), part of a chart
// renderer that is not rebuilt here: plain holders of the axis settings the callers set.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.C1Chart
{
    /// <summary>
    /// The direction of an axis.
    /// </summary>
    public enum AxisType
    {
        X,
        Y
    }

    /// <summary>
    /// The chart view: the main X and Y axes and any further axes.
    /// </summary>
    public class ChartView
    {
        /// <summary>
        /// Creates a view with an X and a Y axis and no further axes.
        /// </summary>
        public ChartView()
        {
            this.AxisX = new Axis { AxisType = AxisType.X };
            this.AxisY = new Axis { AxisType = AxisType.Y };
        }

        /// <summary>
        /// Gets the main X axis.
        /// </summary>
        public Axis AxisX { get; private set; }

        /// <summary>
        /// Gets the main Y axis.
        /// </summary>
        public Axis AxisY { get; private set; }

        /// <summary>
        /// Gets the further axes; a series names one through its AxisX.
        /// </summary>
        public Collection<Axis> Axes { get; } = new Collection<Axis>();
    }

    /// <summary>
    /// One axis with its grid and title settings.
    /// </summary>
    public class Axis : FrameworkElement
    {
        /// <summary>
        /// Creates a visible axis.
        /// </summary>
        public Axis()
        {
            this.Visible = true;
        }

        /// <summary>
        /// Gets or sets the direction of the axis.
        /// </summary>
        public AxisType AxisType { get; set; }

        /// <summary>
        /// Gets or sets whether the axis depends on the main axis of its direction.
        /// </summary>
        public bool IsDependent { get; set; }

        /// <summary>
        /// Gets or sets whether the axis is shown.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the axis title.
        /// </summary>
        public object Title { get; set; }

        /// <summary>
        /// Gets or sets the brush of the major grid lines.
        /// </summary>
        public Brush MajorGridStroke { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the major grid lines.
        /// </summary>
        public double MajorGridStrokeThickness { get; set; }

        /// <summary>
        /// Gets or sets the distance between major grid lines.
        /// </summary>
        public double MajorUnit { get; set; }

        /// <summary>
        /// Gets or sets the brush of the minor grid lines.
        /// </summary>
        public Brush MinorGridStroke { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the minor grid lines.
        /// </summary>
        public double MinorGridStrokeThickness { get; set; }

        /// <summary>
        /// Gets or sets the distance between minor grid lines.
        /// </summary>
        public double MinorUnit { get; set; }
    }
}
