/*
 * Holds the fields of one display command as public mutable state with no methods or checks, so
 * the code that fills it decides which fields matter; each array is allocated at a fixed size when
 * the object is created.
 */
namespace Tool
{
    public class Conversion
    {
        public byte CmdId;
        public ushort MsgNo;
        public ushort DisplayId;
        public byte TimeAmount;//时间字段的个数
        public byte[] LifeCycle = new byte[4];
        public byte PlayMode = 1;        //播放方式
        public uint TimeOrCount = 1;     //定时周期、次数       
        public uint StartDate;
        public uint EndDate;
        /// <summary>
        /// Allocated with 48 zeroed entries; nothing here ties how many are used to TimeAmount or
        /// checks a count against the array length.
        /// </summary>
        public uint[] Timer = new uint[48];
        public uint StayValue;
        public byte MoveMode;
        public byte MoveSpeed;
        public byte StopMode;
        public byte FontMode = 0;
        public ushort ConverLen;
        public byte[] Data = new byte[800];           //单行发送格式需要文本，多行格式只需要特写字节数即可
        /// <summary>
        /// Stays null until assigned, unlike Data, which is preallocated at 800 bytes, so readers
        /// must check it before use.
        /// </summary>
        public byte[] pcontent;                       //文本内容 存放所需要显示的文本
        public ushort ContentLen;                    //文本内容的长度
        public byte[] AlarmText =   {
                                              206, 210, 177, 187, 180, 242, 189, 217, 44, 
                                              199, 235, 177, 168, 190, 175, 33 
                                    };
        public byte[] DefaultText =  {
                                               206, 196, 195, 247, 188, 221, 202, 187, 176, 178, 
                                               200, 171, 208, 208, 179, 181
                                     };
        public byte[] Time = new byte[7];
        public byte PlayLv;
        public byte WaitTime;
        public byte ScorllTextType = 1;

        //下发亮度使用
        public byte BriMode;
        /// <summary>
        /// Eight entries, all zero until set.
        /// </summary>
        public uint[] BriData = new uint[8];
        public byte Factory;
        public byte Verson;
        public byte Packet;
        public byte DataPacket;
        public byte RequestPacket;

       
    }
}
