// Stand-in for the ComponentOne WPF chart trend line (C1.WPF.C1Chart.Extended), part of a chart
// renderer that is not rebuilt here: a plain series that holds its fit type.
using C1.WPF.C1Chart;

namespace C1.WPF.C1Chart.Extended
{
    /// <summary>
    /// How a trend line follows its values.
    /// </summary>
    public enum FitType
    {
        /// <summary>A horizontal line at the largest Y value.</summary>
        MaxY,

        /// <summary>A horizontal line at the smallest Y value.</summary>
        MinY
    }

    /// <summary>
    /// A line fitted to the values of its binding.
    /// </summary>
    public class TrendLine : XYDataSeries
    {
        /// <summary>
        /// Gets or sets the fit type.
        /// </summary>
        public FitType FitType { get; set; }
    }
}
