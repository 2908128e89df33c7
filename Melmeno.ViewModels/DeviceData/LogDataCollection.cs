/*
 * Flattens one meter observation into a fixed set of settable properties: meter-wide readings plus
 * five numbered path slots. The constructor first copies the meter-wide values one by one. It then
 * walks the observation's path entries and sends each one to a slot chosen by the first of the
 * digits 1 to 5 found in its name, copying that entry's readings into the slot's properties. No
 * arithmetic is done anywhere, so every value is the observation's own. Within this class only the
 * constructor writes the properties, though every setter is public.
 */
using System;
using Melmeno.Common;

namespace Melmeno.ViewModels.DeviceData
{
    /// <summary>
    /// Log file data.
    /// </summary>
    public class LogDataCollection
    {
        #region properties

        /// <summary>
        /// Number of paths.
        /// </summary>
        public ushort NumPaths { get; set; }
        /// <summary>
        /// The meter-wide properties from here to the last one before the path slots are filled in
        /// the constructor only. Any property added to this group also needs an assignment there,
        /// or it stays at its default.
        /// </summary>
        public uint SampRate { get; set; }
        /// <summary>
        /// Copied as a double with no unit conversion or rounding. Since no reading is combined or
        /// scaled here, this holds exactly the value the observation carried.
        /// </summary>
        public double SpdOfSnd { get; set; }
        /// <summary>
        /// Meter-wide counterpart of the per-slot GasVelocity properties. It is copied on its own
        /// rather than averaged from the slots, so it need not match any mix of their values.
        /// </summary>
        public double GasVel { get; set; }
        public double BFR { get; set; }
        public double LVFR { get; set; }
        public double PT { get; set; }
        public double TT { get; set; }
        /// <summary>
        /// The _F and _R pairs are copied as four separate values. Nothing here links an error
        /// value to its total or checks that the two agree.
        /// </summary>
        public double AccVF_F { get; set; }
        public double AccErrVF_F { get; set; }
        public double AccVF_R { get; set; }
        public double AccErrVF_R { get; set; }
        /// <summary>
        /// Held as a signed 64-bit long and copied unchanged. It is never converted to another
        /// width in this class, so no value is truncated here.
        /// </summary>
        public long Interval { get; set; }
        /// <summary>
        /// Signed Int32, unlike the unsigned counters elsewhere in the class, so a negative value
        /// from the observation stays negative.
        /// </summary>
        public Int32 Stability { get; set; }
        public double Tspare { get; set; }
        /// <summary>
        /// Distinct from SwirlAngleCalculated further down. Both are copied from separate
        /// observation members, and neither is derived from the other here.
        /// </summary>
        public double SwirlAngle { get; set; }
        /// <summary>
        /// Copied as given. This is the only timestamp in the snapshot and identifies when the
        /// readings were taken.
        /// </summary>
        public DateTime ObservationTime { get; set; }
        public double SwirlAngleCalculated { get; set; }
        public double Asymmetry { get; set; }
        /// <summary>
        /// Copied as given rather than averaged from PathEfficiency1 to PathEfficiency5, so it need
        /// not equal the mean of the filled slots' values.
        /// </summary>
        public double AvgEfficiency { get; set; }
        public double AvgVOSRatio { get; set; }
        public double RatioVOSMeasuredvsVOSCalculated { get; set; }
        public double AvgSeriesLimitLevelRatio { get; set; }
        /// <summary>
        /// The swirl and axial averages are copied rather than computed from slots grouped by
        /// PathType. They stay as given even when some slots are empty.
        /// </summary>
        public double AvgVOSSwirlPaths { get; set; }
        public double AvgVOSAxialPaths { get; set; }
        public double AvgVOGSwirlPaths { get; set; }
        public double AvgVOGAxialPaths { get; set; }
        /// <summary>
        /// Each ratio and its inverse below are copied separately. Nothing here checks that a pair
        /// multiplies to one, and a zero in one of them does not change the other.
        /// </summary>
        public double RatioVOSAxialToVOSSwirl { get; set; }
        public double RatioVOSSwirlToVOSAxial { get; set; }
        public double RatioVOGAxialToVOGSwirl { get; set; }
        public double RatioVOGSwirlToVOGAxial { get; set; }
        public double DeviationAxialToSwirlPaths { get; set; }
        /// <summary>
        /// Maximum and minimum values are copied as given. Nothing here checks that a minimum is at
        /// most its maximum or compares them with the slot readings.
        /// </summary>
        public double MaxVelocityOfSound { get; set; }
        public double MinVelocityOfSound { get; set; }
        public double MaxVelocityOfGas { get; set; }
        public double MinVelocityOfGas { get; set; }

