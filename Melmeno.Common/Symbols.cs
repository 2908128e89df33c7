/*
 * Resolves the display unit symbol for each of thirteen quantities, such as length, pressure and
 * flow, in one measurement system. The constructor picks one of three SymbolsData tables by the
 * EMeasurementUnits value and reads every property from it with a shared key. The strings are read
 * once at construction and do not follow a later unit change, so a new unit needs a new instance.
 * The using directive for Enums sits inside the namespace, so it resolves to Melmeno.Common.Enums.
 */
namespace Melmeno.Common
{
    using Enums;

    using Melmeno.Common.Constants;

    /// <summary>
    /// Setters are public, so a caller can override a single symbol after construction.
    /// </summary>
    public class Symbols
    {
        public string Length { get; set; }

        public string Angle { get; set; }

        public string Density { get; set; }

        public string Viscosity { get; set; }

        public string Velocity { get; set; }

        public string FlowRate { get; set; }

        public string Pulse { get; set; }

        public string Percent { get; set; }

        public string Pressure { get; set; }

        public string Temperature { get; set; }

        public string Weight { get; set; }

        public string Volume { get; set; }
        
        public string Flow { get; set; }

        /// <summary>
        /// Each case fills all thirteen properties from its own table; a unit outside the three
        /// cases leaves them all null.
        /// </summary>
        public Symbols(EMeasurementUnits unit)
        {
            switch (unit)
            {
                case EMeasurementUnits.Metric:
                    this.Length = SymbolsData.SymbolsMetric[SymbolsData.Length];
                    this.Angle = SymbolsData.SymbolsMetric[SymbolsData.Angle];
                    this.Density = SymbolsData.SymbolsMetric[SymbolsData.Density];
                    this.Viscosity = SymbolsData.SymbolsMetric[SymbolsData.Viscosity];
                    this.Velocity = SymbolsData.SymbolsMetric[SymbolsData.Velocity];
                    this.FlowRate = SymbolsData.SymbolsMetric[SymbolsData.FlowRate];
                    this.Pulse = SymbolsData.SymbolsMetric[SymbolsData.Pulse];
                    // The property is named Percent, but its key is SymbolsData.Percentage.
                    this.Percent = SymbolsData.SymbolsMetric[SymbolsData.Percentage];
                    this.Pressure = SymbolsData.SymbolsMetric[SymbolsData.Pressure];
                    this.Temperature = SymbolsData.SymbolsMetric[SymbolsData.Temperature];
                    this.Weight = SymbolsData.SymbolsMetric[SymbolsData.Weight];
                    this.Volume = SymbolsData.SymbolsMetric[SymbolsData.Volume];
                    this.Flow = SymbolsData.SymbolsMetric[SymbolsData.Flow];
                    break;
                // Absolute and gauge read from separate tables, so any quantity's symbol can
                // differ between them.
                case EMeasurementUnits.ImperialAbsolute:
                    this.Length = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Length];
                    this.Angle = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Angle];
                    this.Density = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Density];
                    this.Viscosity = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Viscosity];
                    this.Velocity = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Velocity];
                    this.FlowRate = SymbolsData.SymbolsImperialAbsolute[SymbolsData.FlowRate];
                    this.Pulse = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Pulse];
                    this.Percent = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Percentage];
                    this.Pressure = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Pressure];
                    this.Temperature = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Temperature];
                    this.Weight = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Weight];
                    this.Volume = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Volume];
                    this.Flow = SymbolsData.SymbolsImperialAbsolute[SymbolsData.Flow];
                    break;
                // This case mirrors the two above key for key. A property added to the class needs
                // a line in each of the three cases to be set for every unit.
                case EMeasurementUnits.ImperialGauge:
                    this.Length = SymbolsData.SymbolsImperialGauge[SymbolsData.Length];
                    this.Angle = SymbolsData.SymbolsImperialGauge[SymbolsData.Angle];
                    this.Density = SymbolsData.SymbolsImperialGauge[SymbolsData.Density];
                    this.Viscosity = SymbolsData.SymbolsImperialGauge[SymbolsData.Viscosity];
                    this.Velocity = SymbolsData.SymbolsImperialGauge[SymbolsData.Velocity];
                    this.FlowRate = SymbolsData.SymbolsImperialGauge[SymbolsData.FlowRate];
                    this.Pulse = SymbolsData.SymbolsImperialGauge[SymbolsData.Pulse];
                    this.Percent = SymbolsData.SymbolsImperialGauge[SymbolsData.Percentage];
                    this.Pressure = SymbolsData.SymbolsImperialGauge[SymbolsData.Pressure];
                    this.Temperature = SymbolsData.SymbolsImperialGauge[SymbolsData.Temperature];
                    this.Weight = SymbolsData.SymbolsImperialGauge[SymbolsData.Weight];
                    this.Volume = SymbolsData.SymbolsImperialGauge[SymbolsData.Volume];
                    this.Flow = SymbolsData.SymbolsImperialGauge[SymbolsData.Flow];
                    break;
            }
        }
    }
}
