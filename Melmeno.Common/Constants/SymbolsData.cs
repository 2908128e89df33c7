/*
 * Supplies unit symbol strings for three unit systems: metric, imperial absolute and imperial
 * gauge. Each is a 13-entry array in one shared order, and the fields below give named indexes
 * from 0 to 12 into that order. A caller picks the array for the active unit system and indexes it
 * with a field such as Pressure to get the label for that quantity.
 */
using System.Windows;

namespace Melmeno.Common.Constants
{
    public static class SymbolsData
    {
        /// <summary>
        /// Entry order must match the index fields below, so adding or moving a symbol means
        /// updating all three arrays and the indexes together.
        /// </summary>
        public static readonly string[] SymbolsMetric =
            {
                "m",        // length
                "°",        // angle
                "kg/m³",    // density
                "Pa.s",     // viscosity
                "m/s",      // velocity
                "m³/h",     // flow rate
                "Pulses/m³",// pulse
                "%",        // percentage
                "Bar a",    // pressure
                "°C",       // temperature
                "kg",       // weight
                "m³",       // volume
                "cmh"       // flow
            };

        /// <summary>
        /// This matches SymbolsMetric entry by entry. For example, index 9 gives "°F" here where
        /// the metric array gives "°C".
        /// </summary>
        public static readonly string[] SymbolsImperialAbsolute =
            {
                "in",       // length
                "°",        // angle
                "lb/ACF",   // density
                "cP",       // viscosity
                "ft/s",     // velocity
                "ft³/h",    // flow rate
                "Pulses/ft³",// pulse
                "%",        // percentage
                "Psi a",    // pressure
                "°F",       // temperature
                "lb",       // weight
                "Gal",      // volume
                "cfh"       // flow
            };

        /// <summary>
        /// This differs from SymbolsImperialAbsolute only at index 8, where pressure reads "Psi g"
        /// instead of "Psi a".
        /// </summary>
        public static readonly string[] SymbolsImperialGauge =
            {
                "in",       // length
                "°",        // angle
                "lb/ACF",   // density
                "cP",       // viscosity
                "ft/s",     // velocity
                "ft³/h",    // flow rate
                "Pulses/ft³",// pulse
                "%",        // percentage
                "Psi g",    // pressure
                "°F",       // temperature
                "lb",       // weight
                "Gal",      // volume
                "cfh"       // flow
            };

        /// <summary>
        /// For example, SymbolsMetric[Temperature] is SymbolsMetric[9], "°C". These are readonly
        /// fields rather than const, so they cannot serve as switch case labels.
        /// </summary>
        public static readonly int Length = 0;
        public static readonly int Angle = 1;
        public static readonly int Density = 2;
        public static readonly int Viscosity = 3;
        public static readonly int Velocity = 4;
        public static readonly int FlowRate = 5;
        public static readonly int Pulse = 6;
        public static readonly int Percentage = 7;
        public static readonly int Pressure = 8;
        public static readonly int Temperature = 9;
        public static readonly int Weight = 10;
        public static readonly int Volume = 11;
        public static readonly int Flow = 12;
    }
}