        #region Path 1
        /// <summary>
        /// Slot 1 properties. They are filled only from a path whose name contains "1"; otherwise
        /// they stay at their defaults.
        /// </summary>
        public string PathName1 { get; set; }
        /// <summary>
        /// Any property added to a path slot must be added to all five slots and to all five
        /// branches of the constructor loop, or the slots fall out of step.
        /// </summary>
        public Melmeno.Common.Enums.EPathType PathType1 { get; set; }
        /// <summary>
        /// Unsigned count. An unfilled slot reads zero here, the same as a filled slot that
        /// reported no valid samples, so PathName1 being null is the way to tell the two apart.
        /// </summary>
        public uint ValidSamples1 { get; set; }
        /// <summary>
        /// The A and B levels and limits are unsigned integers, while their averages and ratios
        /// below are doubles. The ratios are copied, not computed from these four values.
        /// </summary>
        public uint AGCLevelA1 { get; set; }
        public uint AGCLevelB1 { get; set; }
        public uint AGCLimitA1 { get; set; }
        public uint AGCLimitB1 { get; set; }
        public double SpeedOfSound1 { get; set; }
        public double GasVelocity1 { get; set; }
        /// <summary>
        /// Kept as the raw unsigned value. No bit in it is tested or decoded in this class.
        /// </summary>
        public uint DiagBits1 { get; set; }
        public double PathEfficiency1 { get; set; }
        public double DeviationVOStoVOSAvg1 { get; set; }
        public double VOSRatio1 { get; set; }
        /// <summary>
        /// A separate copy from VOSRatio1. The two come from different observation members and are
        /// not linked here.
        /// </summary>
        public double VOSRatioGraphical1 { get; set; }
        public double DeviationVOSminusVOSRatio1 { get; set; }
        public double DeviationVOGAvgToGasVelocity1 { get; set; }
        public double VOGPathToVOGAverage1 { get; set; }
        public double DeviationVOGminusVOGAverage1 { get; set; }
        public double AGCLevelAverage1 { get; set; }
        public double AGCLimitAverage1 { get; set; }
        public double RatioLimitAToLevelA1 { get; set; }
        public double RatioLimitBToLevelB1 { get; set; }
        public double AvgAGCLimitRatio1 { get; set; }
        #endregion

        #region Path 2
        /// <summary>
        /// Slot 2 properties. They are filled only from a path whose name contains "2" and none of
        /// "1".
        /// </summary>
        public string PathName2 { get; set; }
        /// <summary>
        /// An empty slot leaves this at the enum's zero value, whatever member of EPathType that
        /// is, so the type alone does not mark a slot as empty.
        /// </summary>
        public Melmeno.Common.Enums.EPathType PathType2 { get; set; }
        /// <summary>
        /// Zero both when no entry reached slot 2 and when an entry reported zero valid samples.
        /// Check PathName2 for null to tell these cases apart.
        /// </summary>
        public uint ValidSamples2 { get; set; }
        public uint AGCLevelA2 { get; set; }
        public uint AGCLevelB2 { get; set; }
        public uint AGCLimitA2 { get; set; }
        public uint AGCLimitB2 { get; set; }
        public double SpeedOfSound2 { get; set; }
        public double GasVelocity2 { get; set; }
        public uint DiagBits2 { get; set; }
        public double PathEfficiency2 { get; set; }
        public double DeviationVOStoVOSAvg2 { get; set; }
        public double VOSRatio2 { get; set; }
        public double VOSRatioGraphical2 { get; set; }
        public double DeviationVOSminusVOSRatio2 { get; set; }
        public double DeviationVOGAvgToGasVelocity2 { get; set; }
        public double VOGPathToVOGAverage2 { get; set; }
        public double DeviationVOGminusVOGAverage2 { get; set; }
        public double AGCLevelAverage2 { get; set; }
        public double AGCLimitAverage2 { get; set; }
        public double RatioLimitAToLevelA2 { get; set; }
        public double RatioLimitBToLevelB2 { get; set; }
        /// <summary>
        /// Slot 2 ends here. Its property list mirrors slot 1 member for member, and the
        /// constructor's second branch fills each one.
        /// </summary>
        public double AvgAGCLimitRatio2 { get; set; }
        #endregion

