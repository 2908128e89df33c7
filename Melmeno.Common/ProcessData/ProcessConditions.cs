/*
 * Holds one set of process and base conditions plus AGA-derived results, and rewrites the
 * temperatures and pressures in place when the unit system changes. The unit constructor seeds 60
 * °F and 600 psig, or that point expressed in psia or in °C and bara. Convert trusts the caller to
 * name the unit the values are currently in, and a repeated call converts them again. Convert
 * leaves the AGA10VOS, AGA8 and viscosity fields untouched.
 */
using System;

using Melmeno.Common.Enums;
using Melmeno.Common.Maths;

namespace Melmeno.Common.ProcessData
{
    public class ProcessConditions
    {
        public double ProcessPressure { get; set; }

        public double ProcessTemperature { get; set; }

        public double BasePressure { get; set; }

        public double BaseTemperature { get; set; }

        public double CombTemperature { get; set; }

        public double AGA10VOS { get; set; }

        public double AGA8LineCompressibility { get; set; }

        public double AGA8LineDensity { get; set; }

        public double CalculatedViscosity { get; set; }

        /// <summary>
        /// Leaves every field at zero and implies no unit system.
        /// </summary>
        public ProcessConditions()
        {
            this.ProcessPressure = 0;
            this.ProcessTemperature = 0;
            this.BasePressure = 0;
            this.BaseTemperature = 0;
            this.CombTemperature = 0;
            this.AGA10VOS = 0;
            this.AGA8LineCompressibility = 0;
            this.AGA8LineDensity = 0;
            this.CalculatedViscosity = 0;
        }

        /// <summary>
        /// AGA and viscosity fields are not set here and stay at zero. A unit outside the three
        /// cases leaves every field at zero.
        /// </summary>
        public ProcessConditions(EMeasurementUnits unit, double atmosPressure)
        {
            switch (unit)
            {
                case EMeasurementUnits.Metric:
                    // These match the imperial defaults: 60 °F is 15.556 °C. With atmosPressure at
                    // 14.696 psia, 600 psig becomes 614.696 × 0.06894757 ≈ 42.382 bara. This case
                    // ignores atmosPressure.
                    this.BasePressure = 1.014;
                    this.ProcessPressure = 42.382;
                    this.BaseTemperature = 15.556;
                    this.ProcessTemperature = 15.556;
                    this.CombTemperature = 15.556;
                    break;
                case EMeasurementUnits.ImperialAbsolute:
                    // At gauge zero the absolute pressure equals atmospheric, so base is
                    // atmosPressure and process adds it to 600. atmosPressure must therefore be in
                    // psia.
                    this.BasePressure = atmosPressure;
                    this.ProcessPressure = 600 + atmosPressure;
                    this.BaseTemperature = 60;
                    this.ProcessTemperature = 60;
                    this.CombTemperature = 60;
                    break;
                case EMeasurementUnits.ImperialGauge:
                    this.BasePressure = 0;
                    this.ProcessPressure = 600;
                    this.BaseTemperature = 60;
                    this.ProcessTemperature = 60;
                    this.CombTemperature = 60;
                    break;
            }
        }

        /// <summary>
        /// The outer switch picks the target unit and the inner switch picks the source, because
        /// the steps needed depend on both.
        /// </summary>
        public void Convert(EMeasurementUnits oldUnit, EMeasurementUnits newUnit, double atmosPressure)
        {
            // Without this early return, a same-unit call would convert values that are already in
            // the target unit.
            if (oldUnit == newUnit)
            {
                return;
            }

            switch (newUnit)
            {
                case EMeasurementUnits.Metric:
                    // Both imperial systems use Fahrenheit, so temperatures convert whatever the
                    // source. Pressure then depends on whether the source was absolute or gauge.
                    this.BaseTemperature = ToMetric.FahrenheitToCelsius(this.BaseTemperature);
                    this.ProcessTemperature = ToMetric.FahrenheitToCelsius(this.ProcessTemperature);
                    this.CombTemperature = ToMetric.FahrenheitToCelsius(this.CombTemperature);
                    switch (oldUnit)
                    {
                        case EMeasurementUnits.ImperialAbsolute:
                            this.BasePressure = ToMetric.PsiaToBara(this.BasePressure);
                            this.ProcessPressure = ToMetric.PsiaToBara(this.ProcessPressure);
                            break;
                        case EMeasurementUnits.ImperialGauge:
                            // Atmosphere is added before scaling, so 0 psig with atmosPressure
                            // 14.696 gives about 1.013 bara.
                            this.BasePressure = ToMetric.PsigToBara(this.BasePressure, atmosPressure);
                            this.ProcessPressure = ToMetric.PsigToBara(this.ProcessPressure, atmosPressure);
                            break;
                    }
                    break;
                case EMeasurementUnits.ImperialGauge:
                    switch (oldUnit)
                    {
                        // Between the two imperial systems only pressure moves, by the atmospheric
                        // offset. Fahrenheit temperatures stay as they are.
                        case EMeasurementUnits.ImperialAbsolute:
                            this.BasePressure = ToImperial.PsiaToPsig(this.BasePressure, atmosPressure);
                            this.ProcessPressure = ToImperial.PsiaToPsig(this.ProcessPressure, atmosPressure);
                            break;
                        case EMeasurementUnits.Metric:
                            this.BaseTemperature = ToImperial.CelsiusToFahrenheit(this.BaseTemperature);
                            this.ProcessTemperature = ToImperial.CelsiusToFahrenheit(this.ProcessTemperature);
                            this.CombTemperature = ToImperial.CelsiusToFahrenheit(this.CombTemperature);
                            // Metric to gauge needs atmosPressure to remove the atmosphere; the
                            // absolute target below does not take it.
                            this.BasePressure = ToImperial.BaraToPsig(this.BasePressure, atmosPressure);
                            this.ProcessPressure = ToImperial.BaraToPsig(this.ProcessPressure, atmosPressure);
                            break;
                    }
                    break;
                case EMeasurementUnits.ImperialAbsolute:
                    switch (oldUnit)
                    {
                        case EMeasurementUnits.ImperialGauge:
                            this.BasePressure = ToImperial.PsigToPsia(this.BasePressure, atmosPressure);
                            this.ProcessPressure = ToImperial.PsigToPsia(this.ProcessPressure, atmosPressure);
                            break;
                        case EMeasurementUnits.Metric:
                            this.BaseTemperature = ToImperial.CelsiusToFahrenheit(this.BaseTemperature);
                            this.ProcessTemperature = ToImperial.CelsiusToFahrenheit(this.ProcessTemperature);
                            this.CombTemperature = ToImperial.CelsiusToFahrenheit(this.CombTemperature);
                            this.BasePressure = ToImperial.BaraToPsia(this.BasePressure);
                            this.ProcessPressure = ToImperial.BaraToPsia(this.ProcessPressure);
                            break;
                    }
                    break;
            }
        }
    }
}
