/*
 * Parses text as hex when it contains the lowercase marker "0x" and as decimal otherwise, in three
 * widths used by the input classes' setters. Null or empty text yields 0. Whitespace-only, invalid
 * or out-of-range text throws from Parse.
 */
using System;
using System.Globalization;

namespace BravaRex.HardwareServices.SystemSimulator
{
    public static class HexConverter
    {
        public static uint ToUInt32(string str)
        {
            uint uint32 = 0;

            if (String.IsNullOrEmpty(str))
            {
                return 0;
            }

            string temp = str.Trim();

            // The marker is found anywhere, not just at the start, and every occurrence is
            // removed. For example, " 0x1F " becomes "1F" and parses to 31, while "0X1F" has no
            // lowercase marker and fails the decimal parse.
            if (str.Contains("0x"))
            {
                temp = str.Replace("0x", String.Empty).Trim();

                uint32 = UInt32.Parse(temp, NumberStyles.AllowHexSpecifier);
            }
            else
            {
                uint32 = UInt32.Parse(temp);
            }

            return uint32;
        }



        public static int ToInt32(string str)
        {
            int int32 = 0;

            if (String.IsNullOrEmpty(str))
            {
                return 0;
            }

            string temp = str.Trim();

            if (str.Contains("0x"))
            {
                temp = str.Replace("0x", String.Empty).Trim();

                // Hex digits fill the 32 bits as two's complement, so "0xFFFFFFFF" gives -1,
                // whereas the decimal path rejects "4294967295" as an overflow.
                int32 = Int32.Parse(temp, NumberStyles.AllowHexSpecifier);
            }
            else
            {
                int32 = Int32.Parse(temp);
            }

            return int32;
        }

        public static ulong ToULong(string str)
        {
            ulong ulongValue = 0;

            if (String.IsNullOrEmpty(str))
            {
                return 0;
            }

            string temp = str.Trim();

            if (str.Contains("0x"))
            {
                temp = str.Replace("0x", String.Empty).Trim();

                ulongValue = UInt64.Parse(temp, NumberStyles.AllowHexSpecifier);
            }
            else
            {
                ulongValue = UInt64.Parse(temp);
            }

            return ulongValue;
        }
    }
}