        #region Path 3
        /// <summary>
        /// Slot 3 properties. They are filled only from a path whose name contains "3" and none of
        /// "1" or "2".
        /// </summary>
        public string PathName3 { get; set; }
        public Melmeno.Common.Enums.EPathType PathType3 { get; set; }
        /// <summary>
        /// With entries named Path 1, Path 2 and Path 4 only, this stays at zero and PathName3
        /// stays null, while slot 4 is filled.
        /// </summary>
        public uint ValidSamples3 { get; set; }
        public uint AGCLevelA3 { get; set; }
        public uint AGCLevelB3 { get; set; }
        public uint AGCLimitA3 { get; set; }
        public uint AGCLimitB3 { get; set; }
        public double SpeedOfSound3 { get; set; }
        public double GasVelocity3 { get; set; }
        public uint DiagBits3 { get; set; }
        public double PathEfficiency3 { get; set; }
        public double DeviationVOStoVOSAvg3 { get; set; }
        public double VOSRatio3 { get; set; }
        public double VOSRatioGraphical3 { get; set; }
        public double DeviationVOSminusVOSRatio3 { get; set; }
        public double DeviationVOGAvgToGasVelocity3 { get; set; }
        public double VOGPathToVOGAverage3 { get; set; }
        public double DeviationVOGminusVOGAverage3 { get; set; }
        public double AGCLevelAverage3 { get; set; }
        public double AGCLimitAverage3 { get; set; }
        public double RatioLimitAToLevelA3 { get; set; }
        public double RatioLimitBToLevelB3 { get; set; }
        /// <summary>
        /// With no entry for slot 3 this stays at 0.0. Without checking PathName3, a reader cannot
        /// tell that from a measured ratio of zero.
        /// </summary>
        public double AvgAGCLimitRatio3 { get; set; }
        #endregion

        #region Path 4
        /// <summary>
        /// Slot 4 properties. They are filled only from a path whose name contains "4" and none of
        /// the digits 1 to 3.
        /// </summary>
        public string PathName4 { get; set; }
        /// <summary>
        /// An entry named Path 34 never reaches this slot: it contains 3, so it is stored in slot
        /// 3.
        /// </summary>
        public Melmeno.Common.Enums.EPathType PathType4 { get; set; }
        public uint ValidSamples4 { get; set; }
        public uint AGCLevelA4 { get; set; }
        public uint AGCLevelB4 { get; set; }
        public uint AGCLimitA4 { get; set; }
        public uint AGCLimitB4 { get; set; }
        public double SpeedOfSound4 { get; set; }
        public double GasVelocity4 { get; set; }
        public uint DiagBits4 { get; set; }
        public double PathEfficiency4 { get; set; }
        public double DeviationVOStoVOSAvg4 { get; set; }
        public double VOSRatio4 { get; set; }
        public double VOSRatioGraphical4 { get; set; }
        public double DeviationVOSminusVOSRatio4 { get; set; }
        public double DeviationVOGAvgToGasVelocity4 { get; set; }
        public double VOGPathToVOGAverage4 { get; set; }
        public double DeviationVOGminusVOGAverage4 { get; set; }
        public double AGCLevelAverage4 { get; set; }
        public double AGCLimitAverage4 { get; set; }
        public double RatioLimitAToLevelA4 { get; set; }
        public double RatioLimitBToLevelB4 { get; set; }
        public double AvgAGCLimitRatio4 { get; set; }
        #endregion

