using System;
using System.Collections.Generic;

namespace Tool
{
    /// <summary>
    /// 十六进制字符串转换
    /// </summary>
    public class ConvertHelper
    {
        /// <summary>
        /// Two hex digits a byte, spaces ignored. Anything else, an odd digit included, throws.
        /// </summary>
        public static byte[] HexStringToByteArray(string hex)
        {
            hex = hex.Replace(" ", "");
            List<byte> bytes = new List<byte>(hex.Length / 2);
            for (int i = 0; i < hex.Length; i += 2)
            {
                bytes.Add(Convert.ToByte(hex.Substring(i, 2), 16));
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Lenient form for strings that devices report: whole hex pairs are converted, it stops at
        /// the first pair that is not hex, and an odd last digit is ignored.
        /// </summary>
        public static byte[] HexStringToByteArray2(string hex)
        {
            List<byte> bytes = new List<byte>(hex.Length / 2);
            for (int i = 0; i + 1 < hex.Length; i += 2)
            {
                if (!Uri.IsHexDigit(hex[i]) || !Uri.IsHexDigit(hex[i + 1]))
                {
                    break;
                }
                bytes.Add(Convert.ToByte(hex.Substring(i, 2), 16));
            }
            return bytes.ToArray();
        }
    }
}
