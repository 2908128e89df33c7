/*
 * Copies a configuration packet read from an ultrasonic meter into flat properties for a
 * parameters view, and derives a few extra values from it. The constructor does all the work. It
 * copies scalar values, builds new lists from the packet's collections and flattens the
 * two-dimensional coefficient array. It then calls UsCalculations for the display order, path
 * list, meter name, swirl averages and calculated meter factor. When the packet carries no
 * positive checksum, CalcChkSum computes one by chaining AfxCRC16 over selected control fields.
 * Every property is a plain get/set pair, so derived values are fixed at construction and do not
 * follow later changes to the fields they came from.
 */
using System;
using System.Collections.Generic;

using ISSLib;
using Melmeno.Common.DebugLog;
using Melmeno.Common.USMData;
using Melmeno.Common.Maths;
using Melmeno.Common.Enums;

namespace Melmeno.ViewModels.DeviceData
{
    /// <summary>
    /// The ViewModel for MeterParameters UserControl.  contains all data used in the parameters view
    /// </summary>
    public class MeterParameters
    {
        #region BasicInfo

        //info from Unigard
        private EMeasurementUnits unit;
        /// <summary>
        /// Set before DisplayOrder and Paths in the constructor, because both are derived from it.
        /// </summary>
        private ushort numPaths;
        /// <summary>
        /// Feeds the path list, the meter name and the first step of the computed checksum.
        /// </summary>
        private ushort meterType;
        /// <summary>
        /// Held as 32 bits, but only its low 16 bits enter the computed checksum, because
        /// CalcChkSum casts it to ushort.
        /// </summary>
        private uint control;

        /// <summary>
        /// Enters the computed checksum as a float divided by 100, not as the raw integer.
        /// </summary>
        private int detThreshold;
        /// <summary>
        /// This value, the optocoupler control and the miscellaneous control are each cast to
        /// ushort before they enter the checksum, so bits above the low 16 do not affect it.
        /// </summary>
        private uint detCriterion;
        private uint optocouplerControl;
        /// <summary>
        /// Included in the computed checksum only when it is non-zero.
        /// </summary>
        private uint miscellaneousControl;

        private ulong serialNumber;
        private string softwareVersion;
        private string idString;
        private double diameter;
        /// <summary>
        /// Built by UsCalculations.GetPaths from the packet's path angles and lengths together with
        /// the path count and meter type, rather than copied from a single packet field.
        /// </summary>
        private List<UsPath> paths;

        private double vosLowLimit;
        private double vosHighLimit;
        private double gasVelocityLowLimit;
        private double gasVelocityHighLimit;

        private uint sampleRateSet;
        private List<uint> timingConstants;
        private uint pulseLength;

        private double density;
        private double viscosity;
        /// <summary>
        /// Filled with a new list built from the packet's collection, as are the swirl profiles,
        /// timing constants and substitution parameters.
        /// </summary>
        private List<double> axialProfiles;
        private List<double> swirlProfiles;
        /// <summary>
        /// Flattened row by row from the packet's two-dimensional array, so its length is rows
        /// times columns and the original shape is not kept.
        /// </summary>
        private List<double> coefficients;
        private double adjust;

        private int lowCutMode;
        private double threshold;

        private int currOutSelect;
        private int currOutLowCutEnable;
        private double currOutLowCurrent;
        private double currOutHighCurrent;
        private double currOutErrorCurrent;
        private double currOutLowValue;
        private double currOutHighValue;
        private double currLowCutValue;

        private int freqOutSelect;
        private int freqOutLowCutEnable;
        private double freqOutLowFreq;
        private double freqOutHighFreq;
        private double freqOutErrFreq;
        private double freqOutLowValue;
        private double freqOutHighValue;
        private double freqOutLowCutValue;
        private string freqOutUnit;

        /// <summary>
        /// Holds either the packet's own checksum when it is above zero, or the ushort result of
        /// CalcChkSum widened to int.
        /// </summary>
        private int configChkSum;
        private int pulseHigh;
        private int pulseLow;
        private int numPulse;
        private int tRepStart;
        private int tRepStop;
        private int numBurst;
        private int numMultipleBurst;

        private int substitutionMode;
        private List<double> substitutionParameters;

