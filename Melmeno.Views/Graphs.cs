using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Melmeno.ViewModels.DeviceData;
using TalneVan;

namespace Melmeno.Views
{
    /// <summary>
    /// Builds the charts the report's graph controls show.
    /// </summary>
    internal static class GraphCharts
    {
        /// <summary>
        /// A bar chart of the values with optional lower and upper limit lines. The labels are set
        /// before the data, because the chart builds its series when the data arrives.
        /// </summary>
        public static BarChart Bar(string[] names, double[] values, double[] minValues, double[] maxValues,
                                   string label, string minLabel, string maxLabel)
        {
            BarChart chart = new BarChart { AxisLabel = label, MinLabel = minLabel, MaxLabel = maxLabel };
            chart.ItemNames = names;
            chart.MinLimitValues = minValues ?? new double[0];
            chart.MaxLimitValues = maxValues ?? new double[0];
            chart.ItemValues = values;
            return chart;
        }

        /// <summary>
        /// A bar chart of a three-point series whose middle point holds the measured value and
        /// whose limit lines span all three points.
        /// </summary>
        public static BarChart ThreePoint<T>(List<T> points, System.Func<T, double> value, System.Func<T, double> min,
                                             System.Func<T, double> max, string label, string minLabel, string maxLabel)
        {
            return Bar(new[] { string.Empty, label, string.Empty }, points.Select(value).ToArray(),
                       (min == null) ? null : points.Select(min).ToArray(), points.Select(max).ToArray(),
                       label, minLabel, maxLabel);
        }

        /// <summary>
        /// A line chart with one series per meter path over the items of the view; the per-path
        /// values are read from valuePath (inside innerSource when it is given).
        /// </summary>
        public static XYChart PerPath(MeterHealthCheck healthCheck, System.Windows.Data.CollectionViewSource items,
                                      string innerSource, string valuePath, string maxPath, string minPath)
        {
            XYChart chart = new XYChart
            {
                NumberOfPaths = healthCheck.MeterInformation.NumPaths,
                PathNames = healthCheck.MeterInformation.Paths.Select(path => path.Name).ToArray(),
                InnerValueSource = innerSource,
                XYValues = valuePath,
                MaxValue = maxPath,
                MinValue = minPath
            };
            chart.XYItemSource = items;
            return chart;
        }
    }