        #region Path 5
        /// <summary>
        /// Slot 5 properties. They are filled only from a path whose name contains "5" and none of
        /// the digits 1 to 4.
        /// </summary>
        public string PathName5 { get; set; }
        /// <summary>
        /// Reached only by names such as Path 5 or Path 50. An entry named Path 15 or Path 25 goes
        /// to slot 1 or slot 2 instead, leaving this slot empty.
        /// </summary>
        public Melmeno.Common.Enums.EPathType PathType5 { get; set; }
        public uint ValidSamples5 { get; set; }
        public uint AGCLevelA5 { get; set; }
        public uint AGCLevelB5 { get; set; }
        public uint AGCLimitA5 { get; set; }
        public uint AGCLimitB5 { get; set; }
        public double SpeedOfSound5 { get; set; }
        public double GasVelocity5 { get; set; }
        public uint DiagBits5 { get; set; }
        public double PathEfficiency5 { get; set; }
        public double DeviationVOStoVOSAvg5 { get; set; }
        public double VOSRatio5 { get; set; }
        public double VOSRatioGraphical5 { get; set; }
        public double DeviationVOSminusVOSRatio5 { get; set; }
        public double DeviationVOGAvgToGasVelocity5 { get; set; }
        public double VOGPathToVOGAverage5 { get; set; }
        public double DeviationVOGminusVOGAverage5 { get; set; }
        public double AGCLevelAverage5 { get; set; }
        public double AGCLimitAverage5 { get; set; }
        public double RatioLimitAToLevelA5 { get; set; }
        public double RatioLimitBToLevelB5 { get; set; }
        /// <summary>
        /// Last property of the last slot. Names carrying only 6 or higher digits have no slot, so
        /// a further slot would need its own properties and its own branch in the constructor's
        /// loop.
        /// </summary>
        public double AvgAGCLimitRatio5 { get; set; }
        #endregion

