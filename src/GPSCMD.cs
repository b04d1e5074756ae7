/*
 * Builds one framed binary command from a SIM number, a hex command ID and a hex message body.
 * Bytes are laid out as command ID, big-endian body length, up to six bytes of the converted SIM,
 * a random message number and the body. A checksum from Encry.CheckSum is appended, and the whole
 * list is wrapped by Encry.WrapDataFor7E. Any exception is logged, and null is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tool
{
    /// <summary>
    /// 协议格式: 消息头+标志符+消息体+校验码+标志位
    /// 参考《GPS人员定位终端技术规范》 
    /// </summary>
    public class GPSCMD
    {

        /// <summary>
        /// 获取通用内容 命令
        /// </summary>
        /// <param name="SIM">SIM卡号 12位</param>
        /// <param name="CMDKey">命令编号 </param>
        /// <param name="Body">消息体</param>
        /// <returns>命令byte[]</returns>
        public static byte[] GetAdvancedCMD808(string SIM, string CMDKey, string Body)
        {
            byte[] result = null;
            Random r = new Random();
            // Random.Next(1, 65534) returns 1 through 65533, so the message number is never 0,
            // 65534 or 65535.
            ushort No = (ushort)r.Next(1, 65534);

            List<byte> lbcmd = new List<byte>();
            try
            {
                byte[] sim = Encry.ByteArrayToBCD(System.Text.Encoding.ASCII.GetBytes(SIM.PadLeft(12, '0')));
                //1.获取命令编码byte[2]
                byte[] cmd = ConvertHelper.HexStringToByteArray(CMDKey);

                //2.命令部分


                byte[] bodyarr = ConvertHelper.HexStringToByteArray(Body);
                // Only the first two bytes of the decoded command are used; a CMDKey that decodes
                // to fewer than two bytes throws, and the catch turns that into a null result.
                lbcmd.Add(cmd[0]);
                lbcmd.Add(cmd[1]);
                int length = bodyarr.Length;//消息体字节数
                // Length is written high byte first and cut to 16 bits; a 300-byte body gives 0x01
                // then 0x2C.
                lbcmd.Add((byte)(length >> 8));
                lbcmd.Add((byte)length);

                //3.添加SIM 12位
                int i = 1;
                // i is 6 when the sixth byte is added and the loop breaks, so at most six SIM
                // bytes go in whatever the conversion returns.
                foreach (var item in sim)
                {
                    lbcmd.Add(item);
                    if (i > 5)
                    {
                        break;
                    }
                    i++;
                }
                //4.添加指令ID
                lbcmd.Add((byte)(No >> 8));
                lbcmd.Add((byte)No);

                foreach (var item in bodyarr)
                {
                    lbcmd.Add(item);
                }
                byte[] bklist = lbcmd.ToArray();
                // The snapshot holds every byte added so far, so the checksum is taken over index
                // 0 to its last byte, before wrapping.
                byte xor = Encry.CheckSum(0, bklist.Length - 1, bklist);
                lbcmd.Add(xor);
                result = Encry.WrapDataFor7E(lbcmd);
            }
            catch (Exception ex)
            {
                Common.WriteLog(ex, "GetAdvancedCMD808(string SIM,string CMDKey,string Body)异常");
            }


            // Null when any step threw.
            return result;
        }


    }
}