        //calculated values
        private double meterFactor;
        /// <summary>
        /// Looked up from MeterType during construction.
        /// </summary>
        private string meterName;
        /// <summary>
        /// Average swirl path angle over Paths; SwirlAux is derived from it, so Paths must be set
        /// before these two.
        /// </summary>
        private double swirlAvg;
        private double swirlAux;
        /// <summary>
        /// Computed from FreqOutHighValue and FreqOutHighFreq and kept alongside the
        /// packet-supplied meterFactor rather than replacing it.
        /// </summary>
        private double meterFactorCalculated;
        /// <summary>
        /// Derived from NumPaths at construction; changing NumPaths later leaves it unchanged.
        /// </summary>
        private List<int> displayOrder;
        /// <summary>
        /// Not set by the constructor, so it keeps DateTime's default value until a caller assigns
        /// it.
        /// </summary>
        private DateTime testDate;

        #endregion

        #region Properties referring directly to private vars

        /// <summary>
        /// The unit of measurements of the meter, m3 or f3
        /// </summary>
        public EMeasurementUnits Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// Number of acoustic paths in the meter
        /// </summary>
        public ushort NumPaths
        {
            get { return numPaths; }
            set { numPaths = value; }
        }

        /// <summary>
        /// Type of USM (see SI99000-A7146 item 436a
        /// </summary>
        public ushort MeterType
        {
            get { return meterType; }
            set { meterType = value; }
        }

        /// <summary>
        /// Control configuration
        /// </summary>
        public uint Control
        {
            get { return control; }
            set { control = value; }
        }

        /// <summary>
        /// Amplitude detection threshold (dB)
        /// </summary>
        public int DetThreshold
        {
            get { return detThreshold; }
            set { detThreshold = value; }
        }

        /// <summary>
        /// Detection criterion
        /// </summary>
        public uint DetCriterion
        {
            get { return detCriterion; }
            set { detCriterion = value; }
        }

        /// <summary>
        /// Metering pipe optocoupler control
        /// </summary>
        public uint OptocouplerControl
        {
            get { return optocouplerControl; }
            set { optocouplerControl = value; }
        }

        /// <summary>
        /// Miscellaneous control
        /// </summary>
        public uint MiscellaneousControl
        {
            get { return miscellaneousControl; }
            set { miscellaneousControl = value; }
        }

        /// <summary>
        /// Meter serial number
        /// </summary>
        public ulong SerialNumber
        {
            get { return serialNumber; }
            set { serialNumber = value; }
        }

        /// <summary>
        /// Software version of the SIRCMain
        /// </summary>
        public string SoftwareVersion
        {
            get { return softwareVersion; }
            set { softwareVersion = value; }
        }

        /// <summary>
        /// ID of the meter
        /// </summary>
        public string IdString
        {
            get { return idString; }
            set { idString = value; }
        }

        /// <summary>
        /// Internal pipe diameter(mm)
        /// </summary>
        public double Diameter
        {
            get { return diameter; }
            set { diameter = value; }
        }

        /// <summary>
        /// Replacing this list does not recompute SwirlAvg or SwirlAux.
        /// </summary>
        public List<UsPath> Paths
        {
            get { return paths; }
            set { paths = value; }
        }

        public double VosLowLimit
        {
            get { return vosLowLimit; }
            set { vosLowLimit = value; }
        }

        public double VosHighLimit
        {
            get { return vosHighLimit; }
            set { vosHighLimit = value; }
        }

        public double GasVelocityLowLimit
        {
            get { return gasVelocityLowLimit; }
            set { gasVelocityLowLimit = value; }
        }

        public double GasVelocityHighLimit
        {
            get { return gasVelocityHighLimit; }
            set { gasVelocityHighLimit = value; }
        }

        public uint SampleRateSet
        {
            get { return sampleRateSet; }
            set { sampleRateSet = value; }
        }

        public List<uint> TimingConstants
        {
            get { return timingConstants; }
            set { timingConstants = value; }
        }

        public uint PulseLength
        {
            get { return pulseLength; }
            set { pulseLength = value; }
        }

        public double Density
        {
            get { return density; }
            set { density = value; }
        }

        public double Viscosity
        {
            get { return viscosity; }
            set { viscosity = value; }
        }

        public List<double> AxialProfiles
        {
            get { return axialProfiles; }
            set { axialProfiles = value; }
        }

        public List<double> SwirlProfiles
        {
            get { return swirlProfiles; }
            set { swirlProfiles = value; }
        }

