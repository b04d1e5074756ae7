/*
 * Builds command frames for LED display controllers from a Conversion object and returns them as
 * text made with Encry.getHexStr. LED1 and LED2 pick a command by CmdId and lay out a binary body:
 * 0x43, a two-byte length, in most commands the display id, four command bytes, then fields. They
 * append a CRC-16 read through the shared CRC table, escape 0x7D and 0x7E, wrap the result in 0x7E
 * flags and leave it in para.Data and ConverLen. Every CRC_16 call follows
 * CreateCrcTable16(0x1021), which fills that table. LED3 builds ASCII frames closed by an XOR
 * check byte, and GetLEDCmd joins the LED1 and LED2 results for one object.
 */
using System;
using System.Text;

namespace Tool
{
    /// <summary>
    /// All members are static. The only state is the CRC table, and every CRC_16 call in this class
    /// comes right after a CreateCrcTable16(0x1021) call, so no builder relies on a table left by
    /// an earlier call.
    /// </summary>
    public class LED
    {
        /// <summary>
        /// Lookup table of 256 remainders, one for each value of the register's top byte XOR the
        /// next data byte. It holds zeros until CreateCrcTable16 fills it and is shared by every
        /// builder. Entries are stored as uint but never exceed 0xFFFF.
        /// </summary>
        static uint[] CRC = new uint[256];

        /// <summary>
        /// For each index i, places i in the top byte of a 16-bit value and runs eight shift steps
        /// against the polynomial, storing the 16-bit remainder. Worked: for i = 1 the first seven
        /// steps only shift zeros; on the eighth the top bit is set, so tmp2 = 0x1021 and CRC[1] =
        /// 0x1021, while CRC[0] stays 0. Calling it again with the same polynomial writes the same
        /// values.
        /// </summary>
        static void CreateCrcTable16(ushort polynomial)
        {
            for (ushort i = 0; i < 256; i++)
            {
                uint j;
                // tmp holds the data bits still to be fed in, top bit first, and tmp2 is the
                // remainder being built from them.
                ushort tmp = (ushort)(i << 8);
                int tmp2 = 0;
                for (j = 0; j < 8; j++)
                {
                    // When the next data bit and the remainder's top bit differ, the shifted
                    // remainder is folded with the polynomial; otherwise it is only shifted. This
                    // is the bit-at-a-time division that the table lets CRC_16 do one byte at a
                    // time.
                    if (((tmp ^ tmp2) & 0x8000) != 0)
                        tmp2 = (tmp2 << 1) ^ polynomial;
                    else
                        tmp2 = tmp2 << 1;
                    tmp = (ushort)(tmp << 1);
                }
                // tmp2 is an int, so shifts can carry bits above bit 15. The ushort cast drops
                // them, and they never feed back into the low 16 bits because the test only looks
                // at bit 15.
                CRC[i] = (ushort)tmp2;
            }
        }


        /// <summary>
        /// Returns the CRC of Data[0..Size-1]. The register starts at 0, bytes are processed top
        /// bit first, and there is no final XOR. It reads only the table, so CreateCrcTable16 must
        /// run first. Worked: the single byte 0x01 gives CRC[0 ^ 0x01] = 0x1021. The builders pass
        /// the body length only and write the result high byte first directly after the body.
        /// </summary>
        static ushort CRC_16(byte[] Data, uint Size)
        {
            ushort i, cdata = 0;

            // Each step shifts the register up one byte and XORs in the table entry for its old
            // top byte XOR the data byte. cdata >> 8 is at most 0xFF, so the index stays within 0
            // to 255, and the ushort cast drops the byte pushed out above bit 15.
            for (i = 0; i < Size; i++)
                cdata = (ushort)((cdata << 8) ^
                                     (CRC[(cdata >> (8)) ^ Data[i]]));
            // The result is the 16-bit register after the last byte; callers split it into a high
            // and a low byte.
            return cdata;
        }

        /// <summary>
        /// Returns the XOR of the first iLen bytes of Data, which LED3 uses as the check byte
        /// before the closing '&amp;'. An iLen of 0 means the whole array, and an empty range gives
        /// 0. An iLen larger than Data.Length makes the loop throw IndexOutOfRangeException.
        /// </summary>
        public static byte XOR(byte[] Data, int iLen)
        {
            // So a caller cannot ask for the XOR of zero bytes of a non-empty array, because 0
            // always widens to Data.Length.
            if (iLen == 0)
                iLen = Data.Length;
            int last = iLen - 1;
            // Reached only for an empty array after the widening, or for a negative iLen, where
            // there is no first byte to start from.
            if (last < 0)
            {
                return 0;
            }
            // Starts from Data[0] so the loop only XORs Data[1..last]. For example,
            // bytes 0x24 0x24 0x44 give 0x24 ^ 0x24 ^ 0x44 = 0x44.
            byte bXOR = Data[0];

            for (int i = 0; i < last; i++)
            {
                bXOR ^= Data[i + 1];
            }
            return bXOR;
        }

        /// <summary>
        /// Closes a fixed command whose 9-byte body (from 0x43 to the 4-letter command) is
        /// already in para.Data[1..9]: appends the CRC of that body, escapes body and CRC as the
        /// other commands do, so a display id of 0x7D or 0x7E is escaped too, and adds the
        /// closing 0x7E and ConverLen.
        /// </summary>
        static void FixedFrame(Conversion para)
        {
            // Room for the 9 body bytes plus the two CRC bytes.
            byte[] FixBuf = new byte[11];
            // The body is copied out first because the escape loop rewrites para.Data from index
            // 1, and every escaped byte pushes later bytes one place further. Escaping in place
            // would overwrite body bytes that have not yet been read.
            Array.Copy(para.Data, 1, FixBuf, 0, 9);
            CreateCrcTable16(0x1021);
            // Data[0], the opening 0x7E, is outside the copied range, so the CRC covers the body
            // only.
            uint crc = CRC_16(FixBuf, 9);
            FixBuf[9] = (byte)(crc >> 8);//CRC校验高字节
            FixBuf[10] = (byte)crc;//CRC校验低字节

            //对数据消息内容进行转义处理
            int index = 1;
            // Body and CRC go through the same escaping, so a CRC byte that equals 0x7D or 0x7E is
            // escaped too.
            for (int i = 0; i < 11; i++)
            {
                if (FixBuf[i] == 0x7D || FixBuf[i] == 0x7E)
                {
                    para.Data[index++] = 0x7D;
                    para.Data[index++] = (byte)(FixBuf[i] - 0x7D);//0x7D→7D 00，0x7E→7D 01
                }
                else
                {
                    para.Data[index++] = FixBuf[i];
                }
            }
            // index now points one past the last written byte, and the closing flag goes there.
            para.Data[index] = 0x7E;
            // With no escaped bytes, index is 12 and the frame is 13 bytes: flag, 9 body bytes, 2
            // CRC bytes, flag. Each escaped byte adds one.
            para.ConverLen = (ushort)(index + 1);
        }

