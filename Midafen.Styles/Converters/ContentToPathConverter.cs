/*
 * Builds path segments that outline a shape sized to a content presenter's rendered width: a
 * rounded top-left corner, a flat top edge, then a curve down the right.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;


namespace Midafen.Styles.Converters
{
	public class ContentToPathConverter: IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The bound value must be a ContentPresenter, or the cast fails.
			ContentPresenter presenter = (ContentPresenter)value;
			// ActualWidth 65 gives 100, so the top edge ends at x 87 and the curve ends at (100,
			// 22).
			double width = presenter.ActualWidth + 35;
			PathSegmentCollection pathSegmentCollection = new PathSegmentCollection(4);
			pathSegmentCollection.Add(new LineSegment(new Point(1.0, 7.0), true));
			pathSegmentCollection.Add(new ArcSegment(new Point(7.0, 1.0), new Size(6.0, 6.0), 45.0, false, SweepDirection.Clockwise, false));
			pathSegmentCollection.Add(new LineSegment(new Point(width - 13.0, 1.0), true));
			pathSegmentCollection.Add(new BezierSegment(new Point(width - 7.0, 1.0), new Point(width - 3.0, 10.0), new Point(width, 22.0), true));
			return pathSegmentCollection;
		}


		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only one-way conversion is supported.
			throw new NotImplementedException();
		}
	}
}
