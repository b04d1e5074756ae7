using System;
using System.Text;

namespace Tool.Example
{
    // Builds a text message for a roadside LED display and a command for a tracking terminal.
    public static class Program
    {
        public static void Main()
        {
            Encoding gbk = Encoding.GetEncoding("GBK");
            byte[] text = gbk.GetBytes("前方施工 减速慢行");
            Conversion para = new Conversion { CmdId = 0x01, DisplayId = 1, MsgNo = 1, pcontent = text, ContentLen = (ushort)text.Length };
            Console.WriteLine("LED text command:      {0}", LED.GetLEDCmd(para));

            byte[] cmd = GPSCMD.GetAdvancedCMD808("13800138000", "8300", "0148656C6C6F");
            Console.WriteLine("Terminal command (808): {0}", BitConverter.ToString(cmd).Replace("-", ""));
        }
    }
}
