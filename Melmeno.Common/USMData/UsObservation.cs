using System;

namespace Melmeno.Common.USMData
{
    /// <summary>
    /// One reading of a meter: the meter-wide values and one slot per path. The per-path arrays
    /// hold at least five slots (the most paths a meter has), so a writer that goes by column label
    /// never runs past them; readers use the first NumPaths slots.
    /// </summary>
    public class UsObservation
    {
        private const int MinPathSlots = 5;

        public ushort NumPaths { get; set; }
        public uint SampRate { get; set; }
        public double SpdOfSnd { get; set; }
        public double GasVel { get; set; }
        public double BFR { get; set; }
        public double LVFR { get; set; }
        public double PT { get; set; }
        public double TT { get; set; }
        public double AccVF_F { get; set; }
        public double AccErrVF_F { get; set; }
        public double AccVF_R { get; set; }
        public double AccErrVF_R { get; set; }
        public long Interval { get; set; }
        public int Stability { get; set; }
        public double Tspare { get; set; }
        public double SwirlAngle { get; set; }
        public DateTime Date { get; set; }
        public uint[] ValidSamples { get; set; }
        public uint[] AGCLevelA { get; set; }
        public uint[] AGCLevelB { get; set; }
        public uint[] AGCLimitA { get; set; }
        public uint[] AGCLimitB { get; set; }
        public uint[] DiagBits { get; set; }
        public double[] GasVelocity { get; set; }
        public double[] SpeedOfSound { get; set; }

        public UsObservation(ushort numPaths)
        {
            int slots = Math.Max((int)numPaths, MinPathSlots);
            this.NumPaths = numPaths;
            this.ValidSamples = new uint[slots];
            this.AGCLevelA = new uint[slots];
            this.AGCLevelB = new uint[slots];
            this.AGCLimitA = new uint[slots];
            this.AGCLimitB = new uint[slots];
            this.DiagBits = new uint[slots];
            this.GasVelocity = new double[slots];
            this.SpeedOfSound = new double[slots];
        }
    }
}
