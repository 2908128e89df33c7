using System;
using Melmeno.Common.Enums;

namespace Melmeno.Common.Maths
{
    /// <summary>
    /// Converts units from metric to imperial and vice versa.
    /// </summary>
    public class UnitConverter
    {
        /// <summary>
        /// Converts units by measurement.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <param name="units">Measurement Units.</param>
        /// <param name="measureType">Measurement Type.</param>
        /// <returns>Converted Value.</returns>
        public static double Switch(double value, EMeasurementUnits units, EMeasurementTypes measureType)
        {
            // The units argument names the target system. Metric converts an imperial value into
            // metric, and every other value converts a metric value into imperial.
            switch (measureType)
            {
                case EMeasurementTypes.Length:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToMetric.InchToMeter(value);
                    }
                    return ToImperial.MeterToInch(value);
                // Distance uses feet instead of the inches used by Length.
                case EMeasurementTypes.Distance:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToMetric.FeetToMeter(value);
                    }
                    return ToImperial.MeterToFeet(value);

                // Velocity shares the feet/metre conversion with Distance. A per-second rate keeps
                // its time unit, so only the length part changes, for example ft/s to m/s.
                case EMeasurementTypes.Velocity:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToMetric.FeetToMeter(value);
                    }
                    return ToImperial.MeterToFeet(value);

                case EMeasurementTypes.Density:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToMetric.LbFtToKgMeter(value);
                    }
                    return ToImperial.KgMeterToLbFt(value);

                case EMeasurementTypes.Viscosity:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToMetric.CpToPas(value);
                    }
                    return ToImperial.PasToCp(value);

                case EMeasurementTypes.Pressure:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToMetric.PsiaToKpa(value);
                    }
                    return ToImperial.KpaToPsia(value);

                // Temperature is converted between Fahrenheit and Kelvin, not Celsius, even though
                // the metric symbol table shows °C.
                case EMeasurementTypes.Temperature:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToMetric.FahrenheitToKelvin(value);
                    }
                    return ToImperial.KelvinToFahrenheit(value);

                case EMeasurementTypes.Flow:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToMetric.CfhToCmh(value);
                    }
                    return ToImperial.CmhToCfh(value);

                case EMeasurementTypes.Volume:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToMetric.GallonsToMeterCubed(value);
                    }
                    return ToImperial.MeterCubedToGallons(value);

                // MIssData converts the meter's AccVF_F/AccVF_R values and their errors as
                // reciprocal speeds, a time per distance (s/m, s/ft). Its factor is the inverse of
                // Velocity's, so Velocity's two conversions swap here: 1 s/ft is 3.2808 s/m and
                // 1 s/m is 0.3048 s/ft. Nothing is divided, so 0 stays 0 and NaN stays NaN.
                case EMeasurementTypes.ReciprocalSpeed:
                    if (units == EMeasurementUnits.Metric)
                    {
                        return ToImperial.MeterToFeet(value);
                    }
                    return ToMetric.FeetToMeter(value);

                // Measurement types with no case here, such as Angle or Percentage, return 0.0 and
                // not the input value, so callers must not send them here expecting them to pass
                // through.
                default: return 0.0;
            }
        }
    }
}