        public List<double> Coefficients
        {
            get { return coefficients; }
            set { coefficients = value; }
        }

        public double Adjust
        {
            get { return adjust; }
            set { adjust = value; }
        }

        public int LowCutMode
        {
            get { return lowCutMode; }
            set { lowCutMode = value; }
        }
        public double Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }

        public int CurrOutSelect
        {
            get { return currOutSelect; }
            set { currOutSelect = value; }
        }

        public int CurrOutLowCutEnable
        {
            get { return currOutLowCutEnable; }
            set { currOutLowCutEnable = value; }
        }

        public double CurrOutLowCurrent
        {
            get { return currOutLowCurrent; }
            set { currOutLowCurrent = value; }
        }

        public double CurrOutHighCurrent
        {
            get { return currOutHighCurrent; }
            set { currOutHighCurrent = value; }
        }

        public double CurrOutErrorCurrent
        {
            get { return currOutErrorCurrent; }
            set { currOutErrorCurrent = value; }
        }

        public double CurrOutLowValue
        {
            get { return currOutLowValue; }
            set { currOutLowValue = value; }
        }

        public double CurrOutHighValue
        {
            get { return currOutHighValue; }
            set { currOutHighValue = value; }
        }

        public double CurrLowCutValue
        {
            get { return currLowCutValue; }
            set { currLowCutValue = value; }
        }

        public int FreqOutSelect
        {
            get { return freqOutSelect; }
            set { freqOutSelect = value; }
        }

        public int FreqOutLowCutEnable
        {
            get { return freqOutLowCutEnable; }
            set { freqOutLowCutEnable = value; }
        }

        public double FreqOutLowFreq
        {
            get { return freqOutLowFreq; }
            set { freqOutLowFreq = value; }
        }

        public double FreqOutHighFreq
        {
            get { return freqOutHighFreq; }
            set { freqOutHighFreq = value; }
        }

        public double FreqOutErrFreq
        {
            get { return freqOutErrFreq; }
            set { freqOutErrFreq = value; }
        }

        public double FreqOutLowValue
        {
            get { return freqOutLowValue; }
            set { freqOutLowValue = value; }
        }

        public double FreqOutHighValue
        {
            get { return freqOutHighValue; }
            set { freqOutHighValue = value; }
        }

        public double FreqOutLowCutValue
        {
            get { return freqOutLowCutValue; }
            set { freqOutLowCutValue = value; }
        }

        public string FreqOutUnit
        {
            get { return freqOutUnit; }
            set { freqOutUnit = value; }
        }

        /// <summary>
        /// Backed by configChkSum. It is assigned last in the constructor so that every field
        /// CalcChkSum reads is already in place.
        /// </summary>
        public int ConfigCheckSum
        {
            get { return configChkSum; }
            set { configChkSum = value; }
        }

        public int PulseHigh
        {
            get { return pulseHigh; }
            set { pulseHigh = value; }
        }

        public int PulseLow
        {
            get { return pulseLow; }
            set { pulseLow = value; }
        }

        public int NumPulse
        {
            get { return numPulse; }
            set { numPulse = value; }
        }

        public int TRepStart
        {
            get { return tRepStart; }
            set { tRepStart = value; }
        }


        public int TRepStop
        {
            get { return tRepStop; }
            set { tRepStop = value; }
        }

        public int NumBurst
        {
            get { return numBurst; }
            set { numBurst = value; }
        }

        public int NumMultipleBurst
        {
            get { return numMultipleBurst; }
            set { numMultipleBurst = value; }
        }

        public int SubstitutionMode
        {
            get { return substitutionMode; }
            set { substitutionMode = value; }
        }

        public List<double> SubstitutionParameters
        {
            get { return substitutionParameters; }
            set { substitutionParameters = value; }
        }

        //calculated properties

        public double MeterFactor
        {
            get { return meterFactor; }
            set { meterFactor = value; }
        }

        public string MeterName
        {
            get { return meterName; }
            set { meterName = value; }
        }

        public double SwirlAvg
        {
            get { return swirlAvg; }
            set { swirlAvg = value; }
        }

        public double SwirlAux
        {
            get { return swirlAux; }
            set { swirlAux = value; }
        }

        public double MeterFactorCalculated
        {
            get { return meterFactorCalculated; }
            set { meterFactorCalculated = value; }
        }

