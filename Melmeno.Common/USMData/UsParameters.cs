/*
 * Holds a meter's configuration as plain settable properties. The constructor leaves no string or
 * collection null: strings start empty, the path lists start empty and grow by Add, and the fixed
 * lists and the coefficient array start filled with zeros at their final sizes.
 */
using System.Collections.Generic;
using Melmeno.Common.Enums;

namespace Melmeno.Common.USMData
{
    /// <summary>
    /// The configuration of a meter, as read from the meter or from a log file. The fixed lists and
    /// the coefficient array are pre-sized, because their writers index them directly.
    /// </summary>
    public class UsParameters
    {
        public EMeasurementUnits Unit { get; set; }
        public ushort NumPaths { get; set; }
        /// <summary>
        /// By meter type, UsCalculations.GetSwirlPaths returns no paths, so GetPaths falls back to
        /// the default layout by path count.
        /// </summary>
        public ushort MeterType { get; set; }
        public uint Control { get; set; }
        public int DetThreshold { get; set; }
        public uint DetCriterion { get; set; }
        public uint OptocouplerControl { get; set; }
        public uint MiscellaneousControl { get; set; }
        public ulong SerialNumber { get; set; }
        public string SoftwareVersion { get; set; }
        public string IdString { get; set; }
        public double Diameter { get; set; }
        /// <summary>
        /// Not sized to NumPaths; UsCalculations.GetPaths gives a path 0 when its angle or length
        /// is missing.
        /// </summary>
        public List<double> PathAngles { get; set; }
        public List<double> PathLengths { get; set; }
        public double VosLowLimit { get; set; }
        public double VosHighLimit { get; set; }
        public double GasVelocityLowLimit { get; set; }
        public double GasVelocityHighLimit { get; set; }
        public uint SampleRateSet { get; set; }
        public List<uint> TimingConstants { get; set; }
        public uint PulseLength { get; set; }
        public double Density { get; set; }
        public double Viscosity { get; set; }
        public List<double> AxialProfiles { get; set; }
        public List<double> SwirlProfiles { get; set; }
        /// <summary>
        /// Indexed [row, column]; the simulator sets column 0 of each of the six rows to 1.
        /// </summary>
        public double[,] Coefficients { get; set; }
        public double Adjust { get; set; }
        public int LowCutMode { get; set; }
        public double Threshold { get; set; }
        public int CurrOutSelect { get; set; }
        public int CurrOutLowCutEnable { get; set; }
        public double CurrOutLowCurrent { get; set; }
        public double CurrOutHighCurrent { get; set; }
        public double CurrOutErrorCurrent { get; set; }
        public double CurrOutLowValue { get; set; }
        public double CurrOutHighValue { get; set; }
        public double CurrLowCutValue { get; set; }
        public int FreqOutSelect { get; set; }
        public int FreqOutLowCutEnable { get; set; }
        public double FreqOutLowFreq { get; set; }
        /// <summary>
        /// With FreqOutHighValue this gives CalculateMeterFactor's result: for example, 1000 Hz *
        /// 3600 / 2500 per hour = 1440 pulses per volume unit.
        /// </summary>
        public double FreqOutHighFreq { get; set; }
        public double FreqOutErrFreq { get; set; }
        public double FreqOutLowValue { get; set; }
        public double FreqOutHighValue { get; set; }
        public double FreqOutLowCutValue { get; set; }
        public string FreqOutUnit { get; set; }
        public int ConfigCheckSum { get; set; }
        public int PulseHigh { get; set; }
        public int PulseLow { get; set; }
        public int NumPulse { get; set; }
        public int TRepStart { get; set; }
        public int TRepStop { get; set; }
        public int NumBurst { get; set; }
        public int NumMultipleBurst { get; set; }
        public int SubstitutionMode { get; set; }
        public List<double> SubstitutionParameters { get; set; }
        public double MeterFactor { get; set; }

        public UsParameters()
        {
            this.SoftwareVersion = string.Empty;
            this.IdString = string.Empty;
            this.FreqOutUnit = string.Empty;
            this.PathAngles = new List<double>();
            this.PathLengths = new List<double>();
            // Three zero entries; writers assign by index 0..2, and an index past 2 throws, while
            // Add would lengthen the list.
            this.TimingConstants = new List<uint>(new uint[3]);
            // Six slots, like the six rows of Coefficients: the simulator loops over
            // AxialProfiles.Count and uses the same index for SwirlProfiles and Coefficients, so
            // these three sizes must stay equal.
            this.AxialProfiles = new List<double>(new double[6]);
            this.SwirlProfiles = new List<double>(new double[6]);
            this.Coefficients = new double[6, 4];
            this.SubstitutionParameters = new List<double>(new double[3]);
        }
    }
}
