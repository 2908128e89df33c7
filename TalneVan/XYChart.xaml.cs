/*
 * Wraps the MyChart chart and its MyChartLegend in a control whose settings are all dependency
 * properties, so they can be bound or styled. Axis, legend and series-generation properties copy
 * their new value straight onto MyChart in their change callbacks. The three Y-axis title
 * properties rebuild the title through UpdateAxisYTitle, and the chart type goes through
 * UpdateChartType. Every property that shapes the data (source, path count, value paths, names,
 * strokes and min/max limits) calls UpdateChart, which builds a new ChartData from the current
 * values of all of them. UpdateChart leaves MyChart.Data untouched until XYItemSource is set and
 * NumberOfPaths is above zero, so these properties can be assigned in any order.
 */
using System.Windows;

using C1.WPF.C1Chart;
using C1.WPF.C1Chart.Extended;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;

namespace TalneVan
{
    /// <summary>
    /// Class for generating XY charts. (Bar, line)
    /// </summary>
    public partial class XYChart 
    {
        #region Dependency properties

        /// <summary>
        /// MyChart receives this flag in two places: directly in OnAutoGenerateSeriesChanged, and
        /// again each time UpdateChart builds data, so every rebuild re-applies the current value.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateSeriesProperty =
            DependencyProperty.Register
            ("AutoGenerateSeries", typeof(bool), typeof(XYChart), new FrameworkPropertyMetadata(false, 
                new PropertyChangedCallback(OnAutoGenerateSeriesChanged))
            );

        public bool AutoGenerateSeries
        {
            get { return (bool)GetValue(AutoGenerateSeriesProperty); }
            set { SetValue(AutoGenerateSeriesProperty, value); }
        }

        /// <summary>
        /// Copies the new flag onto MyChart at once without rebuilding the data; the cast of d
        /// holds because the property is registered only for XYChart.
        /// </summary>
        private static void OnAutoGenerateSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            bool value = (bool)e.NewValue;
            chart.MyChart.AutoGenerateSeries = value;
        }

        /// <summary>
        /// Defaults to LineSmoothed. WPF does not raise the change callback for a registered
        /// default, so that default reaches MyChart only when UpdateChart calls UpdateChartType.
        /// </summary>
        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register
            ("ChartType", typeof(EChartType), typeof(XYChart), new FrameworkPropertyMetadata(EChartType.LineSmoothed,
                new PropertyChangedCallback(OnChartTypeChanged))
            );

