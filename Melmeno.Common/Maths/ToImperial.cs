/*
 * Static multipliers and offsets that turn metric readings into imperial ones; each method depends
 * only on its arguments, and the pressure methods that take atmosPressure expect it already in
 * psi.
 */
namespace Melmeno.Common.Maths
{
    public class ToImperial
    {
        public static double MeterToInch(double number)
        {
            return number * 39.37007874;
        }

        public static double MeterToFeet(double number)
        {
            return number * 3.280839895;
        }

        public static double CmhToCfh(double number)
        {
            return number * 35.314666721;
        }

        public static double KgMeterToLbFt(double number)
        {
            return number * 0.062427961;
        }

        public static double PasToCp(double number)
        {
            return number * 1000;
        }

        public static double KpaToPsia(double number)
        {
            return number * 0.145037738;
        }

        public static double BaraToPsia(double number)
        {
            return number * 14.50377377;
        }

        /// <summary>
        /// Converts to psia first, then subtracts atmosphere: 1 bara gives 14.504 psia, and with
        /// 14.7 for atmosphere that is about -0.196 psig.
        /// </summary>
        public static double BaraToPsig(double number, double atmosPressure)
        {
            return number * 14.50377377 - atmosPressure;
        }

        public static double PsiaToPsig(double number, double atmosPressure)
        {
            return number - atmosPressure;
        }

        public static double PsigToPsia(double number, double atmosPressure)
        {
            return number + atmosPressure;
        }

        public static double KelvinToFahrenheit(double number)
        {
            // Shifts to Celsius before scaling: 300 K gives 26.85 °C, then 80.33 °F.
            return (number - 273.15) * 1.8 + 32;
        }

        public static double CelsiusToFahrenheit(double number)
        {
            return 1.8 * number + 32;
        }

        public static double MeterCubedToGallons(double number)
        {
            // The factor gives imperial gallons, not US gallons.
            return number * 219.969248299;
        }
    }
}
