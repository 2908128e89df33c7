/*
 * Checks the unit conversions with worked values. UnitConverter.Switch converts one value toward a
 * named measurement system for a given measurement type. ProcessConditions.Convert rewrites
 * process pressure, base pressure and temperature in place, between metric, imperial gauge and
 * imperial absolute, using a given atmospheric pressure.
 */
using Melmeno.Common.Enums;
using Melmeno.Common.Maths;
using Melmeno.Common.ProcessData;
using Xunit;

namespace Melmeno.Tests.Common
{
    public class UnitConversionTests
    {
        [Fact]
        public void SwitchConvertsTowardsTheNamedSystem()
        {
            // 10 ft/s is 3.048 m/s; 1 m is 39.37007874 in; 32 °F is 273.15 K; 288.15 K is 59 °F.
            Assert.Equal(3.048, UnitConverter.Switch(10, EMeasurementUnits.Metric, EMeasurementTypes.Velocity), 9);
            Assert.Equal(39.37007874, UnitConverter.Switch(1, EMeasurementUnits.ImperialAbsolute, EMeasurementTypes.Length), 9);
            Assert.Equal(273.15, UnitConverter.Switch(32, EMeasurementUnits.Metric, EMeasurementTypes.Temperature), 9);
            // (288.15 − 273.15) × 9/5 + 32 = 59.
            Assert.Equal(59, UnitConverter.Switch(288.15, EMeasurementUnits.ImperialAbsolute, EMeasurementTypes.Temperature), 9);
        }

        [Fact]
        public void GaugeToAbsoluteAddsTheAtmosphericPressure()
        {
            var conditions = new ProcessConditions { ProcessPressure = 600, BasePressure = 0, ProcessTemperature = 60 };

            // With 14.7 psi atmospheric, 600 psig becomes 614.7 psia and a base pressure of 0
            // becomes 14.7, while the temperature stays at 60.
            conditions.Convert(EMeasurementUnits.ImperialGauge, EMeasurementUnits.ImperialAbsolute, 14.7);

            Assert.Equal(614.7, conditions.ProcessPressure, 9);
            Assert.Equal(14.7, conditions.BasePressure, 9);
            Assert.Equal(60, conditions.ProcessTemperature, 9);

            // Converting back to gauge subtracts the same 14.7 again.
            conditions.Convert(EMeasurementUnits.ImperialAbsolute, EMeasurementUnits.ImperialGauge, 14.7);
            Assert.Equal(600, conditions.ProcessPressure, 9);
        }

        [Fact]
        public void MetricAndImperialConvertPressureAndTemperature()
        {
            // 10 bar a = 145.0377377 psia, 130.3377377 psig at 14.7 psi; 20 °C = 68 °F.
            var conditions = new ProcessConditions { ProcessPressure = 10, ProcessTemperature = 20 };

            conditions.Convert(EMeasurementUnits.Metric, EMeasurementUnits.ImperialGauge, 14.7);
            // This check allows six decimal places, not nine.
            Assert.Equal(130.3377377, conditions.ProcessPressure, 6);
            Assert.Equal(68, conditions.ProcessTemperature, 9);

            // The reverse conversion must restore the starting 10 bar and 20 °C.
            conditions.Convert(EMeasurementUnits.ImperialGauge, EMeasurementUnits.Metric, 14.7);
            Assert.Equal(10, conditions.ProcessPressure, 6);
            Assert.Equal(20, conditions.ProcessTemperature, 9);
        }
    }
}
