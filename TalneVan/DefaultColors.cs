using System.Windows.Media;

namespace TalneVan
{
    /// <summary>
    /// The default brushes of the charts: the bars, the two limit lines and one stroke per path.
    /// Every brush is frozen, so the shared instances can serve as dependency property defaults.
    /// </summary>
    public static class DefaultColors
    {
        /// <summary>
        /// Fill of the value bars.
        /// </summary>
        public static readonly Brush BarBrush = Frozen(Color.FromRgb(70, 130, 180));

        /// <summary>
        /// Stroke of the lower limit line.
        /// </summary>
        public static readonly Brush MinLimitBrush = Frozen(Color.FromRgb(255, 140, 0));

        /// <summary>
        /// Stroke of the upper limit line.
        /// </summary>
        public static readonly Brush MaxLimitBrush = Frozen(Color.FromRgb(205, 0, 0));

        /// <summary>
        /// Per-path strokes, indexed by path; there is one for each of up to eight paths.
        /// </summary>
        public static readonly Brush[] Brushes =
        {
            Frozen(Color.FromRgb(31, 119, 180)),
            Frozen(Color.FromRgb(44, 160, 44)),
            Frozen(Color.FromRgb(148, 103, 189)),
            Frozen(Color.FromRgb(140, 86, 75)),
            Frozen(Color.FromRgb(227, 119, 194)),
            Frozen(Color.FromRgb(23, 190, 207)),
            Frozen(Color.FromRgb(188, 189, 34)),
            Frozen(Color.FromRgb(127, 127, 127))
        };

        private static Brush Frozen(Color color)
        {
            SolidColorBrush brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
