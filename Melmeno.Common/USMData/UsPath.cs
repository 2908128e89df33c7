using Melmeno.Common.Enums;

namespace Melmeno.Common.USMData
{
    /// <summary>
    /// One path of a meter: its name ("Path n", n from 1), type, angle and length.
    /// </summary>
    public class UsPath
    {
        public string Name { get; set; }
        public EPathType PathType { get; set; }
        public double Angle { get; set; }
        public double Length { get; set; }
    }
}
