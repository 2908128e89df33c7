/*
 * Pins the static helpers of UsCalculations to hand-worked numbers. These cover path efficiency
 * and percent deviations, swirl angle, asymmetry and turbulence with their NaN cases, and the path
 * layouts chosen either by meter type or by alternating positions.
 */
using System.Collections.Generic;
using Melmeno.Common.Enums;
using Melmeno.Common.Maths;
using Xunit;

namespace Melmeno.Tests.Data
{
    public class UsCalculationsTests
    {
        [Fact]
        public void PathFiguresAreRatiosAndPercentDeviations()
        {
            // Efficiency is valid samples over sample rate, in percent, so 9 of 10 gives 90; a
            // zero sample rate gives 0 instead of a division by zero.
            Assert.Equal(90, UsCalculations.CalculatePathEfficiency(9, 10), 9);
            Assert.Equal(0, UsCalculations.CalculatePathEfficiency(9, 0), 9);
            // Path 402 m/s against meter 400 m/s: +0.5 %; gas velocity 5.0 against 4.9 reference.
            Assert.Equal(0.5, UsCalculations.CalculateDeviationVOStoVOSAvg(402, 400), 9);
            // This deviation is relative to the first argument: (4.9 - 5.0) / 5.0 gives -2 %.
            Assert.Equal(-2, UsCalculations.CalculateDeviation(5.0, 4.9), 9);
            // Path index 1 holds 402 m/s, and dividing it by the mean of 398 and 402 gives 1.005.
            Assert.Equal(1.005, UsCalculations.CalculateVOSGraphical(new[] { 398.0, 402.0 }, 1), 9);
            Assert.Equal(2.5, UsCalculations.CalculateSeriesLimitLevel(50000, 20000, 12), 9);
            // 1000 Hz at 1000 m3/h full scale: 3600 pulses per m3.
            Assert.Equal(3600, UsCalculations.CalculateMeterFactor(1000, 1000), 9);
        }

        [Fact]
        public void SwirlAngleAsymmetryAndTurbulence()
        {
            // tan 45° = 1: atan((11 - 9) / (11 + 9)) = atan(0.1) = 5.71059314°.
            Assert.Equal(5.71059314, UsCalculations.CalculateSwirlAngle(new[] { 11.0, 9.0 }, 45), 8);
            // A single swirl velocity cannot form the pair in the formula, so the result is NaN.
            Assert.Equal(double.NaN, UsCalculations.CalculateSwirlAngle(new[] { 11.0 }, 45));
            // Outer axial paths 5.2 and 4.8, middle left out: 0.4 / 10 = 0.04.
            Assert.Equal(0.04, UsCalculations.CalculateAsymmetry(5, new[] { 5.2, 5.0, 4.8 }), 9);
            Assert.Equal(double.NaN, UsCalculations.CalculateAsymmetry(5, new[] { 5.2 }));
            // Mean 10, standard deviation 1: 10 %.
            Assert.Equal(10, UsCalculations.CalculateTurbulence(new[] { 9.0, 11.0 }), 9);
        }

        [Fact]
        public void LayoutIsUnknownByTypeAndAlternatesByPathCount()
        {
            // Type 12 has no built-in layout, so both lookups are empty. Passing true reads the
            // first argument as a path count and alternates, putting even indexes on axial paths
            // and odd ones on swirl paths.
            Assert.Empty(UsCalculations.GetSwirlPaths(12));
            Assert.Empty(UsCalculations.GetAxialPaths(12));
            Assert.Equal(new[] { 0, 2, 4 }, UsCalculations.GetAxialPaths(5, true));
            Assert.Equal(new[] { 1, 3 }, UsCalculations.GetSwirlPaths(5, true));

            // With the type unknown, three paths fall back to the alternating layout and are named
            // from 1. Only two lengths are given, yet path 2 still gets its 0.9.
            var paths = UsCalculations.GetPaths(new List<double> { 60, 70, 60 }, new List<double> { 0.4, 0.9 }, 3, 12);

            Assert.Equal(new[] { "Path 1", "Path 2", "Path 3" }, paths.ConvertAll(p => p.Name).ToArray());
            Assert.Equal(new[] { EPathType.Axial, EPathType.Swirl, EPathType.Axial }, paths.ConvertAll(p => p.PathType).ToArray());
            Assert.Equal(0.9, paths[1].Length);
            // Only path 2 is swirl, so the swirl average is its 70 degrees.
            Assert.Equal(70, UsCalculations.CalculateSwirlPathAngleAverage(paths));
        }
    }
}
