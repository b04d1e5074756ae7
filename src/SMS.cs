/*
 * Sends an SMS verification code to a mobile number through an HTTP form-post gateway.
 * SendSMSCheckCode gets a four-digit code from GenVerifyCode, puts it into a fixed message and
 * passes it to SendSMS. SendSMS turns each field into GBK bytes, URL-encodes them and hands the
 * body to PostRequest. PostRequest returns the gateway's raw text reply, or an empty string after
 * logging any exception through Common.WriteLog, so a caller decides success by the reply's
 * prefix.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

namespace Tool
{
    /// <summary>
    /// 5C短信服务接口 发送短信操作 
    /// </summary>
    public class SMS
    {
        public SMS()
        {
           
        }

        /// <summary>
        /// 发送手机验证码
        /// </summary>
        /// <param name="Mobile">手机号码</param>
        /// <returns>生成的验证码；短信未发送成功时为空串</returns>
        public static  string SendSMSCheckCode(string Mobile)
        {
            // The code is digits only and may start with zero, such as "0381", so it must be kept
            // and compared as a string.
            string strCheckCode = GenVerifyCode(4);

            string strSMS = string.Format("【示例商户】尊敬的客户,您的手机验证码:{0}", strCheckCode);
            // A connection or response failure gives an empty reply, which fails the StartsWith
            // check, so the caller gets an empty string and no code.
            string strState = SendSMS(Mobile, strSMS);

            //网关未回复success时验证码没有送达
            if (!strState.StartsWith("success"))
            {
                return "";
            }
            return strCheckCode;
        }
        /// <summary> 
        /// 发送短信 
        /// </summary> 
        /// <param name="Mobile">手机号码集合（多个用英文“,”分割）</param>
        /// <param name="strSMS">短信内容（带签名）</param>
        /// <returns>发送状态</returns> 
        public static string SendSMS(string Mobile, string strSMS)
        {
            Encoding gbk = Encoding.GetEncoding("GBK");
            // Each value is URL-encoded from its GBK bytes, so Chinese text in the content goes
            // out as %XX byte sequences and a comma between numbers becomes %2C.
            string parameters = string.Format("apikey=YOUR_API_KEY&username=YOUR_USERNAME&password=YOUR_PASSWORD&mobile={0}&content={1}", UrlEncode(Mobile, gbk), UrlEncode(strSMS, gbk));

            // After URL encoding the string holds only ASCII characters, so its GBK bytes match
            // its ASCII bytes and ContentLength matches the body exactly.
            byte[] postData = gbk.GetBytes(parameters);
            return PostRequest("https://m.5c.com.cn/api/send/?", postData);
        }

        /// <summary>
        /// 按编码进行URL编码。用System.Net的WebUtility：在Mono下System.Web的HttpUtility会换上网站配置，
        /// 程序的appSettings随后读出为空
        /// </summary>
        private static string UrlEncode(string value, Encoding encoding)
        {
            byte[] bytes = encoding.GetBytes(value);
            // UrlEncodeToBytes outputs only ASCII bytes, with spaces as '+', so reading them as
            // ASCII loses nothing.
            return Encoding.ASCII.GetString(WebUtility.UrlEncodeToBytes(bytes, 0, bytes.Length));
        }

        /// <summary> 
        /// 创建POST方式的HTTP请求 
        /// </summary> 
        /// <param name="url">请求的URL地址</param> 
        /// <param name="bData">提交的数据</param>
        /// <returns>接口返回值</returns> 
        private static string PostRequest(string url, byte[] bData)
        {            
            System.Net.HttpWebRequest webReq;
            System.Net.HttpWebResponse webResp;
            String strContent = String.Empty;
            try
            {
                webReq = (HttpWebRequest)WebRequest.Create(url);
                // The 5000 ms timeout covers both opening the request stream and waiting for the
                // response.
                webReq.Timeout = 5000;
                webReq.Method = "POST";
                webReq.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must be set before GetRequestStream and must equal the bytes
                // written, or the request is not completed.
                webReq.ContentLength = bData.Length;
                using (Stream sw = webReq.GetRequestStream())
                {
                    sw.Write(bData, 0, bData.Length);
                }
            }
            catch (Exception ex)
            {
                //建立连接异常

                Common.WriteLog(ex.Message, "SMS");

                // The empty string here is what SendSMSCheckCode reads as a failed send.
                return strContent;
            }


            //获取接口返回值
            try
            {
                // GetResponse also throws for an HTTP error status, so an error status from the
                // gateway is logged and ends as an empty string too.
                webResp = (HttpWebResponse)webReq.GetResponse();
                using (webResp)
                using (StreamReader sr = new System.IO.StreamReader(webResp.GetResponseStream(), Encoding.ASCII))
                {
                    strContent = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                //接收发送返回结果异常
                Common.WriteLog(ex.Message, "SMS");
            }
            return strContent;

        }

        ///   <summary> 
        ///   生成验证码 
        ///   </summary> 
        ///   <param   name="codeLen">验证码长度（为0时默认为4位）</param> 
        ///   <returns>验证码</returns> 
        private static string GenVerifyCode(int codeLen)
        {
            // A negative length skips the loop and returns an empty string.
            if (codeLen == 0) { codeLen = 4; }

            string[] arrChar = new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" };

            string strVerifyCode = "";
            int rnd = -1;

            System.Security.Cryptography.RNGCryptoServiceProvider rand = new System.Security.Cryptography.RNGCryptoServiceProvider();
            byte[] randomByte = new byte[1];

            for (int i = 0; i < codeLen; i++)
            {
                do
                {
                    rand.GetBytes(randomByte);
                } while (randomByte[0] >= 250);
                rnd = randomByte[0] % arrChar.Length;
                strVerifyCode += arrChar[rnd];
            }

            return strVerifyCode;
        }
    }
}
