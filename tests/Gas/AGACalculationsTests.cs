using System;
using Melmeno.Common.Enums;
using Melmeno.Common.Maths;
using Xunit;

namespace Melmeno.Tests.Gas
{
    /// <summary>
    /// The worked example of the AGA8 Detail equation (AGA Report No. 8 Part 1, 2017, whose Detail
    /// equation and parameters are those of 1994; NIST's reference code prints the same values):
    /// the gas below at 400 K and 50 MPa gives Z = 1.173801364147326, a molar density of
    /// 12.80792403648801 mol/dm³ at a molar mass of 20.54333051 g/mol, and a speed of sound of
    /// 712.6393684057903 m/s.
    /// </summary>
    public class AGACalculationsTests
    {
        private const double Z = 1.173801364147326;
        private const double DensityKgM3 = 12.80792403648801 * 20.54333051;
        private const double SpeedMs = 712.6393684057903;

        // CH4, N2, CO2, C2H6, C3H8, H2O, H2S, H2, CO, O2, i-C4, n-C4, i-C5, n-C5, C6, C7, C8, C9,
        // C10, He, Ar.
        private static readonly double[] Composition =
        {
            0.77824, 0.02, 0.06, 0.08, 0.03, 0.0001, 0.0025, 0.004, 0.002, 0.005, 0.0015, 0.003,
            0.0005, 0.00165, 0.00215, 0.00088, 0.00024, 0.00015, 0.00009, 0.007, 0.001
        };

        [Fact]
        public void MetricGivesTheWorkedExample()
        {
            // 50 MPa = 500 bar a; 400 K = 126.85 °C.
            AssertClose(Z, AGACalculations.AGA8LineCompressibility(500, 126.85, Composition, 14.7, EMeasurementUnits.Metric));
            AssertClose(DensityKgM3, AGACalculations.AGA8LineDensity(500, 126.85, Composition, 14.7, EMeasurementUnits.Metric));
            AssertClose(SpeedMs, AGACalculations.AGA10VOS(500, 126.85, Composition, 14.7, EMeasurementUnits.Metric));
        }

        [Fact]
        public void ImperialGaugeGivesTheWorkedExample()
        {
            // 500 bar a = 7251.8868 psia, less 14.7 psi of atmosphere; 400 K = 260.33 °F.
            double psig = 500 / 0.06894757293 - 14.7;
            AssertClose(Z, AGACalculations.AGA8LineCompressibility(psig, 260.33, Composition, 14.7, EMeasurementUnits.ImperialGauge));
            AssertClose(DensityKgM3 / 16.018463374, AGACalculations.AGA8LineDensity(psig, 260.33, Composition, 14.7, EMeasurementUnits.ImperialGauge));
            AssertClose(SpeedMs / 0.3048, AGACalculations.AGA10VOS(psig, 260.33, Composition, 14.7, EMeasurementUnits.ImperialGauge));
        }

        private static void AssertClose(double expected, double actual)
        {
            Assert.True(Math.Abs(actual - expected) <= 1e-7 * Math.Abs(expected), string.Format("expected {0:R}, got {1:R}", expected, actual));
        }
    }
}
