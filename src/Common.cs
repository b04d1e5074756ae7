using System;
using System.IO;
using System.Net;
using System.Text;

namespace Tool
{
    /// <summary>
    /// 公共方法: error log and HTTP POST.
    /// </summary>
    public class Common
    {
        private static readonly object logLock = new object();

        /// <summary>
        /// Appends a timestamped entry to Log\{name}_yyyyMMdd.log under the application's base
        /// directory. Called inside catch blocks, so it never throws.
        /// </summary>
        public static void WriteLog(string text, string name)
        {
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                Directory.CreateDirectory(dir);
                string file = Path.Combine(dir, string.Format("{0}_{1:yyyyMMdd}.log", name, DateTime.Now));
                lock (logLock)
                {
                    File.AppendAllText(file, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}\r\n", DateTime.Now, text), Encoding.UTF8);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Logs an exception under its title in the daily Error file.
        /// </summary>
        public static void WriteLog(Exception ex, string title)
        {
            WriteLog(string.Format("{0}\r\n{1}", title, ex), "Error");
        }

        /// <summary>
        /// POSTs data as UTF-8 JSON and returns the reply body; on failure logs and returns "".
        /// </summary>
        public static string PostUrl(string url, string data)
        {
            try
            {
                byte[] body = Encoding.UTF8.GetBytes(data);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.Timeout = 5000;
                req.ContentType = "application/json";
                req.ContentLength = body.Length;
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                WriteLog(string.Format("PostUrl {0}: {1}", url, ex.Message), "Common");
                return "";
            }
        }
    }
}