        public List<int> DisplayOrder
        {
            get { return displayOrder; }
            set { displayOrder = value; }
        }

        public DateTime TestDate
        {
            get { return testDate; }
            set { testDate = value; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameters">USM configuration parameter from USM</param>
        public MeterParameters(UsParameters parameters)
        {
            // Any exception, including a null parameters argument or a null collection inside it,
            // is logged and rethrown, so no partly filled object reaches the caller.
            try
            {
                //set the private variables off the Unigard datapacket
                //Info only
                Unit = parameters.Unit;
                NumPaths = parameters.NumPaths;
                // Needs NumPaths from the previous line.
                DisplayOrder = UsCalculations.GetDisplayOrder(NumPaths);
                MeterType = parameters.MeterType;
                Control = parameters.Control;
                DetThreshold = parameters.DetThreshold;
                DetCriterion = parameters.DetCriterion;
                OptocouplerControl = parameters.OptocouplerControl;
                MiscellaneousControl = parameters.MiscellaneousControl;
                SerialNumber = parameters.SerialNumber;
                // Null strings are skipped, which leaves these properties null.
                if (parameters.SoftwareVersion != null)
                    SoftwareVersion = string.Copy(parameters.SoftwareVersion);
                if (parameters.IdString != null)
                    IdString = string.Copy(parameters.IdString);
                Diameter = parameters.Diameter;
                // Requires NumPaths and MeterType to be set already.
                Paths = UsCalculations.GetPaths(parameters.PathAngles, parameters.PathLengths, NumPaths, MeterType);
                VosLowLimit = parameters.VosLowLimit;
                VosHighLimit = parameters.VosHighLimit;
                GasVelocityLowLimit = parameters.GasVelocityLowLimit;
                GasVelocityHighLimit = parameters.GasVelocityHighLimit;
                SampleRateSet = parameters.SampleRateSet;
                // These list copies throw ArgumentNullException when the source is null, which
                // the catch logs and rethrows.
                TimingConstants = new List<uint>(parameters.TimingConstants);
                PulseLength = parameters.PulseLength;
                Density = parameters.Density;
                Viscosity = parameters.Viscosity;
                AxialProfiles = new List<double>(parameters.AxialProfiles);
                SwirlProfiles = new List<double>(parameters.SwirlProfiles);
                Coefficients = new List<double>();
                // Walks each dimension between its own lower and upper bounds, so an array that is
                // not zero-based is still read in full. For a 2 by 3 array the order is [0,0],
                // [0,1], [0,2], [1,0], [1,1], [1,2]. A null coefficient array throws here.
                for (int i = parameters.Coefficients.GetLowerBound(0); i <= parameters.Coefficients.GetUpperBound(0); i++)
                {
                    for (int j = parameters.Coefficients.GetLowerBound(1); j <= parameters.Coefficients.GetUpperBound(1); j++)
                    {
                        Coefficients.Add(parameters.Coefficients[i, j]);
                    }
                }
                Adjust = parameters.Adjust;
                LowCutMode = parameters.LowCutMode;
                Threshold = parameters.Threshold;
                CurrOutSelect = parameters.CurrOutSelect;
                CurrOutLowCutEnable = parameters.CurrOutLowCutEnable;
                CurrOutLowCurrent = parameters.CurrOutLowCurrent;
                CurrOutHighCurrent = parameters.CurrOutHighCurrent;
                CurrOutErrorCurrent = parameters.CurrOutErrorCurrent;
                CurrOutLowValue = parameters.CurrOutLowValue;
                CurrOutHighValue = parameters.CurrOutHighValue;
                CurrLowCutValue = parameters.CurrLowCutValue;
                FreqOutSelect = parameters.FreqOutSelect;
                FreqOutLowCutEnable = parameters.FreqOutLowCutEnable;
                FreqOutLowFreq = parameters.FreqOutLowFreq;
                FreqOutHighFreq = parameters.FreqOutHighFreq;
                FreqOutErrFreq = parameters.FreqOutErrFreq;
                FreqOutLowValue = parameters.FreqOutLowValue;
                FreqOutHighValue = parameters.FreqOutHighValue;
                FreqOutLowCutValue = parameters.FreqOutLowCutValue;
                FreqOutUnit = parameters.FreqOutUnit;
                PulseHigh = parameters.PulseHigh;
                PulseLow = parameters.PulseLow;
                NumPulse = parameters.NumPulse;
                TRepStart = parameters.TRepStart;
                TRepStop = parameters.TRepStop;
                NumBurst = parameters.NumBurst;
                NumMultipleBurst = parameters.NumMultipleBurst;
                SubstitutionParameters = new List<double>(parameters.SubstitutionParameters);
                SubstitutionMode = parameters.SubstitutionMode;
                MeterFactor = parameters.MeterFactor;
                //calculated values.
                MeterName = UsCalculations.GetMeterName(MeterType);
                SwirlAvg = UsCalculations.CalculateSwirlPathAngleAverage(Paths);
                SwirlAux = UsCalculations.CalculateSwirlAux(SwirlAvg);
                MeterFactorCalculated = UsCalculations.CalculateMeterFactor(FreqOutHighValue, FreqOutHighFreq);
                // A packet checksum of zero or below triggers CalcChkSum. That method reads
                // MeterType, Control, DetThreshold, DetCriterion, OptocouplerControl and
                // MiscellaneousControl, all of which were set earlier.
                ConfigCheckSum = (parameters.ConfigCheckSum > 0) ? parameters.ConfigCheckSum : CalcChkSum();
            }
            catch (Exception ex)
            {
                // Logging before the rethrow records the failure even when a caller later handles
                // the exception.
                Logger.WriteException(ex);
                throw;
            }
        }

        /// <summary>
        /// Calculates the check sum from the constants
        /// </summary>
        /// <returns></returns>
        private ushort CalcChkSum()
        {
            // If the very first step throws, the result is zero. A later failure is logged and the
            // value chained so far is returned instead of a complete checksum.
            ushort chkSum = 0;
            try
            {
                //step one MeterType (U16) | Control (U16) * DetThreshold (U16) * DetCriterion (U16) * OptocouplerControl (U16)
                byte[] tempByteArray = MeterType.ToByteArray();
                // The chain seeds the CRC with 0xFFFF and passes each intermediate result into the
                // next call, so the order of the fields below decides the result.
                chkSum = AfxCRC16(0xFFFF, tempByteArray);
                tempByteArray = ((ushort)Control).ToByteArray();
                chkSum = AfxCRC16(chkSum, tempByteArray);
                // For example, a DetThreshold of 250 becomes 2.5f, and the bytes of that float,
                // not of 250, are fed into the CRC.
                float tempFloat = (float)DetThreshold / 100;
                tempByteArray = tempFloat.ToByteArray();
                chkSum = AfxCRC16(chkSum, tempByteArray);
                tempByteArray = ((ushort)DetCriterion).ToByteArray();
                chkSum = AfxCRC16(chkSum, tempByteArray);
                tempByteArray = ((ushort)OptocouplerControl).ToByteArray();
                chkSum = AfxCRC16(chkSum, tempByteArray);
                // Because a zero value is skipped, a zero MiscellaneousControl gives the same
                // checksum as a chain without that field.
                if (MiscellaneousControl != 0)
                    chkSum = AfxCRC16(chkSum, ((ushort)MiscellaneousControl).ToByteArray());
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
            return chkSum;
        }

        /// <summary>
        /// CRC is the (Cyclic Redundancy Code) polynom x16 + x15 + x2 + x of value 0xA001 = 40961
        /// </summary>
        /// <param name="checksum"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private ushort AfxCRC16(ushort checksum, byte[] data)
        {
            // Processes each byte least significant bit first. The byte is XORed into the low byte
            // of the running value, and eight shift-right steps follow, each XORing in 0xA001 when
            // the bit shifted out was 1. For example, in one step a running value of 0x0001 shifts
            // to 0x0000 and, since the dropped bit was 1, becomes 0xA001.
            try
            {
                // An empty array returns the incoming checksum unchanged. A null array throws on
                // Length, which is caught and logged, and the incoming checksum is also returned
                // unchanged.
                for (ushort i = 0; i < data.Length; i++)
                {
                    checksum ^= (ushort)(data[i]);
                    for (ushort j = 0; j < 8; j++)
                    {
                        // Captured before the shift, because the shift discards this bit.
                        ushort temp = (ushort)(checksum & 0x0001);
                        checksum >>= 1;
                        if (temp != 0) checksum ^= 0xA001;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException(ex);
            }
            return checksum;
        }
    }
}