        public EChartType ChartType
        {
            get { return (EChartType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        /// <summary>
        /// Calls UpdateChartType rather than UpdateChart, so a type change restyles the chart
        /// without building a new ChartData.
        /// </summary>
        private static void OnChartTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart xyChart = (XYChart)d;
            xyChart.UpdateChartType();
        }

        /// <summary>
        /// Maps the control's EChartType onto the C1 chart type; Bar gives bars, Column gives
        /// columns, and every other value, including any added later, falls to LineSymbols.
        /// </summary>
        private void UpdateChartType()
        {
            switch (ChartType)
            {
                case EChartType.Bar:
                    MyChart.ChartType = C1.WPF.C1Chart.ChartType.Bar;
                    break;
                case EChartType.Column:
                    MyChart.ChartType = C1.WPF.C1Chart.ChartType.Column;
                    break;
                case EChartType.LineSmoothed:
                    MyChart.ChartType = C1.WPF.C1Chart.ChartType.LineSymbols;
                    break;
                default:
                    MyChart.ChartType = C1.WPF.C1Chart.ChartType.LineSymbols;
                    break;
            }
        }

        /// <summary>
        /// Count of series that UpdateChart creates. new int() is 0, and at 0 or below UpdateChart
        /// does nothing, so this must be set to a positive value before any data appears. It also
        /// decides whether PathStrokes and PathNames are used.
        /// </summary>
        public static readonly DependencyProperty NumberOfPathsProperty =
            DependencyProperty.Register
            ("NumberOfPaths", typeof(int), typeof(XYChart),
               new FrameworkPropertyMetadata(new int(), OnNumberOfPathsChanged)
               );

        public int NumberOfPaths
        {
            get { return (int)GetValue(NumberOfPathsProperty); }
            set { SetValue(NumberOfPathsProperty, value); }
        }

        /// <summary>
        /// Any change calls UpdateChart; lowering the count to 0 leaves the previous MyChart.Data
        /// in place, because UpdateChart then returns before assigning anything.
        /// </summary>
        private static void OnNumberOfPathsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// Optional prefix for the series binding path. When non-empty each series binds to
        /// InnerValueSource[i].XYValues instead of XYValues[i]; the empty-string default selects
        /// the second form.
        /// </summary>
        public static readonly DependencyProperty InnerValueSourceProperty =
            DependencyProperty.Register("InnerValueSource", typeof(string), typeof(XYChart),
            new FrameworkPropertyMetadata(string.Empty, OnInnerValueSourceChanged));

        public string InnerValueSource
        {
            get { return (string)GetValue(InnerValueSourceProperty); }
            set { SetValue(InnerValueSourceProperty, value); }
        }

        /// <summary>
        /// Rebuilds the data so every series binding picks up the new prefix.
        /// </summary>
        private static void OnInnerValueSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        protected virtual void OnInnerValueSourceChanged(bool oldInnerValueSource, bool newInnerValueSource)
        {
        }

        /// <summary>
        /// The X axis defaults to hidden (false), while the Y axis defaults to visible (true).
        /// </summary>
        public static readonly DependencyProperty AxisXVisibilityProperty =
            DependencyProperty.Register
            ("AxisXVisibility", typeof(bool), typeof(XYChart), new FrameworkPropertyMetadata(false,
                new PropertyChangedCallback(OnAxisXVisibilityChanged))
            );

        public bool AxisXVisibility
        {
            get { return (bool)GetValue(AxisXVisibilityProperty); }
            set { SetValue(AxisXVisibilityProperty, value); }
        }

        /// <summary>
        /// Writes straight to MyChart.View.AxisX, so the change shows without rebuilding data;
        /// every axis grid, unit and visibility callback that follows uses the same direct pattern.
        /// </summary>
        private static void OnAxisXVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            bool value = (bool)e.NewValue;
            chart.MyChart.View.AxisX.Visible = value;
        }

        /// <summary>
        /// The registered defaults give LightGray major X gridlines and Transparent minor ones.
        /// </summary>
        public static readonly DependencyProperty AxisXMajorGridStrokeProperty =
            DependencyProperty.Register
            ("AxisXMajorGridStroke", typeof(Brush), typeof(XYChart), new FrameworkPropertyMetadata(Brushes.LightGray,
                new PropertyChangedCallback(OnAxisXMajorGridStrokeChanged))
            );

        public Brush AxisXMajorGridStroke
        {
            get { return (Brush)GetValue(AxisXMajorGridStrokeProperty); }
            set { SetValue(AxisXMajorGridStrokeProperty, value); }
        }

        private static void OnAxisXMajorGridStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            Brush value = (Brush)e.NewValue;
            chart.MyChart.View.AxisX.MajorGridStroke = value;
        }

