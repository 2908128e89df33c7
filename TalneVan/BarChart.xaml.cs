/*
 * Wraps a C1 WPF chart in a user control whose dependency properties hold bar names, bar values,
 * optional lower and upper limit values, brushes and labels. Replacing any of the four arrays
 * calls UpdateChart, which clears ChartData and rebuilds its series from the current property
 * values. Brush and label properties have no change callback, so new values only appear at the
 * next rebuild. A change of BarChartType only sets Chart.ChartType; the series types and
 * TrendLine.IsDependent follow it at the next rebuild.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using C1.WPF.C1Chart;

using System.Windows.Resources;

using System.IO.Packaging;

namespace TalneVan {
    public partial class BarChart : UserControl
    {        
        public BarChart()
        {
            // Builds the XAML-defined content, which includes the Chart, ChartData and TrendLine
            // elements that the other methods use, so it must run before any of them.
            InitializeComponent();
        }

        #region Public Properties

        #region ChartType Property
        /// <summary>
        /// Registered under the name "ChartType" with Column as the default. WPF does not run the
        /// callback for the default value, so Chart.ChartType keeps whatever the XAML gives it
        /// until a different BarChartType is set.
        /// </summary>
        public static readonly DependencyProperty BarChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(EChartType), typeof(BarChart),
                                        new FrameworkPropertyMetadata(EChartType.Column,
                                                                    OnChartTypeChanged)); 

        private static void OnChartTypeChanged(DependencyObject d,
                                               DependencyPropertyChangedEventArgs e)
        {
            // The cast holds because the property is registered on BarChart, so d is always a
            // BarChart or a subclass.
            BarChart chart = (BarChart)d;
            chart.UpdateChartType();
        }
        
        private void UpdateChartType()
        {
            // Maps the control's EChartType onto the C1 ChartType. For example, LineSmoothed
            // becomes ChartType.LineSmoothed, and any value not listed falls back to Column. Only
            // Chart.ChartType is changed here; the series built by UpdateChart are left as they
            // are.
            switch (BarChartType)
            {
                case (EChartType.Bar):
                    Chart.ChartType = ChartType.Bar;
                    break;
                case (EChartType.LineSmoothed):
                    Chart.ChartType = ChartType.LineSmoothed;
                    break;
                case (EChartType.Column):
                    Chart.ChartType = ChartType.Column;
                    break;
                default:
                    Chart.ChartType = ChartType.Column;
                    break;
            }
        }
        /// <summary>
        /// Gets or sets the chart type
        /// </summary>
        public EChartType BarChartType
        {
            get { return (EChartType)GetValue(BarChartTypeProperty); }
            set { SetValue(BarChartTypeProperty, value); }
        }
        #endregion

        #region BarFill Property
        /// <summary>
        /// The default brush comes from DefaultColors. With no callback, changing it after data is
        /// loaded does not recolour the bars until one of the arrays is replaced.
        /// </summary>
        public static readonly DependencyProperty BarFillBrushProperty =
            DependencyProperty.Register("BarFillBrush", typeof(Brush), typeof(BarChart),
                                        new FrameworkPropertyMetadata(DefaultColors.BarBrush)); 

        /// <summary>
        /// Gets or sets the bar fill brush
        /// </summary>
        public Brush BarFillBrush
        {
            get { return (Brush)GetValue(BarFillBrushProperty); }
            set { SetValue(BarFillBrushProperty, value); }
        }
        #endregion

        #region MinLimitBrush Property
        /// <summary>
        /// Used for both the line and the fill of the lower limit series, read only when
        /// UpdateChart runs.
        /// </summary>
        public static readonly DependencyProperty MinLimitBrushProperty =
            DependencyProperty.Register("MinLimitBrush", typeof(Brush), typeof(BarChart),
                                        new FrameworkPropertyMetadata(DefaultColors.MinLimitBrush)); 

        /// <summary>
        /// Gets or sets the brush of the lower limit line
        /// </summary>
        public Brush MinLimitBrush
        {
            get { return (Brush)GetValue(MinLimitBrushProperty); }
            set { SetValue(MinLimitBrushProperty, value); }
        }
        #endregion

        #region MaxLimitBrush Property
        /// <summary>
        /// Used for both the line and the fill of the upper limit series, read only when
        /// UpdateChart runs.
        /// </summary>
        public static readonly DependencyProperty MaxLimitBrushProperty =
            DependencyProperty.Register("MaxLimitBrush", typeof(Brush), typeof(BarChart),
                                        new FrameworkPropertyMetadata(DefaultColors.MaxLimitBrush)); 

        /// <summary>
        /// Gets or sets the brush of the upper limit line
        /// </summary>
        public Brush MaxLimitBrush
        {
            get { return (Brush)GetValue(MaxLimitBrushProperty); }
            set { SetValue(MaxLimitBrushProperty, value); }
        }
        #endregion

        #region AxisLabel
        /// <summary>
        /// Identifies the AxisLabel dependency property.
        /// </summary>
        public static readonly DependencyProperty AxisLabelProperty =
            DependencyProperty.Register("AxisLabel", typeof(string), typeof(BarChart),
                new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the label of the value series.
        /// </summary>
        public string AxisLabel
        {
            get { return (string)GetValue(AxisLabelProperty); }
            set { SetValue(AxisLabelProperty, value); }
        }
        #endregion

        #region MinLabel
        /// <summary>
        /// Identifies the MinLabel dependency property.
        /// </summary>
        public static readonly DependencyProperty MinLabelProperty =
            DependencyProperty.Register("MinLabel", typeof(string), typeof(BarChart),
                new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the label of the lower limit series.
        /// </summary>
        public string MinLabel
        {
            get { return (string)GetValue(MinLabelProperty); }
            set { SetValue(MinLabelProperty, value); }
        }
        #endregion

        #region MaxLabel
        /// <summary>
        /// Identifies the MaxLabel dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxLabelProperty =
            DependencyProperty.Register("MaxLabel", typeof(string), typeof(BarChart),
                new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the label of the upper limit series.
        /// </summary>
        public string MaxLabel
        {
            get { return (string)GetValue(MaxLabelProperty); }
            set { SetValue(MaxLabelProperty, value); }
        }
        #endregion

        #region ItemNames
        /// <summary>
        /// Identifies the ItemNames dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemNamesProperty =
            DependencyProperty.Register("ItemNames", typeof(string[]), typeof(BarChart),
                new FrameworkPropertyMetadata(new string[0],ItemNamesChanged));
        
        private static void ItemNamesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BarChart chart = (BarChart)d;
            // Fires only when a different array reference is assigned; changing elements inside
            // the current array does not rebuild the chart.
            chart.UpdateChart();
        }

        /// <summary>
        /// Gets or sets the item names.
        /// </summary>
        public string[] ItemNames
        {
            get { return (string[])GetValue(ItemNamesProperty); }
            set { SetValue(ItemNamesProperty, value); }
        }
        #endregion

        #region ItemValues
        /// <summary>
        /// Identifies the ItemValues dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemValuesProperty =
            DependencyProperty.Register("ItemValues", typeof(double[]), typeof(BarChart),
                new FrameworkPropertyMetadata(new double[0], ItemValuesChanged));

        
        private static void ItemValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BarChart chart = (BarChart)d;
            // As with ItemNames, only assigning a new array reference triggers the rebuild.
            chart.UpdateChart();
        }


        
        /// <summary>
        /// Gets or sets the item values.
        /// </summary>
        public double[] ItemValues
        {
            get { return (double[])GetValue(ItemValuesProperty); }
            set { SetValue(ItemValuesProperty, value);  }
        }
        #endregion

        #region MinLimitValues
        /// <summary>
        /// Identifies the MinLimitValues dependency property.
        /// </summary>
        public static readonly DependencyProperty MinLimitValuesProperty =
            DependencyProperty.Register("MinLimitValues", typeof(double[]), typeof(BarChart),
                new FrameworkPropertyMetadata(new double[0], OnMinLimitValuesChanged));

        private static void OnMinLimitValuesChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            BarChart chart = (BarChart)d;
            // Assigning a new array, including an empty one, rebuilds the chart; the empty case
            // removes the lower limit line.
            chart.UpdateChart();
        }

        
        /// <summary>
        /// Gets or sets the lower limit values.
        /// </summary>
        public double[] MinLimitValues
        {
            get { return (double[])GetValue(MinLimitValuesProperty); }
            set { SetValue(MinLimitValuesProperty, value); }
        }
        #endregion

        #region MaxLimitValues
        /// <summary>
        /// Identifies the MaxLimitValues dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxLimitValuesProperty =
            DependencyProperty.Register("MaxLimitValues", typeof(double[]), typeof(BarChart),
                new FrameworkPropertyMetadata(new double[0], OnMaxLimitValuesChanged));

        private static void OnMaxLimitValuesChanged(DependencyObject d,
          DependencyPropertyChangedEventArgs e)
        {
            BarChart chart = (BarChart)d;
            // Assigning a new array, including an empty one, rebuilds the chart; the empty case
            // removes the upper limit line.
            chart.UpdateChart();
        }

        /// <summary>
        /// Gets or sets the upper limit values.
        /// </summary>
        public double[] MaxLimitValues
        {
            get { return (double[])GetValue(MaxLimitValuesProperty); }
            set { SetValue(MaxLimitValuesProperty, value); }
        }
        #endregion
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs after each replacement of ItemNames, ItemValues, MinLimitValues or MaxLimitValues.
        /// Setting several of these in a row therefore rebuilds the chart once per assignment, and
        /// only the last rebuild sees all of the new data.
        /// </summary>
        private void UpdateChart()
        {
            // TrendLine's IsDependent flag is set on every rebuild from the current BarChartType,
            // so a later type change alone does not update it.
            TrendLine.IsDependent = (BarChartType == EChartType.Bar);

            ChartData.ItemNames = ItemNames;
            // Clearing first keeps repeated rebuilds from stacking duplicate series.
            ChartData.Children.Clear();

            // Only Bar keeps its own type here; Column and LineSmoothed both give a Column value
            // series. So LineSmoothed affects Chart.ChartType alone. The tooltip template is
            // looked up by key in the control's resources on every rebuild.
            DataSeries valueSeries = new DataSeries()
            {
                PointTooltipTemplate = (DataTemplate)Resources["ChartToolTip"],
                ChartType = (BarChartType == EChartType.Bar) ? ChartType.Bar : ChartType.Column,
                SymbolFill = BarFillBrush,
                Label= AxisLabel,
                Values = new DoubleCollection(ItemValues)
                
            };

            // The value series is always added first, so it sits at index 0 of ChartData.Children.
            ChartData.Children.Add(valueSeries);

            // The length is not compared with ItemValues, so a limit array with a different count
            // is plotted exactly as given. For example, values {3,5,7} with limits {2,2,2} give a
            // bar series plus one three-point line. Reading Length throws if the property was set
            // to null.
            if (MinLimitValues.Length > 0)
            {
                // Drawn as a line on the x axis named "TrendLine" instead of the bars' axis, with
                // both fill and stroke taken from MinLimitBrush.
                DataSeries lowerSeries = new DataSeries()
                {
                    Values = new DoubleCollection(MinLimitValues),
                    ChartType = ChartType.Line,
                    AxisX = "TrendLine",
                    ConnectionFill = MinLimitBrush,
                    ConnectionStroke = MinLimitBrush,
                    Label= MinLabel
                };
                ChartData.Children.Add(lowerSeries);
            }

            // Added after the lower series. With both limits present the order is value, lower,
            // upper (indices 0, 1, 2); with only upper limits it is index 1.
            if (MaxLimitValues.Length > 0)
            {
                // Mirrors the lower series on the same "TrendLine" axis, but uses MaxLimitBrush
                // and MaxLabel.
                DataSeries upperSeries = new DataSeries()
                {
                    Values = new DoubleCollection(MaxLimitValues),
                    ChartType = ChartType.Line,
                    AxisX = "TrendLine",
                    ConnectionFill = MaxLimitBrush,
                    ConnectionStroke = MaxLimitBrush,
                    Label= MaxLabel
                };
                ChartData.Children.Add(upperSeries);
            }
        }
        #endregion
    }
}