        #endregion
        /// <summary>
        /// Builds the snapshot from one meter observation. A null observation is accepted and
        /// yields an object with every property left at its default, including ObservationTime as
        /// DateTime.MinValue, so callers cannot tell an empty snapshot from real zero readings
        /// except by that time.
        /// </summary>
        public LogDataCollection(MeterObservation observation)
        {
            // Everything inside this block depends on observation, so the null check must
            // stay around both the meter-wide copy and the path loop.
            if(observation != null)
            {
                // The meter-wide values are copied before the path loop. Reordering does not
                // change the result, since the loop touches only per-path properties.
                NumPaths = observation.NumPaths;
                // Each line copies the observation member of the same name into the matching
                // property. Value types are copied by value, so later changes to these members of
                // the observation do not reach this snapshot.
                SampRate = observation.SampRate;
                SpdOfSnd = observation.SpdOfSnd;
                GasVel = observation.GasVel;
                BFR = observation.BFR;
                LVFR = observation.LVFR;
                PT = observation.PT;
                TT = observation.TT;
                AccVF_F = observation.AccVF_F;
                AccErrVF_F = observation.AccErrVF_F;
                AccVF_R = observation.AccVF_R;
                AccErrVF_R = observation.AccErrVF_R;
                Interval = observation.Interval;
                Stability = observation.Stability;
                Tspare = observation.Tspare;
                SwirlAngle = observation.SwirlAngle;
                // The DateTime is copied with its Kind unchanged. No conversion between local and
                // UTC time is done here.
                ObservationTime = observation.ObservationTime;
                SwirlAngleCalculated = observation.SwirlAngleCalculated;
                Asymmetry = observation.Asymmetry;
                AvgEfficiency = observation.AvgEfficiency;
                AvgVOSRatio = observation.AvgVOSRatio;
                RatioVOSMeasuredvsVOSCalculated = observation.RatioVOSMeasuredvsVOSCalculated;
                AvgSeriesLimitLevelRatio = observation.AvgSeriesLimitLevelRatio;
                AvgVOSSwirlPaths = observation.AvgVOSSwirlPaths;
                AvgVOSAxialPaths = observation.AvgVOSAxialPaths;
                AvgVOGSwirlPaths = observation.AvgVOGSwirlPaths;
                AvgVOGAxialPaths = observation.AvgVOGAxialPaths;
                RatioVOSAxialToVOSSwirl = observation.RatioVOSAxialToVOSSwirl;
                RatioVOSSwirlToVOSAxial = observation.RatioVOSSwirlToVOSAxial;
                RatioVOGAxialToVOGSwirl = observation.RatioVOGAxialToVOGSwirl;
                RatioVOGSwirlToVOGAxial = observation.RatioVOGSwirlToVOGAxial;
                DeviationAxialToSwirlPaths = observation.DeviationAxialToSwirlPaths;
                MaxVelocityOfSound = observation.MaxVelocityOfSound;
                MinVelocityOfSound = observation.MinVelocityOfSound;
                MaxVelocityOfGas = observation.MaxVelocityOfGas;
                MinVelocityOfGas = observation.MinVelocityOfGas;

                // When two entries map to the same slot, the later one in PathData wins because
                // every property of that slot is overwritten. Slots with no matching entry keep
                // their defaults: null name, zero counts and 0.0 readings.
                foreach (var usPathData in observation.PathData)
                {
                    // Slot selection goes by the first digit, checked in order 1 to 5, that
                    // appears anywhere in the name, not by position in PathData. A name holding
                    // two digits goes to the lowest one, so a name like "Path 12" lands in slot 1.
                    // A name with none of the digits 1 to 5 is skipped entirely.
                    if(usPathData.PathName.Contains("1"))
                    {
                        // The stored name is the source name unchanged, so the slot number and the
                        // digit in the name always agree for any slot that was filled.
                        PathName1 = usPathData.PathName;                        
                        // The enum value is copied as given. Nothing checks that it matches the
                        // path's name or slot number.
                        PathType1 = usPathData.PathType;    
                        ValidSamples1 = usPathData.ValidSamples;
                        AGCLevelA1 = usPathData.AGCLevelA;
                        AGCLevelB1 = usPathData.AGCLevelB;
                        AGCLimitA1 = usPathData.AGCLimitA;
                        AGCLimitB1 = usPathData.AGCLimitB;
                        // Per-path reading for this slot only. The meter-wide SpdOfSnd copied
                        // above is not recalculated from it.
                        SpeedOfSound1 = usPathData.SpeedOfSound;
                        GasVelocity1 = usPathData.GasVelocity;
                        DiagBits1 = usPathData.DiagBits;
                        PathEfficiency1 = usPathData.PathEfficiency;
                        DeviationVOStoVOSAvg1 = usPathData.DeviationVOStoVOSAvg;
                        VOSRatio1 = usPathData.VOSRatio;
                        VOSRatioGraphical1 = usPathData.VOSRatioGraphical;
                        DeviationVOSminusVOSRatio1 = usPathData.DeviationVOSminusVOSRatio;
                        DeviationVOGAvgToGasVelocity1 = usPathData.DeviationVOGAvgToGasVelocity;
                        VOGPathToVOGAverage1 = usPathData.VOGPathToVOGAverage;
                        DeviationVOGminusVOGAverage1 = usPathData.DeviationVOGminusVOGAverage;
                        // The averages and the limit-to-level ratios on the following lines are
                        // taken from the entry as they are, not worked out from the AGC values
                        // copied above.
                        AGCLevelAverage1 = usPathData.AGCLevelAverage;
                        AGCLimitAverage1 = usPathData.AGCLimitAverage;
                        RatioLimitAToLevelA1 = usPathData.RatioLimitAToLevelA;
                        RatioLimitBToLevelB1 = usPathData.RatioLimitBToLevelB;
                        // Last assignment of this branch. Because of the else-if chain, an entry
                        // that matched here is not tested against 2 to 5, so each entry fills at
                        // most one slot.
                        AvgAGCLimitRatio1 = usPathData.AvgAGCLimitRatio;
                    }
                    else if (usPathData.PathName.Contains("2"))
                    {
                        // Reached when the name has a 2 but no 1. Path 2 and Path 23 arrive here,
                        // while Path 21 went to slot 1 in the previous branch.
                        PathName2 = usPathData.PathName;
                        PathType2 = usPathData.PathType;
                        ValidSamples2 = usPathData.ValidSamples;
                        AGCLevelA2 = usPathData.AGCLevelA;
                        AGCLevelB2 = usPathData.AGCLevelB;
                        AGCLimitA2 = usPathData.AGCLimitA;
                        AGCLimitB2 = usPathData.AGCLimitB;
                        SpeedOfSound2 = usPathData.SpeedOfSound;
                        GasVelocity2 = usPathData.GasVelocity;
                        DiagBits2 = usPathData.DiagBits;
                        PathEfficiency2 = usPathData.PathEfficiency;
                        DeviationVOStoVOSAvg2 = usPathData.DeviationVOStoVOSAvg;
                        VOSRatio2 = usPathData.VOSRatio;
                        VOSRatioGraphical2 = usPathData.VOSRatioGraphical;
                        DeviationVOSminusVOSRatio2 = usPathData.DeviationVOSminusVOSRatio;
                        DeviationVOGAvgToGasVelocity2 = usPathData.DeviationVOGAvgToGasVelocity;
                        VOGPathToVOGAverage2 = usPathData.VOGPathToVOGAverage;
                        DeviationVOGminusVOGAverage2 = usPathData.DeviationVOGminusVOGAverage;
                        AGCLevelAverage2 = usPathData.AGCLevelAverage;
                        AGCLimitAverage2 = usPathData.AGCLimitAverage;
                        RatioLimitAToLevelA2 = usPathData.RatioLimitAToLevelA;
                        RatioLimitBToLevelB2 = usPathData.RatioLimitBToLevelB;
                        AvgAGCLimitRatio2 = usPathData.AvgAGCLimitRatio;
                    }
                    else if (usPathData.PathName.Contains("3"))
                    {
                        // Reached by names with a 3 and neither 1 nor 2, such as Path 3 or Path
                        // 34. Path 32 was already taken by the 2 branch.
                        PathName3 = usPathData.PathName;
                        PathType3 = usPathData.PathType;
                        ValidSamples3 = usPathData.ValidSamples;
                        AGCLevelA3 = usPathData.AGCLevelA;
                        AGCLevelB3 = usPathData.AGCLevelB;
                        AGCLimitA3 = usPathData.AGCLimitA;
                        AGCLimitB3 = usPathData.AGCLimitB;
                        SpeedOfSound3 = usPathData.SpeedOfSound;
                        GasVelocity3 = usPathData.GasVelocity;
                        DiagBits3 = usPathData.DiagBits;
                        PathEfficiency3 = usPathData.PathEfficiency;
                        DeviationVOStoVOSAvg3 = usPathData.DeviationVOStoVOSAvg;
                        VOSRatio3 = usPathData.VOSRatio;
                        VOSRatioGraphical3 = usPathData.VOSRatioGraphical;
                        DeviationVOSminusVOSRatio3 = usPathData.DeviationVOSminusVOSRatio;
                        DeviationVOGAvgToGasVelocity3 = usPathData.DeviationVOGAvgToGasVelocity;
                        VOGPathToVOGAverage3 = usPathData.VOGPathToVOGAverage;
                        DeviationVOGminusVOGAverage3 = usPathData.DeviationVOGminusVOGAverage;
                        AGCLevelAverage3 = usPathData.AGCLevelAverage;
                        AGCLimitAverage3 = usPathData.AGCLimitAverage;
                        RatioLimitAToLevelA3 = usPathData.RatioLimitAToLevelA;
                        RatioLimitBToLevelB3 = usPathData.RatioLimitBToLevelB;
                        AvgAGCLimitRatio3 = usPathData.AvgAGCLimitRatio;
                    }
                    else if (usPathData.PathName.Contains("4"))
                    {
                        // Names such as Path 4 or Path 45 land here. Path 14, Path 24 and Path 34
                        // were taken by earlier branches.
                        PathName4 = usPathData.PathName;
                        PathType4 = usPathData.PathType;
                        ValidSamples4 = usPathData.ValidSamples;
                        AGCLevelA4 = usPathData.AGCLevelA;
                        AGCLevelB4 = usPathData.AGCLevelB;
                        AGCLimitA4 = usPathData.AGCLimitA;
                        AGCLimitB4 = usPathData.AGCLimitB;
                        SpeedOfSound4 = usPathData.SpeedOfSound;
                        GasVelocity4 = usPathData.GasVelocity;
                        DiagBits4 = usPathData.DiagBits;
                        PathEfficiency4 = usPathData.PathEfficiency;
                        DeviationVOStoVOSAvg4 = usPathData.DeviationVOStoVOSAvg;
                        VOSRatio4 = usPathData.VOSRatio;
                        VOSRatioGraphical4 = usPathData.VOSRatioGraphical;
                        DeviationVOSminusVOSRatio4 = usPathData.DeviationVOSminusVOSRatio;
                        DeviationVOGAvgToGasVelocity4 = usPathData.DeviationVOGAvgToGasVelocity;
                        VOGPathToVOGAverage4 = usPathData.VOGPathToVOGAverage;
                        DeviationVOGminusVOGAverage4 = usPathData.DeviationVOGminusVOGAverage;
                        AGCLevelAverage4 = usPathData.AGCLevelAverage;
                        AGCLimitAverage4 = usPathData.AGCLimitAverage;
                        RatioLimitAToLevelA4 = usPathData.RatioLimitAToLevelA;
                        RatioLimitBToLevelB4 = usPathData.RatioLimitBToLevelB;
                        AvgAGCLimitRatio4 = usPathData.AvgAGCLimitRatio;
                    }
                    else if (usPathData.PathName.Contains("5"))
                    {
                        // Last branch. A name with none of 1 to 5, such as Path 6 or Path 0,
                        // matches no branch, and none of its values is kept anywhere in the
                        // snapshot.
                        PathName5 = usPathData.PathName;
                        PathType5 = usPathData.PathType;
                        ValidSamples5 = usPathData.ValidSamples;
                        AGCLevelA5 = usPathData.AGCLevelA;
                        AGCLevelB5 = usPathData.AGCLevelB;
                        AGCLimitA5 = usPathData.AGCLimitA;
                        AGCLimitB5 = usPathData.AGCLimitB;
                        SpeedOfSound5 = usPathData.SpeedOfSound;
                        GasVelocity5 = usPathData.GasVelocity;
                        DiagBits5 = usPathData.DiagBits;
                        PathEfficiency5 = usPathData.PathEfficiency;
                        DeviationVOStoVOSAvg5 = usPathData.DeviationVOStoVOSAvg;
                        VOSRatio5 = usPathData.VOSRatio;
                        VOSRatioGraphical5 = usPathData.VOSRatioGraphical;
                        DeviationVOSminusVOSRatio5 = usPathData.DeviationVOSminusVOSRatio;
                        DeviationVOGAvgToGasVelocity5 = usPathData.DeviationVOGAvgToGasVelocity;
                        VOGPathToVOGAverage5 = usPathData.VOGPathToVOGAverage;
                        DeviationVOGminusVOGAverage5 = usPathData.DeviationVOGminusVOGAverage;
                        AGCLevelAverage5 = usPathData.AGCLevelAverage;
                        AGCLimitAverage5 = usPathData.AGCLimitAverage;
                        RatioLimitAToLevelA5 = usPathData.RatioLimitAToLevelA;
                        RatioLimitBToLevelB5 = usPathData.RatioLimitBToLevelB;
                        // NumPaths, copied above, is never compared with the entries seen here.
                        // Six entries named Path 1 to Path 6 leave NumPaths as the observation
                        // states it but fill only five slots.
                        AvgAGCLimitRatio5 = usPathData.AvgAGCLimitRatio;
                    }
                }
            }
        }
    }
}
