using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tool.Tests
{
    public class GpsCmdTests
    {
        // Undoes the 808 escaping: 7D 01 is 0x7D, 7D 02 is 0x7E.
        private static List<byte> Unescape(byte[] frame)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 1; i < frame.Length - 1; i++)
            {
                bytes.Add(frame[i] == 0x7D ? (byte)(0x7C + frame[++i]) : frame[i]);
            }
            return bytes;
        }

        [Fact]
        public void Command808HasBcdSimLengthXorAndEscaping()
        {
            byte[] frame = GPSCMD.GetAdvancedCMD808("13800138000", "8300", "7E7D01");

            Assert.Equal(0x7E, frame[0]);
            Assert.Equal(0x7E, frame[frame.Length - 1]);
            Assert.Contains("7D027D0101", BitConverter.ToString(frame).Replace("-", ""));
            List<byte> msg = Unescape(frame);
            Assert.Equal(new byte[] { 0x83, 0x00, 0x00, 0x03, 0x01, 0x38, 0x00, 0x13, 0x80, 0x00 }, msg.GetRange(0, 10));
            Assert.Equal(new byte[] { 0x7E, 0x7D, 0x01 }, msg.GetRange(12, 3));
            Assert.Equal(16, msg.Count);
            byte xor = 0;
            foreach (byte b in msg) xor ^= b;
            Assert.Equal(0, xor);
        }

        [Fact]
        public void BodyThatIsNotHexGivesNullAndALogEntry()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", string.Format("Error_{0:yyyyMMdd}.log", DateTime.Now));
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;

            Assert.Null(GPSCMD.GetAdvancedCMD808("13800138000", "8300", "0G"));
            Assert.Contains("GetAdvancedCMD808", File.ReadAllText(log).Substring((int)before));
        }
    }
}
