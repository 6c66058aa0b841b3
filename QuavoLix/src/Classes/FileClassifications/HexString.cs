/*
 * Converts a string of hex digits into bytes, two digits per byte, in order.
 */
using System;

namespace QuavoLix.Classes.FileClassifications
{
    internal class HexString
    {
        internal static byte[] ToByteArray(String hex)
        {
            if (hex.Length % 2 == 1)
                throw new Exception("The binary key cannot have an odd number of digits");

            string upperHex = hex.ToUpperInvariant();

            byte[] arr = new byte[upperHex.Length >> 1];

            for (int i = 0; i < upperHex.Length; i += 2)
            {
                // Digit pairs map in order, so "0aFF" gives 0x0A then 0xFF; any pair that is not
                // hex makes Convert throw.
                arr[i / 2] = Convert.ToByte(upperHex.Substring(i, 2), 16);
            }

            return arr;
        }
    }
}
