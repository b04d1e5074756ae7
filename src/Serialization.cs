/*
 * Converts objects and DataSets to byte arrays and back. The generic pair runs BinaryFormatter
 * over a MemoryStream and rethrows any failure as a plain Exception that carries only the original
 * message. The DataSet pair writes XML with an inline schema, Deflate-compresses it and later
 * reverses those steps, returning null instead of throwing. Each pair reads only its own output,
 * since the two formats differ.
 */
using System;
using System.IO;
using System.Data;
using System.Web.Caching;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;

namespace Tool
{
    /// <summary>
    /// 系列化操作
    /// </summary>
    public class Serialization
    {
        #region 结构体

        /// <summary> 
        /// 将一个结构体序列化为byte数组。 
        /// </summary> 
        public static byte[] StructToBytes<T>(T obj)
        {
            // T's runtime type must be marked serializable, or Serialize throws; that error
            // arrives here only as a new Exception with the original message, without its type or
            // stack.
            try
            {
                //创建二进制序列化器 
                IFormatter writer = new BinaryFormatter();

                //创建内存流对象 
                MemoryStream ms = new MemoryStream();

                //序列化对象并写入内存流 
                writer.Serialize(ms, obj);

                //设置内存流的起始位置 
                ms.Position = 0;

                // 获取内存流对象中的信息，当成二进制数据。 
                byte[] buffer = new byte[ms.Length];

                //将刚才写入内存流中的数据读到缓冲区中 
                ms.Read(buffer, 0, buffer.Length);

                //清空，准备删除 
                ms.Flush();

                //关闭内存流 
                ms.Close();

                //返回计算而获得的缓冲区数据 
                return buffer;
            }
            catch (Exception ex)
            {
                throw new Exception("序列化失败,原因:" + ex.Message);
            }
        }

        /// <summary> 
        /// 将一个byte数组反序列化成指定的结构体。 
        /// </summary> 
        /// <param name="obj">要到序列化结构体的参数</param> 
        /// <param name="buffer">反序列化数据</param> 
        /// <returns>返回反序列化的的结构体</returns> 
        public static T BytesToStruct<T>(T obj, byte[] buffer)
        {
            // The obj argument only fixes T; its value is replaced by the deserialized object, and
            // a payload of another type fails at the cast and is rethrown here.
            try
            {
                //创建二进制序列化器 
                IFormatter writer = new BinaryFormatter();

                //创建一个内存流对象 
                MemoryStream ms = new MemoryStream(buffer);

                //反序列化流中的数据，得到对象的原始类型 
                obj = (T)writer.Deserialize(ms);

                //清除内存流 
                ms.Flush();

                //关闭内存流 ，释放资源 
                ms.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("反序列化失败,原因:" + ex.Message);
            }
            return obj;
        }
        #endregion

        /// <summary>
        /// DataSet转成二进制
        /// </summary>
        public static byte[] DataSet2Bytes(DataSet ds)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                // WriteSchema embeds the tables and column types, so Bytes2DataSet can rebuild
                // them with ReadXml alone.
                ds.WriteXml(ms, XmlWriteMode.WriteSchema);
                byte[] bytes = ms.ToArray();
                ms.Close();
                ms.Dispose();

                ms = new MemoryStream();
                ms.Position = 0;
                // The output is raw deflate data with no gzip or zlib header, so only a
                // DeflateStream can read it.
                DeflateStream compStream = new DeflateStream(ms, System.IO.Compression.CompressionMode.Compress);
                compStream.Write(bytes, 0, bytes.Length);
                // Closing the deflate stream writes the final compressed block, so it must come
                // before ToArray; it also closes ms, but ToArray still works on a closed
                // MemoryStream.
                compStream.Close();
                compStream.Dispose();
                byte[] bytsData = ms.ToArray();

                ms.Close();
                ms.Dispose();

                return bytsData;
            }
            catch
            {
                // A null DataSet or any write failure ends here as a null result.
                return null;
            }
        }

        /// <summary>
        /// 从二进制还原成Dataset
        /// </summary>
        /// <param name="bytsData"></param>
        public static DataSet Bytes2DataSet(byte[] bytsData)
        {
            try
            {
                DataSet ds = new DataSet();
                MemoryStream msSource = new System.IO.MemoryStream();
                // A null array throws here and the method returns null.
                msSource.Write(bytsData, 0, bytsData.Length);
                msSource.Position = 0;

                DeflateStream compStream = new DeflateStream(msSource, CompressionMode.Decompress);
                MemoryStream msUnComp = new System.IO.MemoryStream();

                int count = 0;
                byte[] dataBuffer = new byte[1024];
                // Data is read in 1024-byte chunks until Read returns 0; 2500 decompressed bytes
                // arrive as 1024, 1024 and 452, then 0.
                while (true)
                {
                    count = compStream.Read(dataBuffer, 0, 1024);
                    if (count == 0)
                    {
                        break;
                    }
                    msUnComp.Write(dataBuffer, 0, count);
                }

                compStream.Close();
                compStream.Dispose();
                msSource.Close();
                msSource.Dispose();

                msUnComp.Position = 0;
                ds.ReadXml(msUnComp);
                // AcceptChanges marks the loaded rows as Unchanged, so the DataSet does not report
                // them as added rows.
                ds.AcceptChanges();
                msUnComp.Close();
                msUnComp.Dispose();

                return ds;
            }
            catch
            {
                return null;
            }
        }
    }
}
