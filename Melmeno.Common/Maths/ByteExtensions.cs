using System;

namespace Melmeno.Common.Maths
{
    /// <summary>
    /// Byte forms of the configuration values that enter the configuration checksum.
    /// </summary>
    public static class ByteExtensions
    {
        /// <summary>
        /// The two bytes of the value, low byte first (the machine order, little-endian here).
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Its bytes.</returns>
        public static byte[] ToByteArray(this ushort value)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// The four bytes of the IEEE 754 single, low byte first (the machine order).
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Its bytes.</returns>
        public static byte[] ToByteArray(this float value)
        {
            return BitConverter.GetBytes(value);
        }
    }
}
