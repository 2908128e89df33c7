/*
 * Converts imperial and customary values to metric by multiplying by one fixed factor per
 * quantity. Only the two temperature methods and the psig method shift a zero point before
 * scaling. All methods are static, so callers use them without an instance.
 */
namespace Melmeno.Common.Maths
{
    public class ToMetric
    {
        public static double InchToMeter(double number)
        {
            return number * 0.0254;
        }

        public static double FeetToMeter(double number)
        {
            return number * 0.3048;
        }

        /// <summary>
        /// The factor is cubic metres per cubic foot, so 100 cf/h gives about 2.832 m³/h.
        /// </summary>
        public static double CfhToCmh(double number)
        {
            return number * 0.028316847;
        }

        public static double LbFtToKgMeter(double number)
        {
            return number * 16.018463374;
        }

        public static double CpToPas(double number)
        {
            return number * 0.001;
        }

        public static double PsiaToKpa(double number)
        {
            return number * 6.894757293168361;
        }

        public static double PsiaToBara(double number)
        {
            return number * 0.06894757293;
        }

        /// <summary>
        /// atmosPressure must be in psia, since it is added to the gauge value before the single
        /// psi-to-bar factor is applied.
        /// </summary>
        public static double PsigToBara(double number, double atmosPressure)
        {
            return (number + atmosPressure) * 0.06894757293;
        }

        /// <summary>
        /// Adding 459.67 gives Rankine, and scaling by 5/9 gives kelvin: 60 °F becomes about 288.71
        /// K.
        /// </summary>
        public static double FahrenheitToKelvin(double number)
        {
            return (number + 459.67) * 0.5555555555555556;
        }

        public static double FahrenheitToCelsius(double number)
        {
            return (number - 32) * 0.5555555555555556;
        }

        public static double GallonsToMeterCubed(double number)
        {
            return number * 0.00454609;
        }
   }
}