    /// <summary>
    /// Path performance: the accepted samples of each path against the performance limit.
    /// </summary>
    public class GraphPathPerformance : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphPathPerformance"/> class.
        /// </summary>
        public GraphPathPerformance(MeterHealthCheck healthCheck)
        {
            UsPerformanceTest test = healthCheck.PathPerformanceTest;
            this.Content = GraphCharts.Bar(test.PathNamesForGraph, test.PerformanceValuesForGraph, test.PathLimitsForGraph,
                                           null, test.AxisLabel, test.AxisMinLabel, string.Empty);
        }
    }

    /// <summary>
    /// VOS fingerprint: each path's speed of sound relative to the mean, within its band.
    /// </summary>
    public class GraphVOSFingerprint : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphVOSFingerprint"/> class.
        /// </summary>
        public GraphVOSFingerprint(MeterHealthCheck healthCheck)
        {
            UsVOSFootprintTest test = healthCheck.VOSFootprintTest;
            this.Content = GraphCharts.Bar(test.PathNamesForGraph, test.VOSFingerprintForGraph, test.VOSFingerprintMinValuesForGraph,
                                           test.VOSFingerprintMaxValuesForGraph, test.AxisLabel, test.AxisMinLabel, test.AxisMaxLabel);
        }
    }

    /// <summary>
    /// Path velocity ratio: each path's gas velocity relative to the mean, within its band.
    /// </summary>
    public class GraphPathVelRatio : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphPathVelRatio"/> class.
        /// </summary>
        public GraphPathVelRatio(MeterHealthCheck healthCheck)
        {
            UsPathVOGRatioTest test = healthCheck.PathVOGRatioTest;
            this.Content = GraphCharts.Bar(test.PathNamesForGraph, test.VOGRatioForGraph, test.VOGRatioMinForGraph,
                                           test.VOGRatioMaxForGraph, test.AxisLabel, test.AxisMinLabel, test.AxisMaxLabel);
        }
    }

    /// <summary>
    /// Path AGC ratio: the limit-to-level ratio of each transducer against its minimum.
    /// </summary>
    public class GraphPathAGCRatio : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphPathAGCRatio"/> class.
        /// </summary>
        public GraphPathAGCRatio(MeterHealthCheck healthCheck)
        {
            UsAGCTest test = healthCheck.PathAGCTest;
            this.Content = GraphCharts.Bar(test.RatioNamesForGraph, test.RatioValuesForGraph, test.RatioValuesMinForGraph,
                                           null, test.AxisLabel, test.AxisMinLabel, string.Empty);
        }
    }

    /// <summary>
    /// AGC ratio swirl / axial: the level ratios of path pairs within their band.
    /// </summary>
    public class GraphAGCRatioSwirlAxial : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphAGCRatioSwirlAxial"/> class.
        /// </summary>
        public GraphAGCRatioSwirlAxial(MeterHealthCheck healthCheck)
        {
            UsAGCTest test = healthCheck.PathAGCTest;
            this.Content = GraphCharts.Bar(test.RatioSwAxNames, test.RatioSwAxValues, test.AGCSwirlAxialMin,
                                           test.AGCSwirlAxialMax, test.AxisLabel, test.AxisMinLabel, test.AxisMaxLabel);
        }
    }

    /// <summary>
    /// VOS ratio to AGA10: the deviation of the measured speed of sound from AGA10 against its limit.
    /// </summary>
    public class GraphVOSRatioToAGA10 : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphVOSRatioToAGA10"/> class.
        /// </summary>
        public GraphVOSRatioToAGA10(MeterHealthCheck healthCheck)
        {
            UsVOSTest test = healthCheck.VOSTest;
            this.Content = GraphCharts.ThreePoint(test.VOSRatioToAGA10ForChart, point => point.VOSRatioMeasuredToAGA10, null,
                                                  point => point.AGA10VOSLimit, test.AxisLabel, test.AxisMinLabel, test.AxisMaxLabel);
        }
    }

    /// <summary>
    /// Profile factor: the axial/swirl or the swirl/axial velocity ratio within its band; the
    /// two toggles choose which.
    /// </summary>
    public class GraphProfileFactor : UserControl
    {
        private readonly UsProfileFactorTest mTest;
        private readonly ContentControl mChart = new ContentControl();

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphProfileFactor"/> class.
        /// </summary>
        /// <param name="healthCheck">The health check.</param>
        /// <param name="mode">"Axial" shows axial/swirl first, any other value swirl/axial.</param>
        public GraphProfileFactor(MeterHealthCheck healthCheck, string mode)
        {
            this.mTest = healthCheck.ProfileFactorTest;
            this.AxSw = new RadioButton { Content = "Ax/Sw", Margin = new System.Windows.Thickness(4) };
            this.SwAx = new RadioButton { Content = "Sw/Ax", Margin = new System.Windows.Thickness(4) };
            this.AxSw.Checked += (sender, e) => this.ShowRatio(true);
            this.SwAx.Checked += (sender, e) => this.ShowRatio(false);

            StackPanel toggles = new StackPanel { Orientation = Orientation.Horizontal };
            toggles.Children.Add(this.AxSw);
            toggles.Children.Add(this.SwAx);
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(toggles, System.Windows.Controls.Dock.Top);
            panel.Children.Add(toggles);
            panel.Children.Add(this.mChart);
            this.Content = panel;

            if (mode == "Axial")
                this.AxSw.IsChecked = true;
            else
                this.SwAx.IsChecked = true;
        }

        /// <summary>
        /// Gets the toggle that shows the axial/swirl ratio.
        /// </summary>
        public RadioButton AxSw { get; private set; }

        /// <summary>
        /// Gets the toggle that shows the swirl/axial ratio.
        /// </summary>
        public RadioButton SwAx { get; private set; }

        private void ShowRatio(bool axialToSwirl)
        {
            UsProfileFactorTest test = this.mTest;
            this.mChart.Content = axialToSwirl
                ? GraphCharts.ThreePoint(test.ProfileFactorForChart, point => point.ProfileFactorAxSw, point => point.ProfileFactorAxSwMin,
                                         point => point.ProfileFactorAxSwMax, test.AxisLabel, test.AxisMinLabel, test.AxisMaxLabel)
                : GraphCharts.ThreePoint(test.ProfileFactorForChart, point => point.ProfileFactorSwAx, point => point.ProfileFactorSwAxMin,
                                         point => point.ProfileFactorSwAxMax, test.AxisLabel, test.AxisMinLabel, test.AxisMaxLabel);
        }
    }

    /// <summary>
    /// Asymmetry: the mean asymmetry within its band.
    /// </summary>
    public class GraphAsymmetry : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphAsymmetry"/> class.
        /// </summary>
        public GraphAsymmetry(MeterHealthCheck healthCheck)
        {
            UsAsymmetryTest test = healthCheck.AsymmetryTest;
            this.Content = GraphCharts.ThreePoint(test.AsymmetryForChart, point => point.AsymmetryCalculated, point => point.AsymmetryMin,
                                                  point => point.AsymmetryMax, test.AxisLabel, test.AxisMinLabel, test.AxisMaxLabel);
        }
    }

    /// <summary>
    /// Swirl angle: the mean swirl angle within its band.
    /// </summary>
    public class GraphSwirlAngle : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphSwirlAngle"/> class.
        /// </summary>
        public GraphSwirlAngle(MeterHealthCheck healthCheck)
        {
            UsSwirlAngleTest test = healthCheck.SwirlAngleTest;
            this.Content = GraphCharts.ThreePoint(test.SwirlAngleForChart, point => point.SwirlAngleAverage, point => point.SwirlAngleMin,
                                                  point => point.SwirlAngleMax, test.AxisLabel, test.AxisMinLabel, test.AxisMaxLabel);
        }
    }

    /// <summary>
    /// Turbulence: each path's turbulence per observation against the limit.
    /// </summary>
    public class GraphTurbulence : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphTurbulence"/> class.
        /// </summary>
        public GraphTurbulence(MeterHealthCheck healthCheck)
        {
            XYChart chart = GraphCharts.PerPath(healthCheck, healthCheck.TurbulenceTest.TurbulenceView, string.Empty,
                                                "TurbulenceValues", "TurbulenceLimit", string.Empty);
            chart.MaxLabel = healthCheck.TurbulenceTest.MaxLabel;
            this.Content = chart;
        }
    }

    /// <summary>
    /// VOS: each path's speed of sound per observation within the alarm band.
    /// </summary>
    public class GraphVOS : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphVOS"/> class.
        /// </summary>
        public GraphVOS(MeterHealthCheck healthCheck)
        {
            this.Content = GraphCharts.PerPath(healthCheck, healthCheck.HealthCheckObservationsView, "PathData",
                                               "SpeedOfSound", "MaxVelocityOfSound", "MinVelocityOfSound");
        }
    }

    /// <summary>
    /// VOG: each path's gas velocity per observation within the alarm band.
    /// </summary>
    public class GraphVOG : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphVOG"/> class.
        /// </summary>
        public GraphVOG(MeterHealthCheck healthCheck)
        {
            this.Content = GraphCharts.PerPath(healthCheck, healthCheck.HealthCheckObservationsView, "PathData",
                                               "GasVelocity", "MaxVelocityOfGas", "MinVelocityOfGas");
        }
    }
}