        /// <summary>
        /// Builds one first-generation binary frame, chosen by para.CmdId, into para.Data and
        /// returns its length and bytes as text. Each case either fills para.Data[1..9] and lets
        /// FixedFrame finish, or builds the body in a local buffer, adds the CRC and escapes it
        /// into para.Data. para.Data must hold the escaped frame, which can reach twice the
        /// body-plus-CRC length plus the two flags.
        /// </summary>
        public static string LED1(Conversion para)
        {
            // Stays empty when ConverLen is still 0 after the switch.
            string strResponse = String.Empty;

            //长度不超过240字符
            if (para.ContentLen > 240) para.ContentLen = 240;

            // CmdId values with no case, such as 0x10, leave para.Data and ConverLen as they were.
            // The returned text then depends on the ConverLen left from before the call.
            switch (para.CmdId)
            {
                case 0x01://发送文本案例
                    // Scratch buffer for the unescaped body and CRC. New arrays start zeroed, so
                    // bytes that are never set go out as 0.
                    byte[] ConBuf = new byte[800];
                    ConBuf[0] = 0x43;//'cC'
                    // The length field counts the body without the CRC: 24 fixed bytes, 17
                    // parameter bytes and the content, so 41 + ContentLen, raised below by 8 per
                    // time period. Worked: ContentLen 10 gives 51, sent as 0x00 0x33.
                    ConBuf[1] = (byte)(((para.ContentLen + 41) & 0xFF00) >> 8);
                    ConBuf[2] = (byte)((uint)(para.ContentLen + 41) & 0xFF);
                    // The display id is sent high byte first, like the other two-byte fields in
                    // these frames.
                    ConBuf[3] = (byte)(((uint)para.DisplayId & 0xFF00)>>8);
                    ConBuf[4] = (byte)((uint)para.DisplayId & 0xFF);//两字节屏号
                    ConBuf[5] = 0x41;//'A'
                    ConBuf[6] = 0x44;//'D'
                    ConBuf[7] = 0x44;//'D'
                    ConBuf[8] = 0x4D;//'M'  
                    ConBuf[9] = 0x00;
                    // MsgNo goes to bytes 10 and 11, high byte first.
                    ConBuf[10] = (byte)(((uint)para.MsgNo & 0xff00) >> 8);
                    ConBuf[11] = (byte)((uint)para.MsgNo & 0xff);  //两字节信息编号
                    ConBuf[12] = 0x00;
                    ConBuf[13] = 0x00;
                    ConBuf[14] = 0x00;
                    // The first four bytes of LifeCycle are copied unchanged, so LifeCycle must
                    // have at least four entries.
                    ConBuf[15] = para.LifeCycle[0];
                    ConBuf[16] = para.LifeCycle[1];
                    ConBuf[17] = para.LifeCycle[2];
                    ConBuf[18] = para.LifeCycle[3];//生存时间,定时的时间(年月日时分，如1403031406)                
                    // PlayMode selects how bytes 19 to 21 are filled. A value of 1 puts
                    // TimeOrCount as two bytes at 19 and 20, and 2 puts its low byte at 21. Any
                    // other value leaves all three bytes zero.
                    if (para.PlayMode == 0x01)//计时播放
                    {
                        ConBuf[19] = (byte)((para.TimeOrCount & 0xFF00) >> 8);
                        ConBuf[20] = (byte)(para.TimeOrCount & 0xFF);//计时时长
                        ConBuf[21] = 0x00;

                    }
                    else if (para.PlayMode == 0x02)//计次播发
                    {
                        ConBuf[19] = 0x00; ConBuf[20] = 0x00;
                        // Only the low 8 bits of TimeOrCount fit, so 300 would go out as 44.
                        ConBuf[21] = (byte)(para.TimeOrCount);//计次次数
                    }
                    else//重复
                    {
                        ConBuf[19] = 0x00; ConBuf[20] = 0x00;
                        ConBuf[21] = 0x00;
                    }

                    // This is the number of time periods. Each period adds 8 bytes, two 4-byte
                    // values, starting at byte 24.
                    ConBuf[22] = para.TimeAmount;//时间段数量  16进制值 (最大支持6段时间)
                    //2013年10月28日增加
                    if (para.TimeAmount > 0)
                    {
                        // Reads the length back from bytes 1 and 2, adds the period bytes and
                        // splits it again. Worked: 51 with TimeAmount 2 becomes 51 + 16 = 67, sent
                        // as 0x00 0x43.
                        Int64 length = ConBuf[1];
                        length = length << 8;
                        length = length | ConBuf[2];
                        length += para.TimeAmount * 8;
                        ConBuf[1] = (byte)(length >> 8);
                        ConBuf[2] = (byte)(length);
                    }
                    // Byte 23 is always 1, and the period list starts at byte 24.
                    ConBuf[23] = 1;
                    uint Index = 24;
                    int Number = 0;

                    // Each pass consumes two consecutive Timer entries, a start and an end, so
                    // Timer must hold 2 × TimeAmount values. Number is always 2n at the top of a
                    // pass.
                    for (int n = 0; n < para.TimeAmount; n++)//提供24项可设置时段
                    {
                        // The start value is sent as four bytes, high byte first.
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 24); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 16); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 8); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number]); Index++;

                        Number++;
                        // The end value comes from the next Timer entry, in the same four-byte
                        // form.
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 24); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 16); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 8); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number]); Index++;
                        Number++;
                    }

                    // Index is now 24 + 8 × TimeAmount. The 17 parameter bytes follow, and then
                    // the content.
                    ConBuf[Index] = 0x00; Index++;
                    ConBuf[Index] = 0x00; Index++;//表示多媒体字体属性
                    //内容参数
                    ConBuf[Index] = para.FontMode; Index++;//表示多媒体字体属性
                    ConBuf[Index] = 0x00; Index++;//文字前景颜色
                    ConBuf[Index] = 0x00; Index++;//文字背景颜色
                    ConBuf[Index] = 0x00; Index++;//模式
                    ConBuf[Index] = 0x00; Index++;//模式参数
                    // StayValue is sent as two bytes, high byte first.
                    ConBuf[Index] = (byte)(para.StayValue >> 8); Index++; //驻留时间
                    ConBuf[Index] = (byte)para.StayValue; Index++;
                    //ConBuf[33]~ConBuf[39]动态效果参数

                    ConBuf[Index] = para.MoveMode; Index++;//动态效果类别--移动
                    ConBuf[Index] = 0x00; Index++;//动态效果的预留参数
                    ConBuf[Index] = para.MoveSpeed; Index++;//动态速度--移动速度
                    ConBuf[Index] = 0x00; Index++;//动画类别保留字段
                    ConBuf[Index] = para.StopMode; Index++;//退出方式
                    ConBuf[Index] = 0x01; Index++;//多():媒体播放等级
                    // This inner length is the content alone, while bytes 1 and 2 count the whole
                    // body.
                    ConBuf[Index] = (byte)((0xFF00 & para.ContentLen) >> 8); Index++;//信息内容字符串的长度高字节
                    ConBuf[Index] = (byte)(0x00FF & para.ContentLen); Index++;//信息内容字符串的长度低字节
                    //多媒体内容串(信息内容字符串部分)                    
                    for (uint n = 0; n < para.ContentLen; n++)
                    {
                        // Copies ContentLen bytes of pcontent, so pcontent must hold at least that
                        // many bytes.
                        ConBuf[Index] = para.pcontent[n]; Index++;
                    }

                    // Refills the shared table right before use, because CRC_16 reads nothing
                    // else.
                    CreateCrcTable16(0x1021);
                    // Index equals the body length here, the same value as bytes 1 and 2. For
                    // ContentLen 10 and no periods, the CRC covers bytes 0 to 50 and is written at
                    // 51 and 52.
                    uint crc = CRC_16(ConBuf, (Index));
                    ConBuf[Index] = (byte)(crc >> 8); Index++;//高字节///CRC校验高字节
                    // Index is not advanced after the low CRC byte, so it points at the last byte
                    // and the escape loop below runs through Index inclusive.
                    ConBuf[Index] = (byte)crc;///CRC校验低字节

                    // The opening flag is written unescaped, because only what lies between the
                    // two flags is escaped.
                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort j = 1;
                    byte temp = 0;
                    // Escapes body and CRC into para.Data from index 1. j counts the output and
                    // grows by two for each escaped byte.
                    for (int i = 0; i < (Index + 1); i++)
                    {
                        temp = ConBuf[i];
                        // A raw 0x7D would read as an escape and a raw 0x7E as a flag, so each
                        // becomes 0x7D followed by 0x00 or 0x01 respectively.
                        if (temp == 0x7D)
                        {
                            para.Data[j] = 0x7D;//帧头
                            j++;
                            para.Data[j] = 0x00;
                            j++;
                        }
                        else if (temp == 0x7E)
                        {
                            para.Data[j] = 0x7D;//帧头
                            j++;
                            para.Data[j] = 0x01;
                            j++;
                        }
                        else
                        {
                            para.Data[j] = temp;
                            j++;
                        }
                    }
                    // j points one past the last escaped byte, so the closing flag goes there and
                    // the frame is j + 1 bytes long.
                    para.Data[j] = 0x7E;
                    para.ConverLen = (ushort)(j + 1);
                    break;



                case 0x02://PLD请求延时

                    // The body is 12 bytes plus 2 CRC bytes; the rest of the 20 bytes is not used.
                    byte[] PLDBuf = new byte[20];
                    PLDBuf[0] = 0x43;//'cC'
                    PLDBuf[1] = 0x00;
                    // A length of 12 covers bytes 0 to 11, everything before the CRC.
                    PLDBuf[2] = 0x0C;
                    // Using |= on a freshly zeroed array gives the same result as plain
                    // assignment.
                    PLDBuf[3] |= (byte)((para.DisplayId & 0xff00) >> 8);
                    PLDBuf[4] |= (byte)(para.DisplayId & 0xff);//两字节屏号
                    PLDBuf[5] = 0x44;//'D'
                    PLDBuf[6] = 0x45;//'E'
                    PLDBuf[7] = 0x4C;//'L'
                    PLDBuf[8] = 0x45;//'E'
                    // Byte 9 is fixed at 0x01 in this builder. LED2 puts 0x00 0x01 here and moves
                    // MsgNo one byte later.
                    PLDBuf[9] = 0x01;
                    PLDBuf[10] |= (byte)((para.MsgNo & 0xff00) >> 8);
                    PLDBuf[11] |= (byte)(para.MsgNo & 0xff);  //两字节信息编号
                    
                    CreateCrcTable16(0x1021);
                    // The CRC covers the 12-byte body and is stored at bytes 12 and 13.
                    uint crc1 = CRC_16(PLDBuf, 0x0C);
                    PLDBuf[12] = (byte)(crc1 >> 8);//高字节///CRC校验高字节
                    PLDBuf[13] = (byte)crc1;///CRC校验低字节

                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    int index1 = 1;
                    byte bType = 0;
                    // 14 is the 12 body bytes plus the 2 CRC bytes.
                    for (int i = 0; i < 14; i++)
                    {
                        bType = PLDBuf[i];
                        if (bType == 0x7D)
                        {
                            para.Data[index1] = 0x7D;//帧头
                            index1++;
                            para.Data[index1] = 0x00;
                            index1++;
                        }
                        else if (bType == 0x7E)
                        {
                            para.Data[index1] = 0x7D;//帧头
                            index1++;
                            para.Data[index1] = 0x01;
                            index1++;
                        }
                        else
                        {
                            para.Data[index1] = bType;
                            index1++;
                        }
                    }


                    para.Data[index1] = 0x7E;
                    // With no escaped bytes, index1 ends at 15, giving a 16-byte frame.
                    para.ConverLen = (ushort)(index1 + 1);
                    break;


                case 0x03://modbus查询

                    // A fixed 9-byte body written straight into para.Data[1..9]; FixedFrame adds
                    // its CRC, escapes it and closes the frame, as for the other fixed commands.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;
                    para.Data[2] = 0x00;
                    // A length of 9 counts 0x43, the two length bytes, the two id bytes and the
                    // four command bytes, which is exactly the range FixedFrame copies.
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x46;
                    para.Data[7] = 0x4D;
                    para.Data[8] = 0x41;
                    para.Data[9] = 0x54;//'FMAT'
                    // FixedFrame also sets ConverLen, so nothing else is needed before break.
                    FixedFrame(para);
                    
                    break;


                case 0x04://写BLOCK发送
                    // Body buffer. Bytes this case never writes, such as 19 to 23, 29 and 31 to
                    // 33, go out as zero.
                    byte[] blockestr = new byte[800];
                    blockestr[0] = 0x43;//'cC'
                    // The length is ContentLen + 36 because the content starts at byte 36. Worked:
                    // ContentLen 20 gives 56, sent as 0x00 0x38.
                    blockestr[1] = (byte)(((para.ContentLen + 36) & 0xFF00) >> 8);
                    blockestr[2] = (byte)((para.ContentLen + 36) & 0xFF);
                    blockestr[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    blockestr[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    blockestr[5] = 0x4D;//'M'
                    blockestr[6] = 0x45;//'E'
                    blockestr[7] = 0x53;//'S'
                    blockestr[8] = 0x53;//'S'
                    // PlayLv is sent unchanged in byte 9.
                    blockestr[9] = para.PlayLv;//媒体播放等级
                    // StopMode goes into byte 10 and also selects which lifetime bytes are filled
                    // below. A value of 0 fills none, 1 puts EndDate at 11 to 14, 2 puts
                    // TimeOrCount at 15 and 16, and 3 puts its low byte at 17. Other values fill
                    // none.
                    blockestr[10] = para.StopMode;//留作定时开关屏用，本案例0x00
                    //本案例PlayMode== 0x00未调用该函数,不识反解析需赋值
                    if (blockestr[10] == 0x00)
                    {
                        //生存时间 'NONE' 
                        int pos = 12;
                        // Writes zeros to bytes 12 to 18, which the new array already holds.
                        for (int p = 0; p < 7; p++)
                        {
                            blockestr[pos] = 0x00;
                            pos++;
                        }
                    }
                    else if (blockestr[10] == 0x01)
                    {
                        //生存时间 'Ddhhmmss'                        
                        blockestr[11] = (byte)(para.EndDate >> 24);
                        // EndDate is sent as four bytes, high byte first.
                        blockestr[12] = (byte)(para.EndDate >> 16);
                        blockestr[13] = (byte)(para.EndDate >> 8);
                        blockestr[14] = (byte)(para.EndDate);
                    }
                    else if (blockestr[10] == 0x02)
                    {
                        //生存计时器                        
                        blockestr[11] = 0;
                        blockestr[12] = 0;
                        blockestr[13] = 0;
                        blockestr[14] = 0;
                        // TimeOrCount is sent as two bytes, high byte first, after four zero
                        // bytes.
                        blockestr[15] = (byte)(para.TimeOrCount >> 8);
                        blockestr[16] = (byte)(para.TimeOrCount & 0xff);
                    }
                    else if (blockestr[10] == 0x03)
                    {   //生存计次器                        
                        // Only the low byte of TimeOrCount is sent here.
                        blockestr[17] = (byte)(para.TimeOrCount);
                    }
                    blockestr[18] = 0x01;//分辨率  多媒体动画序列集的基色位数。 取值如下： -- 01H：单色 -- 02H：2 色 -- 04H：16 色--08H：256 色 -- 表5-10描述每一种基色数多媒体动画序列集数据的存储格式
                    //预留1-6字节，无                    

                    blockestr[24] = 0x0F;//数据单元的预览<=第一隔播放方式16*16  认为大于默认方式为16*16 分割方式(画面数据分割方式)              
                    blockestr[25] = 0x01;//数据单元预览编辑方式( 00H：新建数据单元预览 - 01H：插入到当前数据单元 02H：替换当前数据单元 )
                    // StayValue goes to bytes 26 and 27, high byte first.
                    blockestr[26] = (byte)(para.StayValue>>8);//帧时间：                          
                    blockestr[27] = (byte)(para.StayValue);//帧时间：
                    blockestr[28] = para.MoveMode;////动态效果类别：00H：立即显示 01H：画面页进 02H：卷进 03H：左移 04H：闪烁                    
                    // MoveSpeed goes to byte 30, and byte 29 stays zero.
                    blockestr[30] = para.MoveSpeed;//动态速度：0--5
                    //对内容进行赋值
                    blockestr[34] = (byte)((0xFF00 & para.ContentLen) >> 8);
                    blockestr[35] = (byte)(0x00FF & para.ContentLen);
                    // Index is the variable declared in the text case. All case sections of a
                    // switch share one scope, so it is reassigned here before use.
                    Index = 36;
                    for (uint n = 0; n < para.ContentLen; n++, Index++)//包括了分隔符
                    {
                        // The content occupies bytes 36 to 35 + ContentLen.
                        blockestr[Index] = para.pcontent[n];
                    }

                    CreateCrcTable16(0x1021);
                    // The CRC covers the whole body, ContentLen + 36 bytes, the same count as
                    // bytes 1 and 2.
                    uint blockCrc = CRC_16(blockestr, ((uint)para.ContentLen + 36));
                    // clen starts at the first CRC position.
                    ushort clen = (ushort)((uint)para.ContentLen + 36);
                    blockestr[clen] = (byte)(blockCrc >> 8); clen++;
                    // clen ends on the low CRC byte rather than past it, hence clen + 1 in the
                    // loop. Worked: ContentLen 20 puts the CRC at 56 and 57, and 58 bytes are
                    // escaped.
                    blockestr[clen] = (byte)blockCrc; //CRC校验低字节
                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort k = 1;
                    byte type = 0;
                    for (int i = 0; i < (clen + 1); i++)
                    {
                        type = blockestr[i];
                        if (type == 0x7D)
                        {
                            para.Data[k] = 0x7D;//帧头
                            k++;
                            para.Data[k] = 0x00;
                            k++;
                        }
                        else if (type == 0x7E)
                        {
                            para.Data[k] = 0x7D;//帧头
                            k++;
                            para.Data[k] = 0x01;
                            k++;
                        }
                        else
                        {
                            para.Data[k] = type;
                            k++;
                        }
                    }

                    para.Data[k] = 0x7E;
                    // The frame length is k + 1, which includes the closing flag.
                    para.ConverLen = (ushort)(k + 1);
                    break;


                case 0x05://结束点亮
                    // Uses the same fixed nine-byte body layout as the other four-letter commands,
                    // finished by FixedFrame.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x45;
                    para.Data[7] = 0x4E;
                    para.Data[8] = 0x44;
                    para.Data[9] = 0x4D;//'ENDM'
                    FixedFrame(para);
                    break;

                case 0x06://显示系统时间

                    // The body is 16 bytes plus 2 CRC bytes; the rest of the 50 bytes is not used.
                    byte[] TimeBuf = new byte[50];

                    TimeBuf[0] = 0x43;//'cC'
                    TimeBuf[1] = 0x00;
                    // A length of 16 covers bytes 0 to 15.
                    TimeBuf[2] = 0x10;
                    TimeBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    TimeBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    TimeBuf[5] = 0x54;//'T'
                    TimeBuf[6] = 0x49;//'I'
                    TimeBuf[7] = 0x4D;//'M'
                    TimeBuf[8] = 0x45;//'E'
                    // The first seven bytes of Time are copied unchanged into bytes 9 to 15, so
                    // Time must hold at least seven.
                    TimeBuf[9] = para.Time[0];
                    TimeBuf[10] = para.Time[1];
                    TimeBuf[11] = para.Time[2];
                    TimeBuf[12] = para.Time[3];
                    TimeBuf[13] = para.Time[4];
                    TimeBuf[14] = para.Time[5];
                    TimeBuf[15] = para.Time[6];
                    CreateCrcTable16(0x1021);
                    // The CRC covers the 16-byte body and is stored at bytes 16 and 17.
                    uint TimeConst = CRC_16(TimeBuf, 16);
                    TimeBuf[16] = (byte)(TimeConst >> 8);//高字节///CRC校验高字节
                    TimeBuf[17] = (byte)TimeConst;///CRC校验低字节





                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    int index = 1;
                    byte terc = 0;
                    // 18 is the 16 body bytes plus the 2 CRC bytes.
                    for (int i = 0; i < 18; i++)
                    {
                        terc = TimeBuf[i];
                        if (terc == 0x7D)
                        {
                            para.Data[index] = 0x7D;//帧头
                            index++;
                            para.Data[index] = 0x00;
                            index++;
                        }
                        else if (terc == 0x7E)
                        {
                            para.Data[index] = 0x7D;//帧头
                            index++;
                            para.Data[index] = 0x01;
                            index++;
                        }
                        else
                        {
                            para.Data[index] = terc;
                            index++;
                        }
                    }


                    para.Data[index] = 0x7E;
                    // The byte cast loses nothing here: 18 bytes, all escaped, give 36, plus two
                    // flags is 38.
                    para.ConverLen = (byte)(index + 1);
                    break;
                case 0x07://1、 主机报警动画

                    // The body is always 33 bytes whatever the text length, and 300 bytes leave
                    // room to spare.
                    byte[] AlarmBuf = new byte[300];

                    AlarmBuf[0] = 0x43;//'cC'
                    AlarmBuf[1] = 0x00;
                    // A length of 33 covers bytes 0 to 32.
                    AlarmBuf[2] = 0x21;
                    AlarmBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    AlarmBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    AlarmBuf[5] = 0x53;//'S'
                    AlarmBuf[6] = 0x45;//'E'
                    AlarmBuf[7] = 0x54;//'T'
                    AlarmBuf[8] = 0x41;//'A'
                    // Bytes 9 to 16 are zero, matching the array default, and the text starts at
                    // byte 17.
                    AlarmBuf[9] = 0x00;
                    AlarmBuf[10] = 0x00;
                    AlarmBuf[11] = 0x00;
                    AlarmBuf[12] = 0x00;
                    AlarmBuf[13] = 0x00;
                    AlarmBuf[14] = 0x00;
                    AlarmBuf[15] = 0x00;
                    AlarmBuf[16] = 0x00;
                    var index2 = 17;         //动画为字符串为内容，多为简单应用，自适应。

                    // AlarmText must not be null. Its length only bounds the copy loop.
                    int slen = para.AlarmText.Length;//报警字符转化为报警字符串
                    for (int i = 0; i < slen; i++)
                    {
                        // Stops after i = 16. Shorter text leaves the rest of the fixed body zero.
                        if (i > 16) { break; }
                        AlarmBuf[index2] = para.AlarmText[i];
                        index2++;
                    }


                    CreateCrcTable16(0x1021);
                    // The CRC covers bytes 0 to 32 however much text was copied, and is stored at
                    // 33 and 34.
                    uint SetAla = CRC_16(AlarmBuf, 33);
                    AlarmBuf[33] = (byte)(SetAla >> 8);//高字节///CRC校验高字节
                    AlarmBuf[34] = (byte)SetAla;///CRC校验低字节


                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort m = 1;
                    byte alr = 0;
                    // 35 is the 33 body bytes plus the 2 CRC bytes.
                    for (int i = 0; i < 35; i++)
                    {
                        alr = AlarmBuf[i];
                        if (alr == 0x7D)
                        {
                            para.Data[m] = 0x7D;//帧头
                            m++;
                            para.Data[m] = 0x00;
                            m++;
                        }
                        else if (alr == 0x7E)
                        {
                            para.Data[m] = 0x7D;//帧头
                            m++;
                            para.Data[m] = 0x01;
                            m++;
                        }
                        else
                        {
                            para.Data[m] = alr;
                            m++;
                        }
                    }


                    para.Data[m] = 0x7E;
                    para.ConverLen = (ushort)(m + 1);
                    break;

                case 0x08:

                    // The body is 11 bytes plus 2 CRC bytes.
                    byte[] ALARBuf = new byte[50];


                    ALARBuf[0] = 0x43;//'cC'
                    ALARBuf[1] = 0x00;
                    // A length of 11 covers bytes 0 to 10, ending with StayValue.
                    ALARBuf[2] = 0x0B;
                    ALARBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    ALARBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    ALARBuf[5] = 0x41;//'A'
                    ALARBuf[6] = 0x4C;//'L'
                    ALARBuf[7] = 0x41;//'A'
                    ALARBuf[8] = 0x52;//'R'

                    // StayValue is sent high byte first at bytes 9 and 10.
                    ALARBuf[9] = (byte)(para.StayValue >> 8);
                    ALARBuf[10] = (byte)para.StayValue;
                    CreateCrcTable16(0x1021);
                    // The CRC covers 11 bytes and is stored at 11 and 12.
                    uint AlarmSet = CRC_16(ALARBuf, 11);
                    ALARBuf[11] = (byte)(AlarmSet >> 8);//高字节///CRC校验高字节
                    ALARBuf[12] = (byte)AlarmSet;///CRC校验低字节




                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    var index3 = 1;
                    byte alrc = 0;
                    // 13 is the 11 body bytes plus the 2 CRC bytes.
                    for (int i = 0; i < 13; i++)
                    {
                        alrc = ALARBuf[i];
                        if (alrc == 0x7D)
                        {
                            para.Data[index3] = 0x7D;//帧头
                            index3++;
                            para.Data[index3] = 0x00;
                            index3++;
                        }
                        else if (alrc == 0x7E)
                        {
                            para.Data[index3] = 0x7D;//帧头
                            index3++;
                            para.Data[index3] = 0x01;
                            index3++;
                        }
                        else
                        {
                            para.Data[index3] = alrc;
                            index3++;
                        }
                    }


                    para.Data[index3] = 0x7E;
                    // At most 13 bytes doubled plus two flags is 28, so the byte cast keeps the
                    // value.
                    para.ConverLen = (byte)(index3 + 1);
                    break;
                case 0x09://结束报警
                    // Fixed body finished by FixedFrame, like 0x05.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x45;
                    para.Data[7] = 0x4E;
                    para.Data[8] = 0x44;
                    para.Data[9] = 0x41;//'ENDA'
                    FixedFrame(para);
                    break;


                case 0x0A://系统亮度调整               

                    // Both branches fill the same 31-byte body and differ only from byte 9 onward.
                    byte[] BrightBuf = new byte[300];

                    // BriMode 0 sends one level. Any other value sends all eight BriData entries.
                    if (para.BriMode == 0)
                    {
                        BrightBuf[0] = 0x43;//'cC'
                        BrightBuf[1] = 0x00;
                        // A length of 31 covers bytes 0 to 30.
                        BrightBuf[2] = 0x1F;
                        BrightBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                        BrightBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                        BrightBuf[5] = 0x44;//'D'
                        BrightBuf[6] = 0x49;//'I'
                        BrightBuf[7] = 0x4D;//'M'
                        BrightBuf[8] = 0x4D;//'M'
                        // Byte 9 carries the branch: 0 here and 1 in the other branch.
                        BrightBuf[9] = 0x00;
                        // Only the low 8 bits of BriData[0] are sent, and BriData[1] to BriData[7]
                        // are not read in this branch.
                        BrightBuf[10] = (byte)para.BriData[0];
                        // These zero writes match the array default and keep the body at its fixed
                        // 31 bytes.
                        BrightBuf[11] = 0x00;
                        BrightBuf[12] = 0x00;
                        BrightBuf[13] = 0x00;
                        BrightBuf[14] = 0x00;
                        BrightBuf[15] = 0x00;
                        BrightBuf[16] = 0x00;
                        BrightBuf[17] = 0x00;
                        BrightBuf[18] = 0x00;
                        BrightBuf[19] = 0x00;
                        BrightBuf[20] = 0x00;
                        BrightBuf[21] = 0x00;
                        BrightBuf[22] = 0x00;
                        BrightBuf[23] = 0x00;
                        BrightBuf[24] = 0x00;
                        BrightBuf[25] = 0x00;
                        BrightBuf[26] = 0x00;
                        BrightBuf[27] = 0x00;
                        BrightBuf[28] = 0x00;
                        BrightBuf[29] = 0x00;
                        BrightBuf[30] = 0x00;
                        CreateCrcTable16(0x1021);
                        // The CRC covers 31 bytes and is stored at 31 and 32.
                        uint Change = CRC_16(BrightBuf, 31);
                        BrightBuf[31] = (byte)(Change >> 8);//高字节///CRC校验高字节
                        BrightBuf[32] = (byte)Change;///CRC校验低字节




                        para.Data[0] = 0x7E;//帧起始标志

                        //对数据消息内容进行转义处理
                        var index4 = 1;
                        byte scconv = 0;
                        // 33 is the 31 body bytes plus the 2 CRC bytes.
                        for (int i = 0; i < 33; i++)
                        {
                            scconv = BrightBuf[i];
                            if (scconv == 0x7D)
                            {
                                para.Data[index4] = 0x7D;//帧头
                                index4++;
                                para.Data[index4] = 0x00;
                                index4++;
                            }
                            else if (scconv == 0x7E)
                            {
                                para.Data[index4] = 0x7D;//帧头
                                index4++;
                                para.Data[index4] = 0x01;
                                index4++;
                            }
                            else
                            {
                                para.Data[index4] = scconv;
                                index4++;
                            }
                        }


                        para.Data[index4] = 0x7E;
                        // At most 33 bytes doubled plus two flags is 68, which fits the byte cast.
                        para.ConverLen = (byte)(index4 + 1);
                    }
                    else
                    {


                        BrightBuf[0] = 0x43;//'cC'
                        BrightBuf[1] = 0x00;
                        BrightBuf[2] = 0x1F;
                        BrightBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                        BrightBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                        BrightBuf[5] = 0x44;//'D'
                        BrightBuf[6] = 0x49;//'I'
                        BrightBuf[7] = 0x4D;//'M'
                        BrightBuf[8] = 0x4D;//'M'
                        // Byte 9 is 1 for this branch, and byte 10 is zero.
                        BrightBuf[9] = 0x01;
                        BrightBuf[10] = 0x00;
                        // BriData[0] to BriData[3] are sent as two bytes each, high byte first, at
                        // bytes 11 to 18.
                        BrightBuf[11] = (byte)(para.BriData[0] >> 8);
                        BrightBuf[12] = (byte)(para.BriData[0]);
                        BrightBuf[13] = (byte)(para.BriData[1] >> 8);
                        BrightBuf[14] = (byte)(para.BriData[1]);
                        BrightBuf[15] = (byte)(para.BriData[2] >> 8);
                        BrightBuf[16] = (byte)(para.BriData[2]);
                        BrightBuf[17] = (byte)(para.BriData[3] >> 8);
                        BrightBuf[18] = (byte)(para.BriData[3]);
                        // BriData[4] to BriData[7] contribute only their low byte, at 19 to 22, so
                        // BriData needs eight entries.
                        BrightBuf[19] = (byte)(para.BriData[4]);
                        BrightBuf[20] = (byte)(para.BriData[5]);
                        BrightBuf[21] = (byte)(para.BriData[6]);
                        BrightBuf[22] = (byte)(para.BriData[7]);
                        BrightBuf[23] = 0x00;
                        BrightBuf[24] = 0x00;
                        BrightBuf[25] = 0x00;
                        BrightBuf[26] = 0x00;
                        BrightBuf[27] = 0x00;
                        BrightBuf[28] = 0x00;
                        BrightBuf[29] = 0x00;
                        BrightBuf[30] = 0x00;
                        CreateCrcTable16(0x1021);
                        // Same CRC range as the other branch: bytes 0 to 30.
                        uint BriChange = CRC_16(BrightBuf, 31);
                        BrightBuf[31] = (byte)(BriChange >> 8);//高字节///CRC校验高字节
                        BrightBuf[32] = (byte)BriChange;///CRC校验低字节


                        para.Data[0] = 0x7E;//帧起始标志

                        //对数据消息内容进行转义处理
                        int index5 = 1;
                        byte sconv = 0;
                        // Escapes the same 33 bytes as the first branch.
                        for (int i = 0; i < 33; i++)
                        {
                            sconv = BrightBuf[i];
                            if (sconv == 0x7D)
                            {
                                para.Data[index5] = 0x7D;//帧头
                                index5++;
                                para.Data[index5] = 0x00;
                                index5++;
                            }
                            else if (sconv == 0x7E)
                            {
                                para.Data[index5] = 0x7D;//帧头
                                index5++;
                                para.Data[index5] = 0x01;
                                index5++;
                            }
                            else
                            {
                                para.Data[index5] = sconv;
                                index5++;
                            }
                        }


                        para.Data[index5] = 0x7E;
                        // At most 68 bytes, as in the first branch.
                        para.ConverLen = (byte)(index5 + 1);
                    }
                    break;
                case 0x0B://浏览亮度信息
                    // Fixed body finished by FixedFrame.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x44;
                    para.Data[7] = 0x41;
                    para.Data[8] = 0x52;
                    para.Data[9] = 0x4B;//'DARK'
                    FixedFrame(para);
                    break;
                case 0x0C://读取时间参数
                    // Fixed body finished by FixedFrame.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x4C;
                    para.Data[7] = 0x49;
                    para.Data[8] = 0x47;
                    para.Data[9] = 0x48;//'LIGH'
                    FixedFrame(para);
                    break;


                case 0x0D://修改设置时钟
                    // 25 header bytes, at most 240 content bytes and 2 CRC bytes make at most 267,
                    // which fits in 300.
                    byte[] htimebuf = new byte[300];
                    //暂时只建单媒体信息--屏参设置包不考虑屏参设置（不涉及）
                    htimebuf[0] = 0x43;//'cC'
                    // The length is ContentLen + 25 because the content starts at byte 25. Worked:
                    // ContentLen 8 gives 33, sent as 0x00 0x21.
                    htimebuf[1] = (byte)(((para.ContentLen + 25) & 0xFF00) >> 8);
                    htimebuf[2] = (byte)((para.ContentLen + 25) & 0xFF);
                    htimebuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    htimebuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    htimebuf[5] = 0x53;//'S'
                    htimebuf[6] = 0x45;//'E'
                    htimebuf[7] = 0x54;//'T'
                    htimebuf[8] = 0x44;//'D'
                    // Bytes 9 to 17 are all zero.
                    htimebuf[9] = 0x00;

                    htimebuf[10] = 0x00;
                    htimebuf[11] = 0x00;
                    htimebuf[12] = 0x00;
                    htimebuf[13] = 0x00;
                    htimebuf[14] = 0x00;
                    htimebuf[15] = 0x00;
                    htimebuf[16] = 0x00;
                    htimebuf[17] = 0x00;
                    // Byte 18 is 1 only when PlayMode is exactly 1; any other value gives 0.
                    htimebuf[18] = (byte)(para.PlayMode == 1 ? 0x01 : 0x00);//播放时间为1 表示全屏显示（1.0.0.2）
                    // Only the low byte of StayValue is sent, where other commands send two bytes.
                    htimebuf[19] = (byte)para.StayValue;//停留时间 h11-12 3h  h13--
                    htimebuf[20] = para.MoveMode;//动态效果类别-左移

                    htimebuf[21] = para.MoveSpeed;//动态速度-5-5速度
                    htimebuf[22] = para.StopMode; //媒体播放等级

                    // The content length alone goes to bytes 23 and 24.
                    htimebuf[23] = (byte)((para.ContentLen & 0xFF00) >> 8);
                    htimebuf[24] = (byte)(para.ContentLen & 0xFF);

                    uint hindex = 25;
                    for (int i = 0; i < para.ContentLen; i++)
                    {
                        // pcontent must hold at least ContentLen bytes.
                        htimebuf[hindex] = para.pcontent[i];
                        hindex++;
                    }

                    CreateCrcTable16(0x1021);
                    // hindex equals the body length when the CRC is taken.
                    uint hcrc = CRC_16(htimebuf, hindex);
                    htimebuf[hindex] = (byte)(hcrc >> 8);//高字节///CRC校验高字节
                    hindex++;
                    htimebuf[hindex] = (byte)hcrc;///CRC校验低字节
                    // Here hindex is advanced past the low CRC byte, so it is a count and the loop
                    // below runs while i < hindex, unlike the text and block cases.
                    hindex++;

                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort h = 1;
                    byte htype = 0;
                    for (int i = 0; i < hindex; i++)
                    {
                        htype = htimebuf[i];
                        if (htype == 0x7D)
                        {
                            para.Data[h] = 0x7D;//帧头
                            h++;
                            para.Data[h] = 0x00;
                            h++;
                        }
                        else if (htype == 0x7E)
                        {
                            para.Data[h] = 0x7D;//帧头
                            h++;
                            para.Data[h] = 0x01;
                            h++;
                        }
                        else
                        {
                            para.Data[h] = htype;
                            h++;
                        }
                    }

                    para.Data[h] = 0x7E;
                    // The frame is h + 1 bytes, including the closing flag.
                    para.ConverLen = (ushort)(h + 1);
                    break;
                case 0x0E://防止复位命令
                    // Fixed body finished by FixedFrame. Case 0x15 writes the same bytes.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x52;
                    para.Data[7] = 0x53;
                    para.Data[8] = 0x45;
                    para.Data[9] = 0x54;//'RSET'
                    FixedFrame(para);
                    break;
                case 0x0F:
                    // The body is 8 bytes plus 2 CRC bytes.
                    byte[] WATtbuffer = new byte[20];
                    WATtbuffer[0] = 0x43;
                    WATtbuffer[1] = 0x00;
                    WATtbuffer[2] = 0x07;
                    // This body has no display id. The four command bytes follow the length
                    // directly at bytes 3 to 6.
                    WATtbuffer[3] = 0x57;
                    WATtbuffer[4] = 0x41;
                    WATtbuffer[5] = 0x49;
                    WATtbuffer[6] = 0x54;
                    // WaitTime is byte 7, the last byte before the CRC.
                    WATtbuffer[7] = para.WaitTime;

                    CreateCrcTable16(0x1021);
                    // The CRC covers bytes 0 to 7 and is stored at 8 and 9.
                    uint WATtlongcrc = CRC_16(WATtbuffer, 8);
                    WATtbuffer[8] = (byte)(WATtlongcrc >> 8);//高字节///CRC校验高字节
                    WATtbuffer[9] = (byte)WATtlongcrc;///CRC校验低字节


                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort WATtlong = 1;
                    byte WATttype = 0;
                    // 10 is the 8 body bytes plus the 2 CRC bytes.
                    for (int i = 0; i < 10; i++)
                    {
                        WATttype = WATtbuffer[i];
                        if (WATttype == 0x7D)
                        {
                            para.Data[WATtlong] = 0x7D;//帧头
                            WATtlong++;
                            para.Data[WATtlong] = 0x00;
                            WATtlong++;
                        }
                        else if (WATttype == 0x7E)
                        {
                            para.Data[WATtlong] = 0x7D;//帧头
                            WATtlong++;
                            para.Data[WATtlong] = 0x01;
                            WATtlong++;
                        }
                        else
                        {
                            para.Data[WATtlong] = WATttype;
                            WATtlong++;
                        }
                    }

                    para.Data[WATtlong] = 0x7E;
                    // At most 22 bytes, which fits the byte cast.
                    para.ConverLen = (byte)(WATtlong + 1);
                    break;


                case 0x11://请求发送状态

                    // The body is 12 bytes plus 2 CRC bytes.
                    byte[] GETSTATbuf = new byte[50];

                    GETSTATbuf[0] = 0x43;//'cC'
                    GETSTATbuf[1] = 0x00;
                    // A length of 12 covers bytes 0 to 11.
                    GETSTATbuf[2] = 0x0C;
                    GETSTATbuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    GETSTATbuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    GETSTATbuf[5] = 0x47;//'G'
                    GETSTATbuf[6] = 0x45;//'E'
                    GETSTATbuf[7] = 0x54;//'T'
                    GETSTATbuf[8] = 0x46;//'F'

                    GETSTATbuf[9] = 0x01;//0X01表示查询最后一次的发送状态
                    // MsgNo goes to bytes 10 and 11, high byte first.
                    GETSTATbuf[10] = (byte)((para.MsgNo & 0xff00) >> 8);
                    GETSTATbuf[11] = (byte)(para.MsgNo & 0xff);

                    CreateCrcTable16(0x1021);
                    // The CRC covers 12 bytes and is stored at 12 and 13.
                    uint STATcrc = CRC_16(GETSTATbuf, 12);
                    GETSTATbuf[12] = (byte)(STATcrc >> 8);//高字节///CRC校验高字节
                    GETSTATbuf[13] = (byte)STATcrc;///CRC校验低字节




                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    int index6 = 1;
                    byte STATtype = 0;
                    // 14 is the 12 body bytes plus the 2 CRC bytes.
                    for (int i = 0; i < 14; i++)
                    {
                        STATtype = GETSTATbuf[i];
                        if (STATtype == 0x7D)
                        {
                            para.Data[index6] = 0x7D;//帧头
                            index6++;
                            para.Data[index6] = 0x00;
                            index6++;
                        }
                        else if (STATtype == 0x7E)
                        {
                            para.Data[index6] = 0x7D;//帧头
                            index6++;
                            para.Data[index6] = 0x01;
                            index6++;
                        }
                        else
                        {
                            para.Data[index6] = STATtype;
                            index6++;
                        }
                    }


                    para.Data[index6] = 0x7E;
                    // At most 30 bytes, which fits the byte cast.
                    para.ConverLen = (byte)(index6 + 1);
                 
                    break;
                case 0x12://增长型分隔符
                    // Fixed body finished by FixedFrame.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x47;
                    para.Data[7] = 0x45;
                    para.Data[8] = 0x54;
                    para.Data[9] = 0x54;//'GETT'
                    FixedFrame(para);
                    break;

                case 0x13://获取版本信息
                    // Fixed body finished by FixedFrame.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x47;
                    para.Data[7] = 0x45;
                    para.Data[8] = 0x54;
                    para.Data[9] = 0x56;//'GETV'
                    FixedFrame(para);
                    break;
                case 0x14:
                    // Fixed nine-byte body with its own four command bytes at 6 to 9, finished by
                    // FixedFrame.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x51;
                    para.Data[7] = 0x4C;
                    para.Data[8] = 0x45;
                    para.Data[9] = 0x44;
                    FixedFrame(para);
                    break;
                case 0x15:
                    // Writes the same bytes as case 0x0E, so both CmdIds yield the same frame.
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x52;
                    para.Data[7] = 0x53;
                    para.Data[8] = 0x45;
                    para.Data[9] = 0x54;//'RSET'
                    FixedFrame(para);
                    break;
                case 0x16:
                    // Twelve bytes are escaped, and no check value is computed in this case.
                    byte[] ADSCbuffer = new byte[20];
                    ADSCbuffer[0] = 0x43;
                    ADSCbuffer[1] = 0x00;
                    // A length of 10 covers bytes 0 to 9.
                    ADSCbuffer[2] = 0x0A;
                    ADSCbuffer[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    ADSCbuffer[4] = (byte)(para.DisplayId & 0xff);
                    ADSCbuffer[5] = 0x41;
                    ADSCbuffer[6] = 0x44;

                    ADSCbuffer[7] = 0x53;
                    ADSCbuffer[8] = 0x43;
                    // WaitTime is byte 9.
                    ADSCbuffer[9] = para.WaitTime;

                    // Two 0xFF bytes sit where other commands put the CRC; neither
                    // CreateCrcTable16 nor CRC_16 is called. 0xFF needs no escaping.
                    ADSCbuffer[10] = 0xff;
                    ADSCbuffer[11] = 0xff;

                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    int index7 = 1;
                    byte ADSCtype = 0;
                    // 12 is the 10 body bytes plus the two 0xFF bytes.
                    for (int i = 0; i < 12; i++)
                    {
                        ADSCtype = ADSCbuffer[i];
                        if (ADSCtype == 0x7D)
                        {
                            para.Data[index7] = 0x7D;//帧头
                            index7++;
                            para.Data[index7] = 0x00;
                            index7++;
                        }
                        else if (ADSCtype == 0x7E)
                        {
                            para.Data[index7] = 0x7D;//帧头
                            index7++;
                            para.Data[index7] = 0x01;
                            index7++;
                        }
                        else
                        {
                            para.Data[index7] = ADSCtype;
                            index7++;
                        }
                    }


                    para.Data[index7] = 0x7E;
                    // At most 26 bytes, which fits the byte cast.
                    para.ConverLen = (byte)(index7 + 1);
                    break;

            }
            // Every case that runs sets ConverLen above 0. The result is then the Encry.getHexStr
            // text for ConverLen with width 4, followed by its text for the first ConverLen bytes
            // of Data.
            if (para.ConverLen > 0)
            {
                strResponse = Encry.getHexStr(para.ConverLen, 4) + Encry.getHexStr(para.Data, para.ConverLen);
            }
            // Returns an empty string only when ConverLen was 0.
            return strResponse;

        }
        /// <summary>
        /// Builds the same frames as LED1 for every CmdId except 0x02 and 0x04, whose body layouts
        /// differ. It also caps ContentLen at 240 on the caller's object, and returns the same
        /// length-and-bytes text.
        /// </summary>
        public static string LED2(Conversion para)
        {
            string strResponse = String.Empty;

            //长度不超过240字符
            if (para.ContentLen > 240) para.ContentLen = 240;

            switch (para.CmdId)
            {
                // The byte layout matches LED1's text case: length 41 + ContentLen plus 8 per
                // period, CRC after the content, and Index left on the last CRC byte.
                case 0x01://发送文本案例
                    byte[] ConBuf = new byte[800];
                    ConBuf[0] = 0x43;//'cC'
                    ConBuf[1] = (byte)(((para.ContentLen + 41) & 0xFF00) >> 8);
                    ConBuf[2] = (byte)(((uint)para.ContentLen + 41) & 0xFF);
                    ConBuf[3] = (byte)(((uint)para.DisplayId & 0xFF00)>>8);
                    ConBuf[4] = (byte)((uint)para.DisplayId & 0xFF);//两字节屏号
                    ConBuf[5] = 0x41;//'A'
                    ConBuf[6] = 0x44;//'D'
                    ConBuf[7] = 0x44;//'D'
                    ConBuf[8] = 0x4D;//'M'  
                    ConBuf[9] = 0x00;
                    ConBuf[10] = (byte)(((uint)para.MsgNo & 0xff00) >> 8);
                    ConBuf[11] = (byte)((uint)para.MsgNo & 0xff);  //两字节信息编号
                    ConBuf[12] = 0x00;
                    ConBuf[13] = 0x00;
                    ConBuf[14] = 0x00;
                    ConBuf[15] = para.LifeCycle[0];
                    ConBuf[16] = para.LifeCycle[1];
                    ConBuf[17] = para.LifeCycle[2];
                    ConBuf[18] = para.LifeCycle[3];//生存时间,定时的时间(年月日时分，如1403031406)                
                    if (para.PlayMode == 0x01)//计时播放
                    {
                        ConBuf[19] = (byte)((para.TimeOrCount & 0xFF00) >> 8);
                        ConBuf[20] = (byte)(para.TimeOrCount & 0xFF);//计时时长
                        ConBuf[21] = 0x00;

                    }
                    else if (para.PlayMode == 0x02)//计次播发
                    {
                        ConBuf[19] = 0x00; ConBuf[20] = 0x00;
                        ConBuf[21] = (byte)(para.TimeOrCount);//计次次数
                    }
                    else//重复
                    {
                        ConBuf[19] = 0x00; ConBuf[20] = 0x00;
                        ConBuf[21] = 0x00;
                    }

                    ConBuf[22] = para.TimeAmount;//时间段数量  16进制值 (最大支持6段时间)
                    //2013年10月28日增加
                    if (para.TimeAmount > 0)
                    {
                        // Adds 8 per period to the length in bytes 1 and 2. Worked: ContentLen 0
                        // with TimeAmount 6 gives 41 + 48 = 89.
                        Int64 length = ConBuf[1];
                        length = length << 8;
                        length = length | ConBuf[2];
                        length += para.TimeAmount * 8;
                        ConBuf[1] = (byte)(length >> 8);
                        ConBuf[2] = (byte)(length);
                    }
                    ConBuf[23] = 1;
                    uint Index = 24;
                    int Number = 0;

                    // Timer must hold 2 × TimeAmount entries, read as start and end pairs.
                    for (int n = 0; n < para.TimeAmount; n++)//提供24项可设置时段
                    {
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 24); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 16); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 8); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number]); Index++;

                        Number++;
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 24); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 16); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number] >> 8); Index++;
                        ConBuf[Index] = (byte)(para.Timer[Number]); Index++;
                        Number++;
                    }

                    ConBuf[Index] = 0x00; Index++;
                    ConBuf[Index] = 0x00; Index++;//表示多媒体字体属性
                    //内容参数
                    ConBuf[Index] = para.FontMode; Index++;//表示多媒体字体属性
                    ConBuf[Index] = 0x00; Index++;//文字前景颜色
                    ConBuf[Index] = 0x00; Index++;//文字背景颜色
                    ConBuf[Index] = 0x00; Index++;//模式
                    ConBuf[Index] = 0x00; Index++;//模式参数
                    ConBuf[Index] = (byte)(para.StayValue >> 8); Index++; //驻留时间
                    ConBuf[Index] = (byte)para.StayValue; Index++;
                    //ConBuf[33]~ConBuf[39]动态效果参数

                    ConBuf[Index] = para.MoveMode; Index++;//动态效果类别--移动
                    ConBuf[Index] = 0x00; Index++;//动态效果的预留参数
                    ConBuf[Index] = para.MoveSpeed; Index++;//动态速度--移动速度
                    ConBuf[Index] = 0x00; Index++;//动画类别保留字段
                    ConBuf[Index] = para.StopMode; Index++;//退出方式
                    ConBuf[Index] = 0x01; Index++;//多():媒体播放等级
                    ConBuf[Index] = (byte)((0xFF00 & para.ContentLen) >> 8); Index++;//信息内容字符串的长度高字节
                    ConBuf[Index] = (byte)(0x00FF & para.ContentLen); Index++;//信息内容字符串的长度低字节
                    //多媒体内容串(信息内容字符串部分)                    
                    for (uint n = 0; n < para.ContentLen; n++)
                    {
                        ConBuf[Index] = para.pcontent[n]; Index++;
                    }

                    CreateCrcTable16(0x1021);
                    // The CRC covers Index bytes, the whole body.
                    uint crc = CRC_16(ConBuf, (Index));
                    ConBuf[Index] = (byte)(crc >> 8); Index++;//高字节///CRC校验高字节
                    ConBuf[Index] = (byte)crc;///CRC校验低字节

                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort j = 1;
                    byte temp = 0;
                    // The loop runs to Index + 1 because Index sits on the last CRC byte.
                    for (int i = 0; i < (Index + 1); i++)
                    {
                        temp = ConBuf[i];
                        if (temp == 0x7D)
                        {
                            para.Data[j] = 0x7D;//帧头
                            j++;
                            para.Data[j] = 0x00;
                            j++;
                        }
                        else if (temp == 0x7E)
                        {
                            para.Data[j] = 0x7D;//帧头
                            j++;
                            para.Data[j] = 0x01;
                            j++;
                        }
                        else
                        {
                            para.Data[j] = temp;
                            j++;
                        }
                    }
                    para.Data[j] = 0x7E;
                    // The frame is j + 1 bytes.
                    para.ConverLen = (ushort)(j + 1);
                    break;



                // This builder's body is 13 bytes. Bytes 9 and 10 are 0x00 0x01, and MsgNo moves
                // to 11 and 12, one byte later than in LED1.
                case 0x02://PLD请求延时

                    byte[] PLDBuf = new byte[20];
                    PLDBuf[0] = 0x43;//'cC'
                    PLDBuf[1] = 0x00;
                    // A length of 13 covers bytes 0 to 12.
                    PLDBuf[2] = 0x0D;
                    PLDBuf[3] |= (byte)((para.DisplayId & 0xff00) >> 8);
                    PLDBuf[4] |= (byte)(para.DisplayId & 0xff);//两字节屏号
                    PLDBuf[5] = 0x44;//'D'
                    PLDBuf[6] = 0x45;//'E'
                    PLDBuf[7] = 0x4C;//'L'
                    PLDBuf[8] = 0x45;//'E'
                    // These two fixed bytes replace LED1's single 0x01 at byte 9.
                    PLDBuf[9] = 0x00;
                    PLDBuf[10] = 0x01;
                    // Using |= on the zeroed array is plain assignment.
                    PLDBuf[11] |= (byte)((para.MsgNo & 0xff00) >> 8);
                    PLDBuf[12] |= (byte)(para.MsgNo & 0xff);  //两字节信息编号
                    
                    CreateCrcTable16(0x1021);
                    // The CRC covers 13 bytes and is stored at 13 and 14.
                    uint crc1 = CRC_16(PLDBuf, 0x0D);
                    PLDBuf[13] = (byte)(crc1 >> 8);//高字节///CRC校验高字节
                    PLDBuf[14] = (byte)crc1;///CRC校验低字节


                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    int index1 = 1;
                    byte bType = 0;
                    // 15 is the 13 body bytes plus the 2 CRC bytes.
                    for (int i = 0; i < 15; i++)
                    {
                        bType = PLDBuf[i];
                        if (bType == 0x7D)
                        {
                            para.Data[index1] = 0x7D;//帧头
                            index1++;
                            para.Data[index1] = 0x00;
                            index1++;
                        }
                        else if (bType == 0x7E)
                        {
                            para.Data[index1] = 0x7D;//帧头
                            index1++;
                            para.Data[index1] = 0x01;
                            index1++;
                        }
                        else
                        {
                            para.Data[index1] = bType;
                            index1++;
                        }
                    }


                    para.Data[index1] = 0x7E;
                    // With no escaped bytes the frame is 17 bytes.
                    para.ConverLen = (ushort)(index1 + 1);
                    break;


                // Same fixed body as LED1's case 0x03.
                case 0x03://modbus查询

                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x46;
                    para.Data[7] = 0x4D;
                    para.Data[8] = 0x41;
                    para.Data[9] = 0x54;//'FMAT'
                    FixedFrame(para);
                    
                    break;
                // Block body as in LED1, with length ContentLen + 36 and content at 36. Here bytes
                // 18, 24 and 25 are left zero, and bytes 32 and 33 are filled.
                case 0x04://写BLOCK发送
                    byte[] blockestr = new byte[800];
                    blockestr[0] = 0x43;//'cC'
                    blockestr[1] = (byte)(((para.ContentLen + 36) & 0xFF00) >> 8);
                    blockestr[2] = (byte)((para.ContentLen + 36) & 0xFF);
                    blockestr[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    blockestr[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    blockestr[5] = 0x4D;//'M'
                    blockestr[6] = 0x45;//'E'
                    blockestr[7] = 0x53;//'S'
                    blockestr[8] = 0x53;//'S'
                    blockestr[9] = para.PlayLv;//媒体播放等级
                    // StopMode selects the lifetime bytes in the same way as in LED1.
                    blockestr[10] = para.StopMode;//留作定时开关屏用，本案例0x00
                    //本案例PlayMode== 0x00未调用该函数,不识反解析需赋值
                    if (blockestr[10] == 0x00)
                    {
                        //生存时间 'NONE' 
                        int pos = 12;
                        for (int p = 0; p < 7; p++)
                        {
                            blockestr[pos] = 0x00;
                            pos++;
                        }
                    }
                    else if (blockestr[10] == 0x01)
                    {
                        //生存时间 'Ddhhmmss'                        
                        blockestr[11] = (byte)(para.EndDate >> 24);
                        blockestr[12] = (byte)(para.EndDate >> 16);
                        blockestr[13] = (byte)(para.EndDate >> 8);
                        blockestr[14] = (byte)(para.EndDate);
                    }
                    else if (blockestr[10] == 0x02)
                    {
                        //生存计时器                        
                        blockestr[11] = 0;
                        blockestr[12] = 0;
                        blockestr[13] = 0;
                        blockestr[14] = 0;
                        blockestr[15] = (byte)(para.TimeOrCount >> 8);
                        blockestr[16] = (byte)(para.TimeOrCount & 0xff);
                    }
                    else if (blockestr[10] == 0x03)
                    {   //生存计次器                        
                        blockestr[17] = (byte)(para.TimeOrCount);
                    }

                    // StayValue goes to bytes 26 and 27. Bytes 18, 24 and 25 stay zero here unless
                    // a lifetime branch wrote them.
                    blockestr[26] = (byte)(para.StayValue>>8);
                    blockestr[27] = (byte)(para.StayValue);
                    blockestr[28] = para.MoveMode;//作者默认左移为效果
                    
                    blockestr[30] = para.MoveSpeed;//动态速度：1
                    //对内容进行赋值
                    //顺序号33
                    blockestr[32] = 0x01;
                    // A new generator is seeded from the current millisecond, 0 to 999, on every
                    // call.
                    System.Random num=new Random(DateTime.Now.Millisecond);
                    // The upper bound of Next is exclusive, so sernum is 0 to 254 and always fits
                    // in a byte.
                    int sernum = num.Next(0, 255);
                    // The body, and so its CRC and escaped frame, can differ between calls with
                    // identical input.
                    blockestr[33] = (byte)sernum;
                    
                    blockestr[34] = (byte)((0xFF00 & para.ContentLen) >> 8);
                    blockestr[35] = (byte)(0x00FF & para.ContentLen);
                    // Index is the text case's variable, reassigned here because the switch
                    // sections share one scope.
                    Index = 36;
                    for (uint n = 0; n < para.ContentLen; n++, Index++)//包括了分隔符
                    {
                        blockestr[Index] = para.pcontent[n];
                    }

                    CreateCrcTable16(0x1021);
                    // The CRC covers ContentLen + 36 bytes, including the random byte 33.
                    uint blockCrc = CRC_16(blockestr, ((uint)para.ContentLen + 36));
                    ushort clen = (ushort)((uint)para.ContentLen + 36);


                    blockestr[clen] = (byte)(blockCrc >> 8); clen++;
                    // clen stays on the low CRC byte, hence clen + 1 in the loop below.
                    blockestr[clen] = (byte)blockCrc; //CRC校验低字节



                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort k = 1;
                    byte type = 0;
                    // Escapes body and CRC exactly as LED1 does.
                    for (int i = 0; i < (clen + 1); i++)
                    {
                        type = blockestr[i];
                        if (type == 0x7D)
                        {
                            para.Data[k] = 0x7D;//帧头
                            k++;
                            para.Data[k] = 0x00;
                            k++;
                        }
                        else if (type == 0x7E)
                        {
                            para.Data[k] = 0x7D;//帧头
                            k++;
                            para.Data[k] = 0x01;
                            k++;
                        }
                        else
                        {
                            para.Data[k] = type;
                            k++;
                        }
                    }

                    para.Data[k] = 0x7E;
                    // The frame is k + 1 bytes.
                    para.ConverLen = (ushort)(k + 1);
                    break;


                // Fixed body finished by FixedFrame.
                case 0x05://结束点亮
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x45;
                    para.Data[7] = 0x4E;
                    para.Data[8] = 0x44;
                    para.Data[9] = 0x4D;//'ENDM'
                    FixedFrame(para);

                    break;


                // Same 16-byte time body as in LED1, with Time[0] to Time[6] at bytes 9 to 15.
                case 0x06://显示系统时间

                    byte[] TimeBuf = new byte[50];

                    TimeBuf[0] = 0x43;//'cC'
                    TimeBuf[1] = 0x00;
                    TimeBuf[2] = 0x10;
                    TimeBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    TimeBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    TimeBuf[5] = 0x54;//'T'
                    TimeBuf[6] = 0x49;//'I'
                    TimeBuf[7] = 0x4D;//'M'
                    TimeBuf[8] = 0x45;//'E'
                    TimeBuf[9] = para.Time[0];
                    TimeBuf[10] = para.Time[1];
                    TimeBuf[11] = para.Time[2];
                    TimeBuf[12] = para.Time[3];
                    TimeBuf[13] = para.Time[4];
                    TimeBuf[14] = para.Time[5];
                    TimeBuf[15] = para.Time[6];
                    CreateCrcTable16(0x1021);
                    // The CRC covers the 16 body bytes.
                    uint TimeConst = CRC_16(TimeBuf, 16);
                    TimeBuf[16] = (byte)(TimeConst >> 8);//高字节///CRC校验高字节
                    TimeBuf[17] = (byte)TimeConst;///CRC校验低字节





                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    int index = 1;
                    byte terc = 0;
                    for (int i = 0; i < 18; i++)
                    {
                        terc = TimeBuf[i];
                        if (terc == 0x7D)
                        {
                            para.Data[index] = 0x7D;//帧头
                            index++;
                            para.Data[index] = 0x00;
                            index++;
                        }
                        else if (terc == 0x7E)
                        {
                            para.Data[index] = 0x7D;//帧头
                            index++;
                            para.Data[index] = 0x01;
                            index++;
                        }
                        else
                        {
                            para.Data[index] = terc;
                            index++;
                        }
                    }


                    para.Data[index] = 0x7E;
                    // At most 38 bytes, which fits the byte cast.
                    para.ConverLen = (byte)(index + 1);
                    break;
                // Same 33-byte alarm body as in LED1, with text from byte 17.
                case 0x07://1、 主机报警动画

                    byte[] AlarmBuf = new byte[300];

                    AlarmBuf[0] = 0x43;//'cC'
                    AlarmBuf[1] = 0x00;
                    AlarmBuf[2] = 0x21;
                    AlarmBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    AlarmBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    AlarmBuf[5] = 0x53;//'S'
                    AlarmBuf[6] = 0x45;//'E'
                    AlarmBuf[7] = 0x54;//'T'
                    AlarmBuf[8] = 0x41;//'A'
                    AlarmBuf[9] = 0x00;
                    AlarmBuf[10] = 0x00;
                    AlarmBuf[11] = 0x00;
                    AlarmBuf[12] = 0x00;
                    AlarmBuf[13] = 0x00;
                    AlarmBuf[14] = 0x00;
                    AlarmBuf[15] = 0x00;
                    AlarmBuf[16] = 0x00;
                    var index2 = 17;         //动画为字符串为内容，多为简单应用，自适应。

                    int slen = para.AlarmText.Length;//报警字符转化为报警字符串
                    for (int i = 0; i < slen; i++)
                    {
                        // Same bound as in LED1: the loop stops after i = 16.
                        if (i > 16) { break; }
                        AlarmBuf[index2] = para.AlarmText[i];
                        index2++;
                    }


                    CreateCrcTable16(0x1021);
                    // The CRC covers bytes 0 to 32 whatever the text length.
                    uint SetAla = CRC_16(AlarmBuf, 33);
                    AlarmBuf[33] = (byte)(SetAla >> 8);//高字节///CRC校验高字节
                    AlarmBuf[34] = (byte)SetAla;///CRC校验低字节


                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort m = 1;
                    byte alr = 0;
                    for (int i = 0; i < 35; i++)
                    {
                        alr = AlarmBuf[i];
                        if (alr == 0x7D)
                        {
                            para.Data[m] = 0x7D;//帧头
                            m++;
                            para.Data[m] = 0x00;
                            m++;
                        }
                        else if (alr == 0x7E)
                        {
                            para.Data[m] = 0x7D;//帧头
                            m++;
                            para.Data[m] = 0x01;
                            m++;
                        }
                        else
                        {
                            para.Data[m] = alr;
                            m++;
                        }
                    }


                    para.Data[m] = 0x7E;
                    para.ConverLen = (ushort)(m + 1);
                    // The frame is m + 1 bytes.
                    break;

                // Same 11-byte body as in LED1, ending with StayValue.
                case 0x08:

                    byte[] ALARBuf = new byte[50];


                    ALARBuf[0] = 0x43;//'cC'
                    ALARBuf[1] = 0x00;
                    ALARBuf[2] = 0x0B;
                    ALARBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    ALARBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    ALARBuf[5] = 0x41;//'A'
                    ALARBuf[6] = 0x4C;//'L'
                    ALARBuf[7] = 0x41;//'A'
                    ALARBuf[8] = 0x52;//'R'

                    ALARBuf[9] = (byte)(para.StayValue >> 8);
                    ALARBuf[10] = (byte)para.StayValue;
                    CreateCrcTable16(0x1021);
                    // The CRC covers 11 bytes.
                    uint AlarmSet = CRC_16(ALARBuf, 11);
                    ALARBuf[11] = (byte)(AlarmSet >> 8);//高字节///CRC校验高字节
                    ALARBuf[12] = (byte)AlarmSet;///CRC校验低字节




                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    var index3 = 1;
                    byte alrc = 0;
                    for (int i = 0; i < 13; i++)
                    {
                        alrc = ALARBuf[i];
                        if (alrc == 0x7D)
                        {
                            para.Data[index3] = 0x7D;//帧头
                            index3++;
                            para.Data[index3] = 0x00;
                            index3++;
                        }
                        else if (alrc == 0x7E)
                        {
                            para.Data[index3] = 0x7D;//帧头
                            index3++;
                            para.Data[index3] = 0x01;
                            index3++;
                        }
                        else
                        {
                            para.Data[index3] = alrc;
                            index3++;
                        }
                    }


                    para.Data[index3] = 0x7E;
                    para.ConverLen = (byte)(index3 + 1);
                    // At most 28 bytes.
                    break;
                // Fixed body finished by FixedFrame.
                case 0x09://结束报警
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x45;
                    para.Data[7] = 0x4E;
                    para.Data[8] = 0x44;
                    para.Data[9] = 0x41;//'ENDA'
                    FixedFrame(para);
                    break;
                case 0x0A://系统亮度调整                

                    // Both brightness branches match LED1's byte for byte.
                    byte[] BrightBuf = new byte[300];

                    // BriMode 0 sends one level; other values send eight.
                    if (para.BriMode == 0)
                    {
                        BrightBuf[0] = 0x43;//'cC'
                        BrightBuf[1] = 0x00;
                        BrightBuf[2] = 0x1F;
                        BrightBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                        BrightBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                        BrightBuf[5] = 0x44;//'D'
                        BrightBuf[6] = 0x49;//'I'
                        BrightBuf[7] = 0x4D;//'M'
                        BrightBuf[8] = 0x4D;//'M'
                        BrightBuf[9] = 0x00;
                        BrightBuf[10] = (byte)para.BriData[0];
                        BrightBuf[11] = 0x00;
                        BrightBuf[12] = 0x00;
                        BrightBuf[13] = 0x00;
                        BrightBuf[14] = 0x00;
                        BrightBuf[15] = 0x00;
                        BrightBuf[16] = 0x00;
                        BrightBuf[17] = 0x00;
                        BrightBuf[18] = 0x00;
                        BrightBuf[19] = 0x00;
                        BrightBuf[20] = 0x00;
                        BrightBuf[21] = 0x00;
                        BrightBuf[22] = 0x00;
                        BrightBuf[23] = 0x00;
                        BrightBuf[24] = 0x00;
                        BrightBuf[25] = 0x00;
                        BrightBuf[26] = 0x00;
                        BrightBuf[27] = 0x00;
                        BrightBuf[28] = 0x00;
                        BrightBuf[29] = 0x00;
                        BrightBuf[30] = 0x00;
                        CreateCrcTable16(0x1021);
                        uint Change = CRC_16(BrightBuf, 31);
                        BrightBuf[31] = (byte)(Change >> 8);//高字节///CRC校验高字节
                        BrightBuf[32] = (byte)Change;///CRC校验低字节


                        para.Data[0] = 0x7E;//帧起始标志

                        //对数据消息内容进行转义处理
                        var index4 = 1;
                        byte scconv = 0;
                        for (int i = 0; i < 33; i++)
                        {
                            scconv = BrightBuf[i];
                            if (scconv == 0x7D)
                            {
                                para.Data[index4] = 0x7D;//帧头
                                index4++;
                                para.Data[index4] = 0x00;
                                index4++;
                            }
                            else if (scconv == 0x7E)
                            {
                                para.Data[index4] = 0x7D;//帧头
                                index4++;
                                para.Data[index4] = 0x01;
                                index4++;
                            }
                            else
                            {
                                para.Data[index4] = scconv;
                                index4++;
                            }
                        }


                        para.Data[index4] = 0x7E;
                        para.ConverLen = (byte)(index4 + 1);
                    }
                    else
                    {


                        BrightBuf[0] = 0x43;//'cC'
                        BrightBuf[1] = 0x00;
                        BrightBuf[2] = 0x1F;
                        BrightBuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                        BrightBuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                        BrightBuf[5] = 0x44;//'D'
                        BrightBuf[6] = 0x49;//'I'
                        BrightBuf[7] = 0x4D;//'M'
                        BrightBuf[8] = 0x4D;//'M'
                        // Byte 9 is 1 in the eight-value branch.
                        BrightBuf[9] = 0x01;
                        BrightBuf[10] = 0x00;
                        BrightBuf[11] = (byte)(para.BriData[0] >> 8);
                        BrightBuf[12] = (byte)(para.BriData[0]);
                        BrightBuf[13] = (byte)(para.BriData[1] >> 8);
                        BrightBuf[14] = (byte)(para.BriData[1]);
                        BrightBuf[15] = (byte)(para.BriData[2] >> 8);
                        BrightBuf[16] = (byte)(para.BriData[2]);
                        BrightBuf[17] = (byte)(para.BriData[3] >> 8);
                        BrightBuf[18] = (byte)(para.BriData[3]);
                        BrightBuf[19] = (byte)(para.BriData[4]);
                        BrightBuf[20] = (byte)(para.BriData[5]);
                        BrightBuf[21] = (byte)(para.BriData[6]);
                        BrightBuf[22] = (byte)(para.BriData[7]);
                        BrightBuf[23] = 0x00;
                        BrightBuf[24] = 0x00;
                        BrightBuf[25] = 0x00;
                        BrightBuf[26] = 0x00;
                        BrightBuf[27] = 0x00;
                        BrightBuf[28] = 0x00;
                        BrightBuf[29] = 0x00;
                        BrightBuf[30] = 0x00;
                        CreateCrcTable16(0x1021);
                        // Same 31-byte CRC range as the first branch.
                        uint BriChange = CRC_16(BrightBuf, 31);
                        BrightBuf[31] = (byte)(BriChange >> 8);//高字节///CRC校验高字节
                        BrightBuf[32] = (byte)BriChange;///CRC校验低字节


                        para.Data[0] = 0x7E;//帧起始标志

                        //对数据消息内容进行转义处理
                        int index5 = 1;
                        byte sconv = 0;
                        for (int i = 0; i < 33; i++)
                        {
                            sconv = BrightBuf[i];
                            if (sconv == 0x7D)
                            {
                                para.Data[index5] = 0x7D;//帧头
                                index5++;
                                para.Data[index5] = 0x00;
                                index5++;
                            }
                            else if (sconv == 0x7E)
                            {
                                para.Data[index5] = 0x7D;//帧头
                                index5++;
                                para.Data[index5] = 0x01;
                                index5++;
                            }
                            else
                            {
                                para.Data[index5] = sconv;
                                index5++;
                            }
                        }


                        para.Data[index5] = 0x7E;
                        // At most 68 bytes.
                        para.ConverLen = (byte)(index5 + 1);
                    }
                    break;
                // Fixed body finished by FixedFrame.
                case 0x0B://浏览亮度信息
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x44;
                    para.Data[7] = 0x41;
                    para.Data[8] = 0x52;
                    para.Data[9] = 0x4B;//'DARK'
                    FixedFrame(para);
                    break;
                // Fixed body finished by FixedFrame.
                case 0x0C://读取时间参数
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x4C;
                    para.Data[7] = 0x49;
                    para.Data[8] = 0x47;
                    para.Data[9] = 0x48;//'LIGH'
                    FixedFrame(para);
                    break;


                // Same as LED1's case 0x0D: the body is ContentLen + 25 bytes.
                case 0x0D://修改设置时钟
                    byte[] htimebuf = new byte[300];
                    //暂时只建单媒体信息--屏参设置包不考虑屏参设置（不涉及）
                    htimebuf[0] = 0x43;//'cC'
                    htimebuf[1] = (byte)(((para.ContentLen + 25) & 0xFF00) >> 8);
                    htimebuf[2] = (byte)((para.ContentLen + 25) & 0xFF);
                    htimebuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    htimebuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    htimebuf[5] = 0x53;//'S'
                    htimebuf[6] = 0x45;//'E'
                    htimebuf[7] = 0x54;//'T'
                    htimebuf[8] = 0x44;//'D'
                    htimebuf[9] = 0x00;

                    htimebuf[10] = 0x00;
                    htimebuf[11] = 0x00;
                    htimebuf[12] = 0x00;
                    htimebuf[13] = 0x00;
                    htimebuf[14] = 0x00;
                    htimebuf[15] = 0x00;
                    htimebuf[16] = 0x00;
                    htimebuf[17] = 0x00;

                    htimebuf[18] = (byte)(para.PlayMode == 1 ? 0x01 : 0x00);//播放时间为1 表示全屏显示（1.0.0.2）
                    htimebuf[19] = (byte)para.StayValue;//停留时间 h11-12 3h  h13--
                    htimebuf[20] = para.MoveMode;//动态效果类别-左移

                    htimebuf[21] = para.MoveSpeed;//动态速度-5-5速度
                    htimebuf[22] = para.StopMode; //媒体播放等级

                    htimebuf[23] = (byte)((para.ContentLen & 0xFF00) >> 8);
                    htimebuf[24] = (byte)(para.ContentLen & 0xFF);

                    uint hindex = 25;
                    for (int i = 0; i < para.ContentLen; i++)
                    {
                        htimebuf[hindex] = para.pcontent[i];
                        hindex++;
                    }

                    CreateCrcTable16(0x1021);
                    uint hcrc = CRC_16(htimebuf, hindex);
                    htimebuf[hindex] = (byte)(hcrc >> 8);//高字节///CRC校验高字节
                    hindex++;
                    htimebuf[hindex] = (byte)hcrc;///CRC校验低字节
                    // hindex is now the body-plus-CRC count, not the last index.
                    hindex++;

                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort h = 1;
                    byte htype = 0;
                    // So the loop runs while i < hindex.
                    for (int i = 0; i < hindex; i++)
                    {
                        htype = htimebuf[i];
                        if (htype == 0x7D)
                        {
                            para.Data[h] = 0x7D;//帧头
                            h++;
                            para.Data[h] = 0x00;
                            h++;
                        }
                        else if (htype == 0x7E)
                        {
                            para.Data[h] = 0x7D;//帧头
                            h++;
                            para.Data[h] = 0x01;
                            h++;
                        }
                        else
                        {
                            para.Data[h] = htype;
                            h++;
                        }
                    }

                    para.Data[h] = 0x7E;
                    para.ConverLen = (ushort)(h + 1);
                    break;
                // Fixed body finished by FixedFrame.
                case 0x0E://防止复位命令
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x52;
                    para.Data[7] = 0x53;
                    para.Data[8] = 0x45;
                    para.Data[9] = 0x54;//'RSET'
                    FixedFrame(para);
                    break;
                // Same 8-byte body without a display id as in LED1.
                case 0x0F:
                    byte[] WATtbuffer = new byte[20];
                    WATtbuffer[0] = 0x43;
                    WATtbuffer[1] = 0x00;
                    WATtbuffer[2] = 0x07;
                    WATtbuffer[3] = 0x57;
                    WATtbuffer[4] = 0x41;
                    WATtbuffer[5] = 0x49;
                    WATtbuffer[6] = 0x54;
                    WATtbuffer[7] = para.WaitTime;

                    CreateCrcTable16(0x1021);
                    // The CRC covers bytes 0 to 7.
                    uint WATtlongcrc = CRC_16(WATtbuffer, 8);
                    WATtbuffer[8] = (byte)(WATtlongcrc >> 8);//高字节///CRC校验高字节
                    WATtbuffer[9] = (byte)WATtlongcrc;///CRC校验低字节


                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    ushort WATtlong = 1;
                    byte WATttype = 0;
                    for (int i = 0; i < 10; i++)
                    {
                        WATttype = WATtbuffer[i];
                        if (WATttype == 0x7D)
                        {
                            para.Data[WATtlong] = 0x7D;//帧头
                            WATtlong++;
                            para.Data[WATtlong] = 0x00;
                            WATtlong++;
                        }
                        else if (WATttype == 0x7E)
                        {
                            para.Data[WATtlong] = 0x7D;//帧头
                            WATtlong++;
                            para.Data[WATtlong] = 0x01;
                            WATtlong++;
                        }
                        else
                        {
                            para.Data[WATtlong] = WATttype;
                            WATtlong++;
                        }
                    }

                    para.Data[WATtlong] = 0x7E;
                    // At most 22 bytes.
                    para.ConverLen = (byte)(WATtlong + 1);
                    break;

                // Same 12-byte status body as in LED1.
                case 0x11://请求发送状态

                    byte[] GETSTATbuf = new byte[50];

                    GETSTATbuf[0] = 0x43;//'cC'
                    GETSTATbuf[1] = 0x00;
                    GETSTATbuf[2] = 0x0C;
                    GETSTATbuf[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    GETSTATbuf[4] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    GETSTATbuf[5] = 0x47;//'G'
                    GETSTATbuf[6] = 0x45;//'E'
                    GETSTATbuf[7] = 0x54;//'T'
                    GETSTATbuf[8] = 0x46;//'F'

                    GETSTATbuf[9] = 0x01;//0X01表示查询最后一次的发送状态
                    GETSTATbuf[10] = (byte)((para.MsgNo & 0xff00) >> 8);
                    GETSTATbuf[11] = (byte)(para.MsgNo & 0xff);

                    CreateCrcTable16(0x1021);
                    // The CRC covers 12 bytes.
                    uint STATcrc = CRC_16(GETSTATbuf, 12);
                    GETSTATbuf[12] = (byte)(STATcrc >> 8);//高字节///CRC校验高字节
                    GETSTATbuf[13] = (byte)STATcrc;///CRC校验低字节




                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    int index6 = 1;
                    byte STATtype = 0;
                    for (int i = 0; i < 14; i++)
                    {
                        STATtype = GETSTATbuf[i];
                        if (STATtype == 0x7D)
                        {
                            para.Data[index6] = 0x7D;//帧头
                            index6++;
                            para.Data[index6] = 0x00;
                            index6++;
                        }
                        else if (STATtype == 0x7E)
                        {
                            para.Data[index6] = 0x7D;//帧头
                            index6++;
                            para.Data[index6] = 0x01;
                            index6++;
                        }
                        else
                        {
                            para.Data[index6] = STATtype;
                            index6++;
                        }
                    }


                    para.Data[index6] = 0x7E;
                    // The ushort cast gives the same value as LED1's byte cast, since the frame is
                    // at most 30 bytes.
                    para.ConverLen = (ushort)(index6 + 1);
                
                    break;
                // Fixed body finished by FixedFrame.
                case 0x12://增长型分隔符
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x47;
                    para.Data[7] = 0x45;
                    para.Data[8] = 0x54;
                    para.Data[9] = 0x54;//'GETT'
                    FixedFrame(para);
                    break;

                // Fixed body finished by FixedFrame.
                case 0x13://获取版本信息
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x47;
                    para.Data[7] = 0x45;
                    para.Data[8] = 0x54;
                    para.Data[9] = 0x56;//'GETV'
                    FixedFrame(para);
                    break;
                // Fixed body finished by FixedFrame.
                case 0x14:
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x51;
                    para.Data[7] = 0x4C;
                    para.Data[8] = 0x45;
                    para.Data[9] = 0x44;
                    FixedFrame(para);
                    break;
                // Same bytes as case 0x0E.
                case 0x15:
                    para.Data[0] = 0x7E;
                    para.Data[1] = 0x43;//'cC'
                    para.Data[2] = 0x00;
                    para.Data[3] = 0x09;
                    para.Data[4] = (byte)((para.DisplayId & 0xff00) >> 8);
                    para.Data[5] = (byte)(para.DisplayId & 0xff);//两字节屏号
                    para.Data[6] = 0x52;
                    para.Data[7] = 0x53;
                    para.Data[8] = 0x45;
                    para.Data[9] = 0x54;//'RSET'
                    FixedFrame(para);
                    break;
                // Same 12 bytes as in LED1, with no CRC computed.
                case 0x16:
                    byte[] ADSCbuffer = new byte[20];
                    ADSCbuffer[0] = 0x43;
                    ADSCbuffer[1] = 0x00;
                    ADSCbuffer[2] = 0x0A;
                    ADSCbuffer[3] = (byte)((para.DisplayId & 0xff00) >> 8);
                    ADSCbuffer[4] = (byte)(para.DisplayId & 0xff);
                    ADSCbuffer[5] = 0x41;
                    ADSCbuffer[6] = 0x44;

                    ADSCbuffer[7] = 0x53;
                    ADSCbuffer[8] = 0x43;
                    ADSCbuffer[9] = para.WaitTime;

                    // 0xFF fills the two bytes where the CRC goes elsewhere.
                    ADSCbuffer[10] = 0xff;
                    ADSCbuffer[11] = 0xff;

                    para.Data[0] = 0x7E;//帧起始标志

                    //对数据消息内容进行转义处理
                    int index7 = 1;
                    byte ADSCtype = 0;
                    for (int i = 0; i < 12; i++)
                    {
                        ADSCtype = ADSCbuffer[i];
                        if (ADSCtype == 0x7D)
                        {
                            para.Data[index7] = 0x7D;//帧头
                            index7++;
                            para.Data[index7] = 0x00;
                            index7++;
                        }
                        else if (ADSCtype == 0x7E)
                        {
                            para.Data[index7] = 0x7D;//帧头
                            index7++;
                            para.Data[index7] = 0x01;
                            index7++;
                        }
                        else
                        {
                            para.Data[index7] = ADSCtype;
                            index7++;
                        }
                    }


                    para.Data[index7] = 0x7E;
                    para.ConverLen = (byte)(index7 + 1);
                    break;
            }
            // Same return rule as LED1: an empty string only while ConverLen is 0.
            if (para.ConverLen > 0)
            {
                strResponse = Encry.getHexStr(para.ConverLen, 4) + Encry.getHexStr(para.Data, para.ConverLen);
            }
            return strResponse;
        }
        /// <summary>
        /// Third-generation builder. Frames are ASCII, wrapped as "$$", then the body, an XOR byte
        /// and '&amp;'. There is no byte escaping. Some commands join two frames with the hex of
        /// '-', "2D". ContentLen is capped at 121, which the one-byte length field can hold.
        /// </summary>
        public static string LED3(Conversion para)
        {
            // Stays empty for case 0x07 and for unmatched CmdId values. Only cases 0x20 and 0x21
            // write para.Data and ConverLen; the others build local arrays.
            string strResponse = "";

            //长度字段只有一个字节：内容不超过121字节
            if (para.ContentLen > 121) para.ContentLen = 121;

            // Every case returns text it builds itself and ignores ConverLen from before the call.
            switch (para.CmdId)
            {
                // Sends two frames: an 'S' frame carrying the content and a 'P' frame carrying
                // display parameters and time periods.
                case 0x01://三代指令的发送文本           
                    // Unescaped 'S' body, before "$$" and the check byte are added around it.
                    byte[] bufStr = new byte[800];
                    bufStr[0] = (byte)'S';
                    // 'S', then a zero byte, then the one-byte length at byte 2.
                    bufStr[1] = 0;

                    //发送的内容大小为2倍                     
                    int nContentLen = para.ContentLen * 2;
                    // A single length byte of content plus 13. For example, ContentLen 10 gives
                    // 33, and the cap of 121 gives 255.
                    bufStr[2] = (byte)(nContentLen + 13);
                    //卡号
                    byte[] bufCard = Encoding.Default.GetBytes(Encry.getHexStr(para.MsgNo, 4));
                    // Bytes 3 to 6 are the first four bytes of the text Encry.getHexStr gives for
                    // MsgNo, encoded with Encoding.Default, so that text must be at least four
                    // bytes long.
                    bufStr[3] = bufCard[0];
                    bufStr[4] = bufCard[1];
                    bufStr[5] = bufCard[2];
                    bufStr[6] = bufCard[3];
                    //文件类型
                    bufStr[7] = (byte)'2';

                    //插入内容                    
                    byte[] bufContent = Encoding.Default.GetBytes((Encry.getHexStr(para.pcontent, para.ContentLen)));
                    // Copies 2 × ContentLen bytes of the content's text form into bytes 8 onward,
                    // so that text must supply at least that many bytes.
                    for (int n = 0; n < nContentLen; n++)
                    {
                        bufStr[n + 8] = bufContent[n];
                    }
                    //校验 8 + 内容+呼号 正确

                    bufStr[nContentLen + 8] = 0;
                    // k indexes the output frame and is reused for the second frame.
                    int k = 0;
                    byte[] sendBuff1 = new byte[800];

                    //帧头
                    sendBuff1[0] = (byte)'$';
                    sendBuff1[1] = (byte)'$';

                    // The loop copies bufStr[0..nContentLen+8], the body and its trailing 0, to
                    // positions 2 onward. XOR is then given nContentLen + 11 bytes, but the two
                    // extra bytes are still zero, so the check byte equals the XOR of the copied
                    // body.
                    int nLen2 = nContentLen + 9 + 2;
                    for (k = 2; k < nLen2; k++)
                    {
                        sendBuff1[k] = bufStr[k - 2];
                    }
                    //校验和
                    sendBuff1[k++] = XOR(bufStr, nLen2);
                    //帧尾
                    sendBuff1[k++] = (byte)'&';
                    // k is now nContentLen + 13, the whole frame from "$$" to '&', which is the
                    // value written into the length byte.
                    string str1 = string.Format("{0}{1}", Encry.getHexStr(k, 4), Encry.getHexStr(sendBuff1, k));

                    //信息附加信息帧
                    bufStr = new byte[800];
                    // Parameter frame: "P ", the same four MsgNo bytes, a space and type '5', then
                    // ';'-separated fields, each a letter, a comma and a value.
                    bufStr[0] = (byte)'P';
                    bufStr[1] = (byte)' ';
                    bufCard = Encoding.Default.GetBytes(Encry.getHexStr(para.MsgNo, 4));
                    bufStr[2] = bufCard[0];
                    bufStr[3] = bufCard[1];
                    bufStr[4] = bufCard[2];
                    bufStr[5] = bufCard[3];
                    bufStr[6] = (byte)' ';
                    //  Type  
                    bufStr[7] = (byte)'5';
                    //SN
                    bufStr[8] = (byte)';';
                    //Add
                    bufStr[9] = (byte)'A';
                    //Para
                    bufStr[10] = (byte)',';
                    //H
                    bufStr[11] = (byte)'2';
                    // Field A always carries "20".
                    bufStr[12] = (byte)'0';
                    //分割符
                    bufStr[13] = (byte)';';
                    //C
                    bufStr[14] = (byte)'C';
                    //Para
                    bufStr[15] = (byte)',';
                    // Speed is sent inverted as one digit: MoveSpeed 0 gives '5', 2 gives '3' and
                    // 5 gives '0'.
                    bufStr[16] = Encoding.Default.GetBytes((5 - para.MoveSpeed).ToString())[0];
                    //分割符
                    bufStr[17] = (byte)';';
                    //E
                    bufStr[18] = (byte)'E';
                    //Para
                    bufStr[19] = (byte)',';
                    // Takes the first character of TimeOrCount in lowercase hex. Values 0 to 15
                    // give a single digit 0 to f; 10 gives 'a'.
                    bufStr[20] = Encoding.Default.GetBytes(string.Format("{0:x}", (para.TimeOrCount)))[0];
                    //分割符
                    bufStr[21] = (byte)';';
                    //F
                    bufStr[22] = (byte)'F';
                    //Para
                    bufStr[23] = (byte)',';
                    // StayValue is sent in the same single-character hex form.
                    bufStr[24] = Encoding.Default.GetBytes(string.Format("{0:x}", (para.StayValue)))[0];
                    //分割符
                    bufStr[25] = (byte)';';
                    //I
                    bufStr[26] = (byte)'I';
                    //Para
                    bufStr[27] = (byte)',';
                    // Six characters: "00" followed by LifeCycle[0] and LifeCycle[1] as two
                    // decimal digits each. Worked: 3 and 14 give "000314".
                    string start8 = "00" + string.Format("{0:d2}{1:d2}", (int)para.LifeCycle[0], (int)para.LifeCycle[1]);
                    // "99" followed by LifeCycle[2] and LifeCycle[3]. Worked: 12 and 31 give
                    // "991231".
                    string end8 = "99" + string.Format("{0:d2}{1:d2}", (int)para.LifeCycle[2], (int)para.LifeCycle[3]);

                    // Collects one 27-character entry per period: start8, the start time, end8,
                    // the end time, "00" and '!'.
                    string timeStr = "";
                    for (int n = 0; n < (para.TimeAmount); n++)
                    {
                        // Each period takes a start and an end from consecutive Timer entries,
                        // read as seconds, so Timer needs 2 × TimeAmount entries.
                        uint time1 = para.Timer[2 * n];
                        uint time2 = para.Timer[2 * n + 1];
                       
                        // Splits seconds into hours, minutes and seconds. Worked: 30600 gives 8,
                        // 30 and 0, printed as "083000".
                        uint hour = time1 / 3600;
                        uint min = time1 % 3600 / 60;
                        uint sec = time1 % 3600 % 60;
                        string time = string.Format("{0}{1}{2}", hour.ToString("d2"), min.ToString("d2"), sec.ToString("d2"));
                       
                        hour = time2 / 3600;
                        min = time2 % 3600 / 60;
                        sec = time2 % 3600 % 60;
                        
                        string time3 = string.Format("{0}{1}{2}", hour.ToString("d2"), min.ToString("d2"), sec.ToString("d2"));
                        // Appends one period in the fixed order, ending with '!'.
                        timeStr = timeStr + string.Format("{0}{1}{2}{3}00{4}", start8, time, end8, time3, "!");
                    }

                    // The period text starts at byte 28, right after "I,". With TimeAmount 0
                    // nothing follows.
                    byte[] timeBuf = Encoding.Default.GetBytes(timeStr);
                    int pos = 28;
                    int sumTime = timeBuf.Length;
                    for (int n = 0; n < sumTime; n++)
                    {
                        bufStr[pos++] = timeBuf[n];
                    }

                    // This zero at pos is counted in the XOR below, which spans pos + 1 bytes, and
                    // matches the frame slot that k++ leaves zero.
                    bufStr[pos] = 0;//xor                    

                    byte[] sendBuff2 = new byte[800];

                    //帧头
                    sendBuff2[0] = (byte)'$';
                    sendBuff2[1] = (byte)'$';

                    // Copies bufStr[0..pos-1] into positions 2 to pos + 1.
                    nLen2 = pos + 2;
                    for (k = 2; k < nLen2; k++)
                    {
                        sendBuff2[k] = bufStr[k - 2];
                    }
                    // Skips one slot, which stays zero from the new array, so the frame carries
                    // that zero before the check byte. The frame ends up pos + 5 bytes; with no
                    // periods, pos is 28 and the frame is 33 bytes.
                    k++;
                    //校验和
                    sendBuff2[k++] = XOR(bufStr, pos + 1);
                    //帧尾
                    sendBuff2[k++] = (byte)'&';
                    // Length text and frame text of the parameter frame, built the same way as
                    // str1.
                    string str2 = string.Format("{0}{1}", Encry.getHexStr(k, 4), Encry.getHexStr(sendBuff2, k));

                    // The content frame comes first, then the parameter frame.
                    strResponse = string.Format("{0}2D{1}", str1, str2);
                    break;
                case 0x02://三代协议删除消息包

                    // Delete frame built directly with "$$" in front, 14 bytes in all.
                    byte[] delBuff1 = new byte[20];
                    delBuff1[0] = (byte)'$';
                    delBuff1[1] = (byte)'$';
                    delBuff1[2] = (byte)'D';
                    // The length byte 14 counts the whole frame, including "$$", the check byte
                    // and '&'.
                    delBuff1[3] = 14;
                    //卡号
                    byte[] cardBuff = Encoding.Default.GetBytes(Encry.getHexStr(para.MsgNo, 4));
                    // The MsgNo text fills bytes 4 to 7 and again bytes 8 to 11.
                    delBuff1[4] = cardBuff[0];
                    delBuff1[5] = cardBuff[1];
                    delBuff1[6] = cardBuff[2];
                    delBuff1[7] = cardBuff[3];

                    // Second copy of the same four bytes.
                    delBuff1[8] = cardBuff[0];
                    delBuff1[9] = cardBuff[1];
                    delBuff1[10] = cardBuff[2];
                    delBuff1[11] = cardBuff[3];

                    // The XOR starts at "$$", which cancel out (0x24 ^ 0x24 = 0), so the check
                    // byte equals the XOR from 'D' through byte 11. This is the same rule as
                    // frames whose XOR skips "$$".
                    delBuff1[12] = XOR(delBuff1, 12);
                    delBuff1[13] = (byte)'&';
                    // Always a 14-byte frame.
                    strResponse = Encry.getHexStr(14, 4) + Encry.getHexStr(delBuff1, 14);
                    break;
                case 0x03://三代协议删除所有消息
                    // Same 14-byte layout as the single delete, with fixed values.
                    byte[] delBuff2 = new byte[20];
                    delBuff2[0] = (byte)'$';
                    delBuff2[1] = (byte)'$';
                    delBuff2[2] = (byte)'D';
                    delBuff2[3] = 14;
                    // "0000" fills the first four-byte slot.
                    delBuff2[4] = (byte)'0';
                    delBuff2[5] = (byte)'0';
                    delBuff2[6] = (byte)'0';
                    delBuff2[7] = (byte)'0';

                    // "FFFF" fills the second four-byte slot.
                    delBuff2[8] = (byte)'F';
                    delBuff2[9] = (byte)'F';
                    delBuff2[10] = (byte)'F';
                    delBuff2[11] = (byte)'F';

                    // 'J' is the XOR worked out in advance. "$$" cancel, each group of four equal
                    // bytes cancels, and 'D' ^ 14 = 0x44 ^ 0x0E = 0x4A, which is 'J'.
                    delBuff2[12] = (byte)'J';
                    delBuff2[13] = (byte)'&';

                    // Always a 14-byte frame.
                    strResponse = Encry.getHexStr(14, 4) + Encry.getHexStr(delBuff2, 14);

                    break;
                case 0x04://三代协议写块数据

                    // Two frames as in the text command, but with the fixed value 10 in place of
                    // MsgNo, file type '1', parameter type '4' and no time periods.
                    byte[] blockBuf = new byte[800];
                    blockBuf[0] = (byte)'S';
                    blockBuf[1] = 0;
                    int BlockContentLen = para.ContentLen * 2;
                    // Same length rule as the text command: 2 × ContentLen + 13 counts the whole
                    // 'S' frame.
                    blockBuf[2] = (byte)(BlockContentLen + 13);
                    //卡号 110
                    byte[] blockCard = Encoding.Default.GetBytes(Encry.getHexStr(10, 4));
                    // Bytes 3 to 6 come from Encry.getHexStr(10, 4) whatever MsgNo holds.
                    blockBuf[3] = blockCard[0];
                    blockBuf[4] = blockCard[1];
                    blockBuf[5] = blockCard[2];
                    blockBuf[6] = blockCard[3];
                    //文件类型
                    blockBuf[7] = (byte)'1';
                    //插入内容

                    byte[] blockContent = Encoding.Default.GetBytes((Encry.getHexStr(para.pcontent, para.ContentLen)));
                    // Copies 2 × ContentLen bytes of the content's text form.
                    for (int n = 0; n < BlockContentLen; n++)
                    {
                        blockBuf[n + 8] = blockContent[n];
                    }
                    //校验 8 + 内容+呼号 正确

                    blockBuf[BlockContentLen + 8] = 0;
                    int i1 = 0;
                    byte[] blockSend1 = new byte[800];
                    //帧头
                    blockSend1[0] = (byte)'$';
                    blockSend1[1] = (byte)'$';

                    // As in the text command, XOR gets two extra bytes of bufStr that are still
                    // zero and leave the result unchanged.
                    int nLen21 = BlockContentLen + 9 + 2;
                    for (i1 = 2; i1 < nLen21; i1++)
                    {
                        blockSend1[i1] = blockBuf[i1 - 2];
                    }
                    //校验和
                    blockSend1[i1++] = XOR(blockBuf, nLen21);
                    //帧尾
                    blockSend1[i1++] = (byte)'&';
                    // i1 is now BlockContentLen + 13, the whole frame size.
                    string blockStr1 = string.Format("{0}{1}", Encry.getHexStr(i1, 4), Encry.getHexStr(blockSend1, i1));


                    //信息附加信息帧
                    blockBuf = new byte[800];
                    // Parameter frame shaped like the text command's, but with type '4' and ending
                    // after field F.
                    blockBuf[0] = (byte)'P';
                    blockBuf[1] = (byte)' ';
                    blockCard = Encoding.Default.GetBytes(Encry.getHexStr(10, 4));
                    blockBuf[2] = blockCard[0];
                    blockBuf[3] = blockCard[1];
                    blockBuf[4] = blockCard[2];
                    blockBuf[5] = blockCard[3];
                    blockBuf[6] = (byte)' ';
                    //  Type  
                    blockBuf[7] = (byte)'4';
                    //SN
                    blockBuf[8] = (byte)';';
                    //Add
                    blockBuf[9] = (byte)'A';
                    //Para
                    blockBuf[10] = (byte)',';
                    //H
                    blockBuf[11] = (byte)'2';
                    blockBuf[12] = (byte)'0';
                    //分割符
                    blockBuf[13] = (byte)';';
                    //C
                    blockBuf[14] = (byte)'C';
                    //Para
                    blockBuf[15] = (byte)',';
                    // The speed value is 4 − MoveSpeed as lowercase hex, first character only.
                    // MoveSpeed 1 gives '3'.
                    blockBuf[16] = Encoding.Default.GetBytes(string.Format("{0:x}", (4 - para.MoveSpeed)))[0];

                    //分割符
                    blockBuf[17] = (byte)';';
                    //E
                    blockBuf[18] = (byte)'E';
                    //Para
                    blockBuf[19] = (byte)',';
                    // A TimeOrCount of 0 is replaced by 300, whose hex text "12c" contributes only
                    // '1'. Other values contribute their first hex character.
                    blockBuf[20] = Encoding.Default.GetBytes(string.Format("{0:x}", (para.TimeOrCount == 0 ? 300 : para.TimeOrCount)))[0];
                    //分割符
                    blockBuf[21] = (byte)';';
                    //F
                    blockBuf[22] = (byte)'F';
                    //Para
                    blockBuf[23] = (byte)',';
                    // StayValue is sent as the first character of its lowercase hex text.
                    blockBuf[24] = Encoding.Default.GetBytes(string.Format("{0:x}", (para.StayValue)))[0];

                    // Zeros at 25 and 26 are counted in the XOR below but are not copied into the
                    // frame.
                    blockBuf[25] = 0;
                    blockBuf[26] = 0;
                    byte[] blockSend2 = new byte[800];
                    //帧头
                    blockSend2[0] = (byte)'$';
                    blockSend2[1] = (byte)'$';

                    // Copies blockBuf[0..24] into positions 2 to 26.
                    nLen21 = 27;
                    for (i1 = 2; i1 < nLen21; i1++)
                    {
                        blockSend2[i1] = blockBuf[i1 - 2];
                    }
                    // Skips slot 27, which stays zero. The check byte is the XOR of
                    // blockBuf[0..27], whose last three bytes are zero, and '&' follows at 29,
                    // making a 30-byte frame.
                    i1++;
                    //校验和
                    blockSend2[i1++] = XOR(blockBuf, 28);
                    //帧尾
                    blockSend2[i1++] = (byte)'&';
                    string blockStr2 = string.Format("{0}{1}", Encry.getHexStr(i1, 4), Encry.getHexStr(blockSend2, i1));

                    // The content frame comes first, then the parameter frame.
                    strResponse = string.Format("{0}2D{1}", blockStr1, blockStr2);
                    break;
                case 0x05:
                    // A single 'P' frame with type '2' and field E set to 1, with no 'S' frame
                    // before it.
                    byte[] blockBuf2 = new byte[800];
                    blockBuf2[0] = (byte)'P';
                    blockBuf2[1] = (byte)' ';
                    // The card slot comes from Encry.getHexStr(10, 4), as in case 0x04.
                    byte[] end4card = Encoding.Default.GetBytes(Encry.getHexStr(10, 4));
                    blockBuf2[2] = end4card[0];
                    blockBuf2[3] = end4card[1];
                    blockBuf2[4] = end4card[2];
                    blockBuf2[5] = end4card[3];
                    blockBuf2[6] = (byte)' ';
                    //  Type  
                    blockBuf2[7] = (byte)'2';
                    //SN
                    blockBuf2[8] = (byte)';';
                    //Add
                    blockBuf2[9] = (byte)'A';
                    //Para
                    blockBuf2[10] = (byte)',';
                    //H
                    blockBuf2[11] = (byte)'2';
                    blockBuf2[12] = (byte)'0';
                    //分割符
                    blockBuf2[13] = (byte)';';
                    //E
                    blockBuf2[14] = (byte)'E';
                    //Para
                    blockBuf2[15] = (byte)',';
                    // The literal 1 formatted as hex is "1".
                    blockBuf2[16] = Encoding.Default.GetBytes(string.Format("{0:x}", (1)))[0];

                    // A zero at byte 17 ends the body and is counted in the XOR.
                    blockBuf2[17] = 0;
                    byte[] endSend2 = new byte[800];

                    //帧头
                    endSend2[0] = (byte)'$';
                    endSend2[1] = (byte)'$';

                    // Copies blockBuf2[0..16] into positions 2 to 18.
                    int nLen212 = 19;
                    for (int i = 2; i < nLen212; i++)
                    {
                        endSend2[i] = blockBuf2[i - 2];
                    }
                    // Slot 19 stays zero. The check byte, the XOR of blockBuf2[0..17], goes at 20
                    // and '&' at 21, so i1 ends at 22, the frame size. i1 is case 0x04's variable,
                    // reassigned here.
                    i1 = 20;
                    //校验和
                    endSend2[i1++] = XOR(blockBuf2, 18);
                   
                    //帧尾
                    endSend2[i1++] = (byte)'&';

                    // Length text and frame text of the single 22-byte frame.
                    strResponse = string.Format("{0}{1}", Encry.getHexStr(i1, 4), Encry.getHexStr(endSend2, i1));
                    break;
                case 0x06://三代协议开启屏体显示时间

                    // 19-byte frame built directly: "$$", 'T', the length 19, twelve digits, one
                    // more digit, the check byte and the closing byte.
                    byte[] timeBuf1 = new byte[50];
                    timeBuf1[0] = (byte)'$';
                    timeBuf1[1] = (byte)'$';
                    timeBuf1[2] = (byte)'T';
                    // The length byte 19 counts the whole frame.
                    timeBuf1[3] = 19;
                    // Time[0], Time[1] and Time[2] go to bytes 4 to 9 as two decimal digits each.
                    // Worked: 14, 3 and 5 give "140305".
                    byte[] temp = Encoding.Default.GetBytes(((int)para.Time[0]).ToString("d2"));
                    timeBuf1[4] = temp[0];
                    timeBuf1[5] = temp[1];
                    temp = Encoding.Default.GetBytes(((int)para.Time[1]).ToString("d2"));
                    timeBuf1[6] = temp[0];
                    timeBuf1[7] = temp[1];
                    temp = Encoding.Default.GetBytes(((int)para.Time[2]).ToString("d2"));
                    timeBuf1[8] = temp[0];
                    timeBuf1[9] = temp[1];
                   

                    // Time[4], Time[5] and Time[6] follow at bytes 10 to 15; Time[3] is taken out
                    // of order below.
                    temp = Encoding.Default.GetBytes(((int)para.Time[4]).ToString("d2"));
                    timeBuf1[10] = temp[0];
                    timeBuf1[11] = temp[1];
                    temp = Encoding.Default.GetBytes(((int)para.Time[5]).ToString("d2"));
                    timeBuf1[12] = temp[0];
                    timeBuf1[13] = temp[1];
                    temp = Encoding.Default.GetBytes(((int)para.Time[6]).ToString("d2"));
                    timeBuf1[14] = temp[0];
                    timeBuf1[15] = temp[1];

                    // Time[3] in decimal, of which only the first character is kept, at byte 16.
                    temp = Encoding.Default.GetBytes(((int)para.Time[3]).ToString());
                    timeBuf1[16] = temp[0];
                    
                    // XOR of bytes 0 to 16. "$$" cancel, so the result equals the XOR from 'T'
                    // onward.
                    timeBuf1[17] = XOR(timeBuf1, 17);
                    // 38 is the byte value of '&', the closing byte that other frames write as
                    // (byte)'&'.
                    timeBuf1[18] = 38;
                    // Always a 19-byte frame.
                    strResponse = Encry.getHexStr(19, 4) + Encry.getHexStr(timeBuf1, 19);
                    break;
                case 0x08://三代协议报警动画
                    // Alarm frames: an 'S' frame carrying the text, then a three-byte "A71" frame.
                    byte[] alarmBuf = new byte[800];
                    alarmBuf[0] = (byte)'S';
                    alarmBuf[1] = 0;
                    // The 121 cap applies to ContentLen only, not to AlarmText. The length byte is
                    // 2 × AlarmText.Length + 13.
                    int alarmContentLen = para.AlarmText.Length * 2;
                    alarmBuf[2] = (byte)(alarmContentLen + 13);
                    // "0000" fills the card slot, followed by file type '5'.
                    alarmBuf[3] = (byte)'0';
                    alarmBuf[4] = (byte)'0';
                    alarmBuf[5] = (byte)'0';
                    alarmBuf[6] = (byte)'0';
                    alarmBuf[7] = (byte)'5';
                    //插入内容
                    byte[] alarmContent = Encoding.Default.GetBytes((Encry.getHexStr(para.AlarmText, para.AlarmText.Length)));
                    // Copies 2 × AlarmText.Length bytes of the text form of AlarmText.
                    for (int n = 0; n < alarmContentLen; n++)
                    {
                        alarmBuf[n + 8] = alarmContent[n];
                    }
                    //校验 8 + 内容+呼号 正确

                    alarmBuf[alarmContentLen + 8] = 0;
                    int i2 = 0;
                    byte[] alarmSend1 = new byte[800];
                    //帧头
                    alarmSend1[0] = (byte)'$';
                    alarmSend1[1] = (byte)'$';
                    // Here XOR is given exactly alarmContentLen + 9, the number of body bytes
                    // copied.
                    int nLen22 = alarmContentLen + 9 + 2;
                    for (i2 = 2; i2 < nLen22; i2++)
                    {
                        alarmSend1[i2] = alarmBuf[i2 - 2];
                    }
                    //校验和
                    alarmSend1[i2++] = XOR(alarmBuf, alarmContentLen + 9);
                    //帧尾
                    alarmSend1[i2++] = (byte)'&';
                    // i2 is now alarmContentLen + 13, the frame size.
                    string alarmStr1 = string.Format("{0}{1}", Encry.getHexStr(i2, 4), Encry.getHexStr(alarmSend1, i2));

                    //信息附加信息帧
                    alarmBuf = new byte[10];
                    // Second body "A71", three bytes long.
                    alarmBuf[0] = (byte)'A';
                    alarmBuf[1] = (byte)'7';
                    alarmBuf[2] = (byte)'1';

                    byte[] alarmSend2 = new byte[800];
                    //帧头
                    alarmSend2[0] = (byte)'$';
                    alarmSend2[1] = (byte)'$';

                    // Copies the three bytes into positions 2 to 4. The check byte goes at 5 and
                    // '&' at 6, making a 7-byte frame.
                    nLen22 = 5;
                    for (i2 = 2; i2 < nLen22; i2++)
                    {
                        alarmSend2[i2] = alarmBuf[i2 - 2];
                    }
                    //校验和
                    alarmSend2[i2++] = XOR(alarmBuf, 3);
                    //帧尾
                    alarmSend2[i2++] = (byte)'&';
                    // Length text and frame text of the 7-byte frame.
                    string alarmStr2 = string.Format("{0}{1}", Encry.getHexStr(i2, 4), Encry.getHexStr(alarmSend2, i2));

                    // The text frame comes first, then the "A71" frame.
                    strResponse = string.Format("{0}2D{1}", alarmStr1, alarmStr2);

                    break;
                // Builds nothing, so LED3 returns an empty string for this CmdId.
                case 0x07:
                    break;
                case 0x09://三代协议关闭报警
                    // Counterpart of the "A71" frame, using "A70" and sent alone.
                    byte[] endBuf = new byte[10];
                    endBuf[0] = (byte)'A';
                    endBuf[1] = (byte)'7';
                    endBuf[2] = (byte)'0';
                    byte[] endSend1 = new byte[800];
                    endSend1[0] = (byte)'$';
                    endSend1[1] = (byte)'$';
                    // nLen21 and i1 are case 0x04's variables, reassigned here because the switch
                    // sections share one scope.
                    nLen21 = 5;
                    for (int i = 2; i < nLen21; i++)
                    {
                        endSend1[i] = endBuf[i - 2];
                    }
                    // The check byte goes at 5 and '&' at 6, so i1 ends at 7, the frame size.
                    i1 = 5;
                    //校验和
                    endSend1[i1++] = XOR(endBuf, 3);
                    //帧尾
                    endSend1[i1++] = (byte)'&';
                    // Length text and frame text of the 7-byte frame.
                    strResponse = String.Format("{0}{1}", Encry.getHexStr(i1, 4), Encry.getHexStr(endSend1, i1));

                    break;

                case 0x20://AT保存参数
                    // Writes a fixed 7-byte frame into para.Data itself and sets ConverLen, unlike
                    // the other LED3 cases. 0x24 is the same byte as '$'.
                    para.Data[0] = 0x24;
                    para.Data[1] = (byte)'$';
                    para.Data[2] = (byte)'R';
                    para.Data[3] = 0x7;
                    para.Data[4] = (byte)'0';
                    // 101 = 0x65 = 0x52 ^ 0x07 ^ 0x30, the XOR of 'R', 7 and '0', with "$$"
                    // cancelling, so it follows the same check rule as the other frames.
                    para.Data[5] = 101;
                    para.Data[6] = 0x26;
                    // ConverLen 7 equals the length byte at Data[3].
                    para.ConverLen = 0x7;
                    strResponse = Encry.getHexStr(para.ConverLen, 4) + Encry.getHexStr(para.Data, para.ConverLen);

                    break;
                case 0x21:
                    // Same frame shape as 0x20, written in decimal: 36 is 0x24, 82 is 'R' and 49
                    // is '1'.
                    para.Data[0] = 36;
                    para.Data[1] = (byte)'$';
                    para.Data[2] = 82;
                    para.Data[3] = 7;
                    para.Data[4] = 49;
                    // 100 = 0x64 = 0x52 ^ 0x07 ^ 0x31. The only difference from 0x20 is '1' in
                    // place of '0', which changes the check byte from 101 to 100.
                    para.Data[5] = 100;
                    para.Data[6] = 0x26;
                    para.ConverLen = 0x7;
                    strResponse = Encry.getHexStr(para.ConverLen, 4) + Encry.getHexStr(para.Data, para.ConverLen);

                    break;

            }
            // Empty for CmdId values with no case and for 0x07.
            return strResponse;
        }

        /// <summary>
        /// Returns LED1's and LED2's frames for the same parameters, each wrapped in a fixed prefix
        /// and fixed text and joined by ';'. LED1 writes into whatever array para.Data already
        /// holds, so the caller must supply one large enough.
        /// </summary>
        public static String GetLEDCmd(Conversion para)
        {

            // Fixed prefix placed at the start of both parts.
            String strRequest = "*HQ2011GY";

            // The prefix's bytes under Encoding.Default, turned into text by Encry.getHexStr.
            String str1 = Encry.getHexStr(Encoding.Default.GetBytes(strRequest), Encoding.Default.GetByteCount(strRequest));
            String str2 = "";

            // LED1 fills para.Data and ConverLen and caps ContentLen, and LED2 sees that capped
            // value.
            str2 = LED.LED1(para);            
            // "4000" and "23" are fixed text placed around the builder's output.
            String str = String.Format("{0}4000{1}23", str1, str2);
            // A fresh zeroed array and ConverLen 0 before LED2 mean that a CmdId neither builder
            // handles gives LED2 an empty result, not LED1's frame again. LED1's frame bytes are
            // no longer held in para after this.
            para.Data = new byte[1000];
            para.ConverLen = 0;

            // LED2 builds its frame into the new array.
            str2 = LED.LED2(para);           
            String str3 = String.Format("{0}4000{1}23", str1, str2);
            // The result is the LED1 part, ';', then the LED2 part. A part with no frame still
            // carries the prefix, "4000" and "23".
            String strRet = String.Format("{0};{1}", str, str3);

            return strRet;
        }

    }
}