        /// <summary>
        /// Thickness of the major X gridlines, default 1, applied straight to the axis like the
        /// other axis settings.
        /// </summary>
        public static readonly DependencyProperty AxisXMajorGridStrokeThicknessProperty =
            DependencyProperty.Register
            ("AxisXMajorGridStrokeThickness", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)1,
                new PropertyChangedCallback(OnAxisXMajorGridStrokeThicknessChanged))
            );

        public double AxisXMajorGridStrokeThickness
        {
            get { return (double)GetValue(AxisXMajorGridStrokeThicknessProperty); }
            set { SetValue(AxisXMajorGridStrokeThicknessProperty, value); }
        }

        private static void OnAxisXMajorGridStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            double value = (double)e.NewValue;
            chart.MyChart.View.AxisX.MajorGridStrokeThickness = value;
        }

        /// <summary>
        /// Major and minor X spacing default to 10 and 5, so with defaults each major interval
        /// holds two minor intervals.
        /// </summary>
        public static readonly DependencyProperty AxisXMajorUnitProperty =
            DependencyProperty.Register
            ("AxisXMajorUnit", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)10,
                new PropertyChangedCallback(OnAxisXMajorUnitChanged))
            );

        public double AxisXMajorUnit
        {
            get { return (double)GetValue(AxisXMajorUnitProperty); }
            set { SetValue(AxisXMajorUnitProperty, value); }
        }

        private static void OnAxisXMajorUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            double value = (double)e.NewValue;
            chart.MyChart.View.AxisX.MajorUnit = value;
        }

        public static readonly DependencyProperty AxisXMinorGridStrokeProperty =
            DependencyProperty.Register
            ("AxisXMinorGridStroke", typeof(Brush), typeof(XYChart), new FrameworkPropertyMetadata(Brushes.Transparent,
                new PropertyChangedCallback(OnAxisXMinorGridStrokeChanged))
            );

        public Brush AxisXMinorGridStroke
        {
            get { return (Brush)GetValue(AxisXMinorGridStrokeProperty); }
            set { SetValue(AxisXMinorGridStrokeProperty, value); }
        }

        private static void OnAxisXMinorGridStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            Brush value = (Brush)e.NewValue;
            chart.MyChart.View.AxisX.MinorGridStroke = value;
        }

        public static readonly DependencyProperty AxisXMinorGridStrokeThicknessProperty =
            DependencyProperty.Register
            ("AxisXMinorGridStrokeThickness", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)1,
                new PropertyChangedCallback(OnAxisXMinorGridStrokeThicknessChanged))
            );

        public double AxisXMinorGridStrokeThickness
        {
            get { return (double)GetValue(AxisXMinorGridStrokeThicknessProperty); }
            set { SetValue(AxisXMinorGridStrokeThicknessProperty, value); }
        }

        private static void OnAxisXMinorGridStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            double value = (double)e.NewValue;
            chart.MyChart.View.AxisX.MinorGridStrokeThickness = value;
        }

        public static readonly DependencyProperty AxisXMinorUnitProperty =
            DependencyProperty.Register
            ("AxisXMinorUnit", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)5,
                new PropertyChangedCallback(OnAxisXMinorUnitChanged))
            );

        public double AxisXMinorUnit
        {
            get { return (double)GetValue(AxisXMinorUnitProperty); }
            set { SetValue(AxisXMinorUnitProperty, value); }
        }

        private static void OnAxisXMinorUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            double value = (double)e.NewValue;
            chart.MyChart.View.AxisX.MinorUnit = value;
        }

        /// <summary>
        /// Visible by default, unlike the X axis.
        /// </summary>
        public static readonly DependencyProperty AxisYVisibilityProperty =
            DependencyProperty.Register
            ("AxisYVisibility", typeof(bool), typeof(XYChart), new FrameworkPropertyMetadata(true,
                new PropertyChangedCallback(OnAxisYVisibilityChanged))
            );

        public bool AxisYVisibility
        {
            get { return (bool)GetValue(AxisYVisibilityProperty); }
            set { SetValue(AxisYVisibilityProperty, value); }
        }

        private static void OnAxisYVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            bool value = (bool)e.NewValue;
            chart.MyChart.View.AxisY.Visible = value;
        }

        /// <summary>
        /// The Y-axis gridline defaults reverse the X axis: major lines Transparent, minor lines
        /// Gray.
        /// </summary>
        public static readonly DependencyProperty AxisYMajorGridStrokeProperty =
            DependencyProperty.Register
            ("AxisYMajorGridStroke", typeof(Brush), typeof(XYChart), new FrameworkPropertyMetadata(Brushes.Transparent,
                new PropertyChangedCallback(OnAxisYMajorGridStrokeChanged))
            );

        public Brush AxisYMajorGridStroke
        {
            get { return (Brush)GetValue(AxisYMajorGridStrokeProperty); }
            set { SetValue(AxisYMajorGridStrokeProperty, value); }
        }

        private static void OnAxisYMajorGridStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            Brush value = (Brush)e.NewValue;
            chart.MyChart.View.AxisY.MajorGridStroke = value;
        }

        public static readonly DependencyProperty AxisYMajorGridStrokeThicknessProperty =
            DependencyProperty.Register
            ("AxisYMajorGridStrokeThickness", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)1,
                new PropertyChangedCallback(OnAxisYMajorGridStrokeThicknessChanged))
            );

        public double AxisYMajorGridStrokeThickness
        {
            get { return (double)GetValue(AxisYMajorGridStrokeThicknessProperty); }
            set { SetValue(AxisYMajorGridStrokeThicknessProperty, value); }
        }

        private static void OnAxisYMajorGridStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            double value = (double)e.NewValue;
            chart.MyChart.View.AxisY.MajorGridStrokeThickness = value;
        }

        /// <summary>
        /// The Y major and minor units both default to 10, so with defaults the minor interval
        /// equals the major interval.
        /// </summary>
        public static readonly DependencyProperty AxisYMajorUnitProperty =
            DependencyProperty.Register
            ("AxisYMajorUnit", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)10,
                new PropertyChangedCallback(OnAxisYMajorUnitChanged))
            );

        public double AxisYMajorUnit
        {
            get { return (double)GetValue(AxisYMajorUnitProperty); }
            set { SetValue(AxisYMajorUnitProperty, value); }
        }

        private static void OnAxisYMajorUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            double value = (double)e.NewValue;
            chart.MyChart.View.AxisY.MajorUnit = value;
        }

        public static readonly DependencyProperty AxisYMinorGridStrokeProperty =
            DependencyProperty.Register
            ("AxisYMinorGridStroke", typeof(Brush), typeof(XYChart), new FrameworkPropertyMetadata(Brushes.Gray,
                new PropertyChangedCallback(OnAxisYMinorGridStrokeChanged))
            );

        public Brush AxisYMinorGridStroke
        {
            get { return (Brush)GetValue(AxisYMinorGridStrokeProperty); }
            set { SetValue(AxisYMinorGridStrokeProperty, value); }
        }

        private static void OnAxisYMinorGridStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            Brush value = (Brush)e.NewValue;
            chart.MyChart.View.AxisY.MinorGridStroke = value;
        }

        public static readonly DependencyProperty AxisYMinorGridStrokeThicknessProperty =
            DependencyProperty.Register
            ("AxisYMinorGridStrokeThickness", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)1,
                new PropertyChangedCallback(OnAxisYMinorGridStrokeThicknessChanged))
            );

        public double AxisYMinorGridStrokeThickness
        {
            get { return (double)GetValue(AxisYMinorGridStrokeThicknessProperty); }
            set { SetValue(AxisYMinorGridStrokeThicknessProperty, value); }
        }

        private static void OnAxisYMinorGridStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            double value = (double)e.NewValue;
            chart.MyChart.View.AxisY.MinorGridStrokeThickness = value;
        }

        public static readonly DependencyProperty AxisYMinorUnitProperty =
            DependencyProperty.Register
            ("AxisYMinorUnit", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)10,
                new PropertyChangedCallback(OnAxisYMinorUnitChanged))
            );

        public double AxisYMinorUnit
        {
            get { return (double)GetValue(AxisYMinorUnitProperty); }
            set { SetValue(AxisYMinorUnitProperty, value); }
        }

        private static void OnAxisYMinorUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            double value = (double)e.NewValue;
            chart.MyChart.View.AxisY.MinorUnit = value;
        }

        /// <summary>
        /// Title text for the Y axis. It is never applied on its own: the callbacks for this
        /// property, its alignment and its padding all call UpdateAxisYTitle, which reads the
        /// current value of each.
        /// </summary>
        public static readonly DependencyProperty AxisYTitleProperty =
            DependencyProperty.Register
            ("AxisYTitle", typeof(string), typeof(XYChart), new FrameworkPropertyMetadata(string.Empty,
                new PropertyChangedCallback(OnAxisYTitleChanged))
            );

        public string AxisYTitle
        {
            get { return (string)GetValue(AxisYTitleProperty); }
            set { SetValue(AxisYTitleProperty, value); }
        }

        private static void OnAxisYTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateAxisYTitle();
        }

        /// <summary>
        /// Defaults to right-aligned title text.
        /// </summary>
        public static readonly DependencyProperty AxisYTitleTextAlignmentProperty =
            DependencyProperty.Register
            ("AxisYTitleTextAlignment", typeof(TextAlignment), typeof(XYChart), new FrameworkPropertyMetadata(TextAlignment.Right,
                new PropertyChangedCallback(OnAxisYTitleTextAlignmentChanged))
            );
        
        public TextAlignment AxisYTitleTextAlignment
        {
            get { return (TextAlignment)GetValue(AxisYTitleTextAlignmentProperty); }
            set { SetValue(AxisYTitleTextAlignmentProperty, value); }
        }

        private static void OnAxisYTitleTextAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateAxisYTitle();
        }

        /// <summary>
        /// Default padding is 10 at the bottom only; Thickness takes left, top, right, bottom.
        /// </summary>
        public static readonly DependencyProperty AxisYTitlePaddingProperty =
            DependencyProperty.Register
            ("AxisYTitlePadding", typeof(Thickness), typeof(XYChart), new FrameworkPropertyMetadata(new Thickness(0, 0, 0, 10),
                new PropertyChangedCallback(OnAxisYTitlePaddingChanged))
            );
                
        public Thickness AxisYTitlePadding
        {
            get { return (Thickness)GetValue(AxisYTitlePaddingProperty); }
            set { SetValue(AxisYTitlePaddingProperty, value); }
        }

        private static void OnAxisYTitlePaddingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateAxisYTitle();
        }

        /// <summary>
        /// Its View becomes the ItemsSource of the chart data. While this is null UpdateChart does
        /// nothing; it is one of the two conditions, with NumberOfPaths above zero, for building
        /// series. Each rebuild takes the View as it is at that moment.
        /// </summary>
        public static readonly DependencyProperty XYItemSourceProperty =
            DependencyProperty.Register
            ("XYItemSource", typeof(CollectionViewSource), typeof(XYChart),
               new FrameworkPropertyMetadata(null, OnXYItemSourceChanged)
               );

        public CollectionViewSource XYItemSource
        {
            get { return (CollectionViewSource)GetValue(XYItemSourceProperty); }
            set { SetValue(XYItemSourceProperty, value); }
        }

        /// <summary>
        /// Runs only when the CollectionViewSource instance itself is replaced, not when items
        /// inside its view change.
        /// </summary>
        private static void OnXYItemSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// Series labels, used only when the array length equals NumberOfPaths exactly; otherwise
        /// every series gets a generated name. The callback fires when a new array is assigned, not
        /// when elements of the same array are edited.
        /// </summary>
        public static readonly DependencyProperty PathNamesProperty =
            DependencyProperty.Register
            ("PathNames", typeof(string[]), typeof(XYChart),
               new FrameworkPropertyMetadata(new string[] { }, OnPathNamesChanged)
               );

        public string[] PathNames
        {
            get { return (string[])GetValue(PathNamesProperty); }
            set { SetValue(PathNamesProperty, value); }
        }

        private static void OnPathNamesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// Property path for the series values, combined with a per-series index in UpdateChart.
        /// While it is empty, UpdateChart assigns a ChartData with no series and no limit lines.
        /// </summary>
        public static readonly DependencyProperty XYValuesProperty =
            DependencyProperty.Register
            ("XYValues", typeof(string), typeof(XYChart),
               new FrameworkPropertyMetadata(string.Empty, OnXYValuesChanged)
               );

        public string XYValues
        {
            get { return (string)GetValue(XYValuesProperty); }
            set { SetValue(XYValuesProperty, value); }
        }

        private static void OnXYValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// One brush per series, taken by index, defaulting to DefaultColors.Brushes. An array
        /// shorter than NumberOfPaths is not applied at all, and entries beyond NumberOfPaths are
        /// not used.
        /// </summary>
        public static readonly DependencyProperty PathStrokesProperty =
            DependencyProperty.Register
            ("PathStrokes", typeof(Brush[]), typeof(XYChart),
               new FrameworkPropertyMetadata(DefaultColors.Brushes, OnPathStrokesChanged)
               );

        public Brush[] PathStrokes
        {
            get { return (Brush[])GetValue(PathStrokesProperty); }
            set { SetValue(PathStrokesProperty, value); }
        }

        private static void OnPathStrokesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// Thickness applied to every series, default 2; unlike strokes and names it has no length
        /// condition.
        /// </summary>
        public static readonly DependencyProperty PathStrokeThicknessProperty =
            DependencyProperty.Register
            ("PathStrokeThickness", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)2,
                new PropertyChangedCallback(OnPathStrokeThicknessChanged))
            );

        public double PathStrokeThickness
        {
            get { return (double)GetValue(PathStrokeThicknessProperty); }
            set { SetValue(PathStrokeThicknessProperty, value); }
        }

        private static void OnPathStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// Binding path for the upper limit line; while empty, no upper line is added.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register
            ("MaxValue", typeof(string), typeof(XYChart),
               new FrameworkPropertyMetadata(string.Empty, OnMaxValueChanged)
               );

        public string MaxValue
        {
            get { return (string)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        private static void OnMaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register
            ("MinValue", typeof(string), typeof(XYChart),
               new FrameworkPropertyMetadata(string.Empty, OnMinValueChanged)
               );

        public string MinValue
        {
            get { return (string)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        private static void OnMinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// Legend texts for the limit lines default to "Max." and "Min."; changing either one, or
        /// any limit stroke or thickness below, rebuilds all data.
        /// </summary>
        public static readonly DependencyProperty MaxLabelProperty =
            DependencyProperty.Register
            ("MaxLabel", typeof(string), typeof(XYChart),
               new FrameworkPropertyMetadata("Max.", OnMaxLabelChanged)
               );

        public string MaxLabel
        {
            get { return (string)GetValue(MaxLabelProperty); }
            set { SetValue(MaxLabelProperty, value); }
        }

        private static void OnMaxLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        public static readonly DependencyProperty MinLabelProperty =
            DependencyProperty.Register
            ("MinLabel", typeof(string), typeof(XYChart),
               new FrameworkPropertyMetadata("Min.", OnMinLabelChanged)
               );

        public string MinLabel
        {
            get { return (string)GetValue(MinLabelProperty); }
            set { SetValue(MinLabelProperty, value); }
        }

        private static void OnMinLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// Brush for the upper line, used for both its stroke and its fill; defaults to
        /// DefaultColors.MaxLimitBrush.
        /// </summary>
        public static readonly DependencyProperty MaxStrokeProperty =
            DependencyProperty.Register
            ("MaxStroke", typeof(Brush), typeof(XYChart),
               new FrameworkPropertyMetadata(DefaultColors.MaxLimitBrush, OnMaxStrokeChanged)
               );

        public Brush MaxStroke
        {
            get { return (Brush)GetValue(MaxStrokeProperty); }
            set { SetValue(MaxStrokeProperty, value); }
        }

        private static void OnMaxStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// Both limit line thicknesses default to 2, matching PathStrokeThickness.
        /// </summary>
        public static readonly DependencyProperty MaxStrokeThicknessProperty =
            DependencyProperty.Register
            ("MaxStrokeThickness", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)2,
                new PropertyChangedCallback(OnMaxStrokeThicknessChanged))
            );

        public double MaxStrokeThickness
        {
            get { return (double)GetValue(MaxStrokeThicknessProperty); }
            set { SetValue(MaxStrokeThicknessProperty, value); }
        }

        private static void OnMaxStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        public static readonly DependencyProperty MinStrokeProperty =
            DependencyProperty.Register
            ("MinStroke", typeof(Brush), typeof(XYChart),
               new FrameworkPropertyMetadata(DefaultColors.MinLimitBrush, OnMinStrokeChanged)
               );

        public Brush MinStroke
        {
            get { return (Brush)GetValue(MinStrokeProperty); }
            set { SetValue(MinStrokeProperty, value); }
        }

        private static void OnMinStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        public static readonly DependencyProperty MinStrokeThicknessProperty =
            DependencyProperty.Register
            ("MinStrokeThickness", typeof(double), typeof(XYChart), new FrameworkPropertyMetadata((double)2,
                new PropertyChangedCallback(OnMinStrokeThicknessChanged))
            );

        public double MinStrokeThickness
        {
            get { return (double)GetValue(MinStrokeThicknessProperty); }
            set { SetValue(MinStrokeThicknessProperty, value); }
        }

        private static void OnMinStrokeThicknessChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.UpdateChart();
        }

        /// <summary>
        /// Collapsed by default. This is the only property here that acts on MyChartLegend rather
        /// than on MyChart.
        /// </summary>
        public static readonly DependencyProperty LegendVisibilityProperty =
            DependencyProperty.Register
            ("LegendVisibility", typeof(Visibility), typeof(XYChart),
               new FrameworkPropertyMetadata(Visibility.Collapsed, OnLegendVisibilityChanged)
               );

        public Visibility LegendVisibility
        {
            get { return (Visibility)GetValue(LegendVisibilityProperty); }
            set { SetValue(LegendVisibilityProperty, value); }
        }

        /// <summary>
        /// Sets the legend element's Visibility directly; by standard WPF rules Hidden keeps its
        /// layout space and Collapsed gives it up.
        /// </summary>
        private static void OnLegendVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XYChart chart = (XYChart)d;
            chart.MyChartLegend.Visibility = (Visibility)e.NewValue;
        }

        #endregion //Dependency properties

        /// <summary>
        /// InitializeComponent must run before UpdateChart, because UpdateChart reaches MyChart.
        /// </summary>
        public XYChart()
        {
            InitializeComponent();
            // With XYItemSource still at its null default this returns without touching MyChart;
            // the chart is built when properties are set afterwards.
            UpdateChart();
        }

        /// <summary>
        /// Builds a new TextBlock from all three title properties and replaces the axis title.
        /// Example: AxisYTitle "kPa" with the other two at their defaults gives right-aligned "kPa"
        /// with 10 units of padding below.
        /// </summary>
        private void UpdateAxisYTitle()
        {
            Axis axisY = MyChart.View.AxisY;
            TextBlock title = new TextBlock()
            {
                Text = AxisYTitle,
                TextAlignment = AxisYTitleTextAlignment,
                Padding = AxisYTitlePadding
            };
            axisY.Title = title;
        }

        /// <summary>
        /// Rebuilds the whole data set. It checks the source and the count, syncs
        /// AutoGenerateSeries and the chart type, creates one XYDataSeries per path with binding,
        /// brush, thickness and label, appends optional max and min trend lines, then puts the
        /// finished ChartData into MyChart in one assignment. When a check fails, the previous Data
        /// stays shown.
        /// </summary>
        private void UpdateChart()
        {
            if (XYItemSource != null)
            {
                if (NumberOfPaths > 0)
                {
                    // Re-applied here as well as in its callback, so each rebuild carries the
                    // current flag even if it was never changed from its default.
                    MyChart.AutoGenerateSeries = AutoGenerateSeries;

                    // The type is set before Data is assigned, so the new series appear directly
                    // in the chosen type.
                    UpdateChartType();

                    #region data series

                    // A fresh ChartData bound to the current view on each call; series from
                    // earlier rebuilds are not carried over.
                    var chartData = new ChartData()
                    {
                        ItemsSource = XYItemSource.View
                    };

                    chartData.Children.Clear();

                    // Without a value path no series can be bound, so the limit lines inside this
                    // block are skipped as well and an empty ChartData is assigned below.
                    if (!string.IsNullOrEmpty(XYValues))
                    {
                        // index runs from 0 to NumberOfPaths-1 and serves as the position in the
                        // bound collection and as the index into PathStrokes and PathNames.
                        for (int index = 0; index < NumberOfPaths; index++)
                        {
                            var dataSeries = new XYDataSeries();

                            string path;

                            // Example: InnerValueSource "Rows", XYValues "Value" and index 1 give
                            // the path "Rows[1].Value".
                            if (InnerValueSource != string.Empty)
                            {
                                path = InnerValueSource + "[" + index + "]." + XYValues;
                            }
                            else
                            {
                                // Example: XYValues "Readings" and index 2 give "Readings[2]", the
                                // third element of an indexable member on each item.
                                path = XYValues + "[" + index + "]";
                            }

                            // The binding is evaluated against each item of XYItemSource.View, so
                            // every item supplies one point to each series.
                            dataSeries.ValueBinding = new Binding(path);
                            // Brushes are applied only when there is one for every series.
                            // Example: 3 paths with 2 brushes sets none and leaves the chart's own
                            // colors; 3 paths with 5 brushes uses the first 3. ConnectionFill gets
                            // the same brush so that filled types such as bars match the line
                            // color.
                            if (PathStrokes.Length >= NumberOfPaths)
                            {
                                dataSeries.ConnectionStroke = PathStrokes[index];
                                dataSeries.ConnectionFill = PathStrokes[index];
                            }
                            dataSeries.ConnectionStrokeThickness = PathStrokeThickness;
                            // Names need an exact count; with 3 paths, both 2 names and 4 names
                            // fall back to generated labels.
                            if (PathNames.Length == NumberOfPaths)
                            {
                                dataSeries.Label = PathNames[index];
                            }
                            else
                            {
                                // Generated labels are one-based: index 0 becomes "Path 1".
                                dataSeries.Label = "Path " + (index + 1);
                            }
                            chartData.Children.Add(dataSeries);
                        }

                        // The upper limit line is appended after all series, so it follows them in
                        // ChartData.Children.
                        if (MaxValue != string.Empty)
                        {
                            // FitType.MaxY fits this trend line to the largest value bound by
                            // MaxValue; it uses the max stroke for both its line and its fill.
                            var maxLimitTrendLine = new TrendLine()
                            {
                                ValueBinding = new Binding(MaxValue),
                                FitType = FitType.MaxY,
                                ConnectionStrokeThickness = MaxStrokeThickness,
                                ConnectionStroke = MaxStroke,
                                ConnectionFill = MaxStroke,
                                Label = MaxLabel
                            };
                            chartData.Children.Add(maxLimitTrendLine);
                        }

                        // Built the same way with MinY for the lower limit; either limit can be
                        // present without the other.
                        if (MinValue != string.Empty)
                        {
                            var minLimitTrendLine = new TrendLine()
                            {
                                ValueBinding = new Binding(MinValue),
                                FitType = FitType.MinY,
                                ConnectionStrokeThickness = MinStrokeThickness,
                                ConnectionStroke = MinStroke,
                                ConnectionFill = MinStroke,
                                Label = MinLabel
                            };
                            chartData.Children.Add(minLimitTrendLine);
                        }
                    }

                    // Assigning the completed ChartData replaces the previous data in one step,
                    // after the type and the auto-generate flag have been set.
                    MyChart.Data = chartData;
                    #endregion
                }
            }
        }
    }
}
