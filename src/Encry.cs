using System;
using System.Collections.Generic;
using System.Text;

namespace Tool
{
    /// <summary>
    /// 编码与校验: hex text, BCD, XOR checksum and JT/T 808 framing used by LED and GPSCMD.
    /// </summary>
    public class Encry
    {
        /// <summary>
        /// Upper-case hex of value, zero-padded to digits; 13 with 4 gives "000D".
        /// </summary>
        public static string getHexStr(int value, int digits)
        {
            return value.ToString("X" + digits);
        }

        /// <summary>
        /// Two upper-case hex digits for each of the first length bytes of data.
        /// </summary>
        public static string getHexStr(byte[] data, int length)
        {
            StringBuilder sb = new StringBuilder(length * 2);
            for (int i = 0; i < length; i++)
            {
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Packs ASCII digits two to a byte, the first digit in the high nibble:
        /// "013800138000" gives 01 38 00 13 80 00.
        /// </summary>
        public static byte[] ByteArrayToBCD(byte[] asciiDigits)
        {
            byte[] bcd = new byte[asciiDigits.Length / 2];
            for (int i = 0; i < bcd.Length; i++)
            {
                bcd[i] = (byte)(((asciiDigits[2 * i] - '0') << 4) | (asciiDigits[2 * i + 1] - '0'));
            }
            return bcd;
        }

        /// <summary>
        /// XOR of data[start..end], end included.
        /// </summary>
        public static byte CheckSum(int start, int end, byte[] data)
        {
            byte xor = 0;
            for (int i = start; i <= end; i++)
            {
                xor ^= data[i];
            }
            return xor;
        }

        /// <summary>
        /// JT/T 808 framing: 0x7E, the bytes with 0x7D sent as 7D 01 and 0x7E as 7D 02, then 0x7E.
        /// </summary>
        public static byte[] WrapDataFor7E(List<byte> data)
        {
            List<byte> frame = new List<byte>(data.Count + 2);
            frame.Add(0x7E);
            foreach (byte b in data)
            {
                if (b == 0x7D)
                {
                    frame.Add(0x7D); frame.Add(0x01);
                }
                else if (b == 0x7E)
                {
                    frame.Add(0x7D); frame.Add(0x02);
                }
                else
                {
                    frame.Add(b);
                }
            }
            frame.Add(0x7E);
            return frame.ToArray();
        }
    }
}
