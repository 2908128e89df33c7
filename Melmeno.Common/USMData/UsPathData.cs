using System;
using System.Windows;
using Melmeno.Common.Enums;

namespace Melmeno.Common.USMData
{
    /// <summary>
    /// Representation of one path in a uSM.
    /// </summary>
    public class UsPathData
    {
        #region Properties

        /// <summary>
        /// Path Name
        /// </summary>
        public String PathName
        {
            get;
            set;
        }

        /// <summary>
        /// Path type - swirl or axial.
        /// </summary>
        public EPathType PathType
        {
            get;
            set;
        }
        /// <summary>
        /// Number of valid ultrasound samples received.
        /// </summary>
        public uint ValidSamples
        {
            get;
            set;
        }
        /// <summary>
        /// AGC level Transmit "A".
        /// </summary>
        public uint AGCLevelA
        {
            get;
            set;
        }
        /// <summary>
        /// AGC level Transmit "B".
        /// </summary>
        public uint AGCLevelB
        {
            get;
            set;
        }
        /// <summary>
        /// AGC limit Transmit "A".
        /// </summary>
        public uint AGCLimitA
        {
            get;
            set;
        }
        /// <summary>
        /// AGC limit Transmit "B".
        /// </summary>
        public uint AGCLimitB
        {
            get;
            set;
        }
        /// <summary>
        /// Speed of sound measured on a path.
        /// </summary>
        public double SpeedOfSound
        {
            get;
            set;
        }
        /// <summary>
        /// Gas velocity on a path.
        /// </summary>
        public double GasVelocity
        {
            get;
            set;
        }
        /// <summary>
        /// Diagnostic bits of a uSM.
        /// </summary>
        public uint DiagBits
        {
            get;
            set;
        }
        /// <summary>
        /// Path Efficiency.
        /// </summary>
        public double PathEfficiency
        {
            get;
            set;
        }
        /// <summary>
        /// The derived ratios and deviations below start at zero and are not computed in this
        /// class.
        /// </summary>
        public double DeviationVOStoVOSAvg
        {
            get;
            set;
        }
        public double VOSRatio
        {
            get;
            set;
        }
        public double VOSRatioGraphical
        {
            get;
            set;
        }
        public double DeviationVOSminusVOSRatio
        {
            get;
            set;
        }
        public double DeviationVOGAvgToGasVelocity
        {
            get;
            set;
        }
        public double VOGPathToVOGAverage
        {
            get;
            set;
        }
        public double DeviationVOGminusVOGAverage
        {
            get;
            set;
        }
        public double AGCLevelAverage
        {
            get;
            set;
        }
        public double AGCLimitAverage
        {
            get;
            set;
        }
        public double RatioLimitAToLevelA
        {
            get;
            set;
        }
        public double RatioLimitBToLevelB
        {
            get;
            set;
        }
        public double AvgAGCLimitRatio
        {
            get;
            set;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public UsPathData()
        {
            // Start with an empty name so that callers reading PathName before it is set get ""
            // rather than null.
            PathName = String.Empty;
        }
        #endregion
    }
}
