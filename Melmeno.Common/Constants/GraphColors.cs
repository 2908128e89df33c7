/*
 * Defines three shared WPF gradient brushes for graph states named pass, alarm and warning. Each
 * is a two-stop diagonal blend from a lighter to a darker shade of one hue. The aliases below pin
 * Brush, Color and Point to the WPF types, so the initializers bind to System.Windows.Media.
 */
using System.Windows.Media;

using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;

namespace Melmeno.Common.Constants
{
    public static class GraphColors
    {
        /// <summary>
        /// Offsets 0.0 and 1.0 put the two colours at the ends of the line from StartPoint (0,0) to
        /// EndPoint (1,1). Under the brush's default relative mapping, that line runs from the
        /// top-left to the bottom-right corner of whatever it paints. Readonly fixes only the
        /// field's reference, so every user shares this one brush object.
        /// </summary>
        public static readonly Brush PassGradient = new LinearGradientBrush
        {
            GradientStops =
            {
                new GradientStop
                {
                    Color = Color.FromRgb(124, 155, 139),
                    Offset = 0.0
                },
                new GradientStop
                {
                    Color = Color.FromRgb(50, 150, 100),
                    Offset = 1.0
                }
            },
            StartPoint = new Point(0, 0),
            EndPoint = new Point(1, 1)
        };

        public static readonly Brush AlarmGradient = new LinearGradientBrush
        {
            GradientStops =
            {
                new GradientStop
                {
                    Color = Color.FromRgb(245, 51, 51),
                    Offset = 0.0
                },
                new GradientStop
                {
                    Color = Color.FromRgb(203, 21, 21),
                    Offset = 1.0
                }
            },
            StartPoint = new Point(0, 0),
            EndPoint = new Point(1, 1)
        };

        public static readonly Brush WarningGradient = new LinearGradientBrush
        {
            GradientStops =
            {
                new GradientStop
                {
                    Color = Color.FromRgb(254, 208, 128),
                    Offset = 0.0
                },
                new GradientStop
                {
                    Color = Color.FromRgb(241, 180, 34),
                    Offset = 1.0
                }
            },
            StartPoint = new Point(0, 0),
            EndPoint = new Point(1, 1)
        };
    }
}
