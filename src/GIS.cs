using System;
using System.Collections.Generic;
using System.Text;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Management;

using System.Data;
using System.Data.SqlClient;
using System.Web.Services;
using System.Web;


namespace Tool
{
    /// <summary>
    /// Holds only static members and nested data classes, so the two configuration fields below are
    /// shared by every caller in the process.
    /// </summary>
    public class GIS
    {
        /// <summary>
        /// A circle used as input to the centre estimators; FilterPoint compares Radius against
        /// distances in metres, and a negative Radius is replaced with 100 before use.
        /// </summary>
        public class Point
        {
            //经度
            public double Lng;
            //纬度
            public double Lat;
            //半径 10
            public double Radius;
        }
        /// <summary>
        /// A bare coordinate pair returned by the online locate calls, with no radius.
        /// </summary>
        public class MPoint
        {
            //经度
            public double Lng;
            //纬度
            public double Lat;
        }
        /// <summary>
        /// A named polygon with a bounding box; InPoly checks the box before running the vertex
        /// test, and arrayPoints holds X as longitude and Y as latitude to match the PointF that
        /// InPoly builds.
        /// </summary>
        public class EFPolygon
        {
            //突防区
            public string EFName;
            /// <summary>
            /// Nothing here computes the four bounds from arrayPoints, so whoever fills an
            /// EFPolygon must set them to enclose its vertices or InPoly may reject points that lie
            /// inside the polygon.
            /// </summary>
            public double MaxLon;
            public double MinLon;
            public double MaxLat;
            public double MinLat;
            public PointF[] arrayPoints;
        }
        /// <summary>
        /// Read once when the type is first used; a missing setting leaves it null, and the string
        /// overload of getAddr then throws, which both public address methods catch and turn into
        /// an empty string.
        /// </summary>
        private static string strRGURL = System.Configuration.ConfigurationManager.AppSettings["RGService"];
        /// <summary>
        /// Sent as the RGCode query parameter, and only on the branch where a configured service
        /// URL does not contain "google".
        /// </summary>
        private static string strRGCode = System.Configuration.ConfigurationManager.AppSettings["RGCode"];

        #region 根据基站或WIFI信息获取地理位置
        /// <summary>
        /// Kilometres, so GetDistance returns kilometres; GetDistanceM multiplies by the metre
        /// constant instead and skips the rounding.
        /// </summary>
        private const double EARTH_RADIUS = 6378.137;//地球半径
        private const double EARTH_RADIUS_M = 6378137;//地球半径（米）

        //根据方向数值，转成方向文字：0-360角度的排序
        public static string getDirectName(int Direct)
        {
            string directname = "";
            // Splits the circle into eight 45-degree bands centred on the compass points, with
            // each upper bound inclusive: 22 is north, 23 is northeast, 90 falls in (67,112] and
            // gives east, 337 is northwest and 338 is north again. Values outside 0–360, such as
            // -5 or 400, reach the final else and also return north.
            if ((Direct >= 0 && Direct <= 22) || (Direct <= 360 && Direct > 337))
            { directname = "向北"; }
            else if (Direct > 22 && Direct <= 67)
            { directname = "东北"; }
            else if (Direct > 67 && Direct <= 112)
            { directname = "向东"; }
            else if (Direct > 112 && Direct <= 157)
            { directname = "东南"; }
            else if (Direct > 157 && Direct <= 202)
            { directname = "向南"; }
            else if (Direct > 202 && Direct <= 247)
            { directname = "西南"; }
            else if (Direct > 247 && Direct <= 292)
            { directname = "向西"; }
            else if (Direct > 292 && Direct <= 337)
            { directname = "西北"; }
            else { directname = "向北"; }

            // The result is always one of the eight direction strings, never empty.
            return directname;
        }
        /// <summary>
        /// 由经纬度获得地址，同时会修正正经纬度
        /// </summary>
        public static string getReviseAddr(ref double dblLon, ref double dblLat)
        {
            // The address is looked up with the uncorrected coordinates first; only then are both
            // ref arguments overwritten with Coordinate.FixCoordinate's output. If the lookup
            // throws, the catch returns "" before the correction runs, so the caller's coordinates
            // stay as they were.
            try
            {
                //获取地址
                string addr = getAddr(dblLon.ToString(), dblLat.ToString());
                //采集点的偏移修正
                double[] xy = new double[2];
                // The two-element array only serves as temporaries for the ref outputs; nothing
                // else reads it.
                Coordinate.FixCoordinate(dblLon, dblLat, ref xy[0], ref xy[1]);
                dblLon = xy[0];
                dblLat = xy[1];
                //返回
                return addr;
            }
            catch
            { return ""; }
        }
        /// <summary>
        /// 由经纬度获取地理信息
        /// </summary>
        /// <param name="dblLon"></param>
        /// <param name="dblLat"></param>
        /// <returns></returns>
        public static string getAddr(double dblLon, double dblLat)
        {
            // Formats both doubles with ToString and hands off to the string overload, turning any
            // exception from it into an empty string.
            try
            {
                //获取地址
                return getAddr(dblLon.ToString(), dblLat.ToString());
            }
            catch
            { return ""; }
        }
        private static string getAddr(string strLon, string strLat)
        {
            string url = "";
            // Picks one of three sources. A configured URL containing "google" gets a q=lat,lon
            // query (latitude first) and its result is returned at once, with no fallback. Any
            // other configured URL gets RGCode, lon and lat parameters. An empty setting uses the
            // built-in default host with lon and lat.
            if (strRGURL.Length > 0)
            {
                // IndexOf must be greater than zero, so "google" has to appear after the first
                // character, which holds for any URL that starts with a scheme.
                if (strRGURL.IndexOf("google") > 0)
                {
                    url = string.Format("{0}?q={1},{2}",
                        strRGURL, strLat, strLon);
                    return GetAddrFromWeb(url);
                }
                else
                {
                    url = string.Format("{0}?RGCode={1}&lon={2}&lat={3}",
                strRGURL, strRGCode, strLon, strLat);
                }
            }
            else
            {
                url = string.Format("http://203.0.113.10/tracker.dll?lon={0}&lat={1}",
                    strLon, strLat);
            }
            string strR = GetAddrFromWeb(url);
            // An empty string here covers a failed request, an exception during parsing, or a
            // reply without a '(' separator; each gets one retry against the fallback geocoder,
            // again with latitude before longitude.
            if (strR.Length == 0)
            {
                url = string.Format("http://ditu.google.cn/maps/geo?q={0},{1}", strLat, strLon);
                strR = GetAddrFromWeb(url);
            }
            return strR;
        }
        /// <summary>
        /// Fetches the URL with a five-second timeout and reads the whole body before decoding. How
        /// the text is decoded and trimmed depends only on substrings of the URL, not on the reply,
        /// and any exception yields an empty string.
        /// </summary>
        private static string GetAddrFromWeb(string strURL)
        {
            string strBack = "";
            Stream stream = null;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(strURL);
                req.Timeout = 5000;
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                stream = response.GetResponseStream();
                //读取完整的返回内容
                MemoryStream ms = new MemoryStream();
                stream.CopyTo(ms);
                byte[] bytes = ms.ToArray();
                // URLs containing "RG.dll" are decoded with Encoding.Default, the system ANSI code
                // page, and returned whole; every other reply is decoded as UTF-8 and trimmed
                // below.
                if (strURL.IndexOf("RG.dll") > 0)
                {
                    strBack = System.Text.Encoding.Default.GetString(bytes);
                }
                else
                {
                    string strTemp = System.Text.Encoding.UTF8.GetString(bytes);
                    if (strURL.IndexOf("google") > 0)
                    {
                        // Adding 11 skips the marker `address": "` itself. The address then runs
                        // up to 7 characters before the last "AddressDetails" key, and "附近"
                        // ("nearby") is appended to the result.
                        int iPos = strTemp.IndexOf("address\": \"") + 11;
                        strBack = strTemp.Substring(iPos, strTemp.LastIndexOf("\"AddressDetails\"") - 7 - iPos) + "附近";
                    }
                    else
                    {
                        // Keeps only the text before the first '('. A reply with no '(' splits
                        // into one element and leaves strBack empty, which sends getAddr to its
                        // fallback.
                        string[] sTemp = strTemp.Split('(');
                        if (sTemp.Length > 1)
                        {
                            strBack = sTemp[0];
                        }
                    }

                }
            }
            catch
            {
                strBack = "";
            }
            finally
            {
                // Closes the response stream on success and failure alike; the read has already
                // copied everything into memory by then.
                if (stream != null)
                    stream.Close();
            }
            return strBack;
        }
        #region CellID
        /// <summary>
        /// Posts a hand-built JSON request that names a single GSM tower with country code 460 and
        /// network 0, and returns the raw UTF-8 reply without parsing it. strCellID, strLAC and
        /// IncludAddress are inserted unquoted, so they must already be valid JSON literals, for
        /// example digits for the ids and true or false for the flag. Any failure returns "".
        /// </summary>
        public static string CellIDtoGPS(string strCellID, string strLAC, string IncludAddress)
        {
            string strURL = "http://www.google.com/loc/json";
            Stream stream = null;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(strURL));
                req.Method = "POST";
                string json1 = "{\"version\": \"1.1.0\" ,"
     + "\"host\": \"maps.google.com\","
     + "\"access_token\": \"YOUR_ACCESS_TOKEN\","
     + "\"home_mobile_country_code\": 460,"
     + "\"home_mobile_network_code\":0,"
   + "\"address_language\": \"zh_CN\","
     + "\"radio_type\": \"gsm\","
     + "\"request_address\": " + IncludAddress + " ,"
     + "\"cell_towers\":[{"
     + "\"cell_id\":" + strCellID + ","
        + "\"location_area_code\":" + strLAC + ","
     + "\"mobile_country_code\":460,"
     + "\"mobile_network_code\":0,"
     + "\"timing_advance\":5555"
     + "}]}";
                // The body is encoded with the system default code page, and the request stream is
                // closed before GetResponse so the whole body is sent first.
                byte[] RequestData = System.Text.Encoding.Default.GetBytes(json1);
                req.ContentLength = json1.Length;
                req.ContentType = "application/binary";
                Stream newStream = req.GetRequestStream();
                newStream.Write(RequestData, 0, RequestData.Length);
                newStream.Close();
              
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                stream = response.GetResponseStream();
                MemoryStream ms = new MemoryStream();
                stream.CopyTo(ms);
                byte[] bytes = ms.ToArray();
                return System.Text.Encoding.UTF8.GetString(bytes);

            }
            catch (Exception err)
            { return ""; }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }
        /// <summary>
        ///使用谷歌接口直接获取基站的地理位置
        /// </summary>
        /// <param name="cellID"></param>
        /// <param name="Lac"></param>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        public static void GetGeocode(int cellID, int Lac, ref double lat, ref double lon)
        {

            // Builds a binary request in big-endian order: a 16-bit 21, a 64-bit zero,
            // length-prefixed strings, a marker byte, then the cell id and LAC as 32-bit values
            // padded with zeros. It posts the request and reads latitude and longitude back as
            // 32-bit integers in millionths of a degree. Unlike the other lookups it has no
            // try/catch, so network or read errors reach the caller.
            HttpWebRequest req = WebRequest.Create("http://www.google.com/glm/mmap") as HttpWebRequest;
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.Default);
            WriteShort(writer, 21);
            writer.Write((long)0);
            WriteString(writer, "fr");
            writer.Flush();
            byte[] data = stream.GetBuffer();
            WriteString(writer, "something");
            WriteString(writer, "1.3.1");
            WriteString(writer, "Web");
            writer.Write((byte)27);
            // The bare Write(0) calls emit four zero bytes each; because the value is zero, byte
            // order does not matter for them.
            writer.Write(0);
            writer.Write(0);
            WriteInt(writer, 3);
            WriteString(writer, "");
            WriteInt(writer, cellID);
            WriteInt(writer, Lac);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Flush();
            //轉換格式
            data = stream.GetBuffer();
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            req.ContentLength = stream.Length;

            //傳送請求
            Stream send = req.GetRequestStream();
            send.Write(data, 0, (int)stream.Length);
            send.Close();

            using (var resp = req.GetResponse() as HttpWebResponse)
            {
                using (BinaryReader reader = new BinaryReader(resp.GetResponseStream()))
                {

                    // The first 7 reply bytes come before the coordinates and are discarded
                    // unread.
                    reader.ReadBytes(7);
                    // Example: reply bytes 02 60 E3 C8 give 0x0260E3C8 = 39904200, and dividing by
                    // 1,000,000 gives 39.9042 degrees.
                    lat = ReadInt(reader) / 1000000.0;
                    lon = ReadInt(reader) / 1000000.0;
                }
            }
        }
        /// <summary>
        /// Writes a 2-byte big-endian length followed by the bytes. The length counts bytes in the
        /// default code page, not characters, and an empty string writes just two zero bytes.
        /// </summary>
        private static void WriteString(BinaryWriter writer, string s)
        {
            byte[] data = System.Text.Encoding.Default.GetBytes(s);
            short stringLen = (short)data.Length;
            WriteShort(writer, stringLen);
            writer.Write(data);
        }
        /// <summary>
        /// BinaryWriter writes little-endian, so the value goes into a scratch stream and the first
        /// two bytes are kept; RemoveRange is needed because GetBuffer can return extra capacity.
        /// Reversing the two bytes gives big-endian order: 21 is written as 15 00 and comes out as
        /// 00 15.
        /// </summary>
        private static void WriteShort(BinaryWriter writer, short s)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter wBinary = new BinaryWriter(stream);
                wBinary.Write(s);
                byte[] bytesInt = stream.GetBuffer();
                List<byte> target = new List<byte>(bytesInt);
                target.RemoveRange(2, target.Count - 2);
                target.Reverse();
                writer.Write(target.ToArray());
            }
        }
        /// <summary>
        /// Same approach as WriteShort with four bytes: 3 is written as 03 00 00 00 and comes out
        /// as 00 00 00 03.
        /// </summary>
        private static void WriteInt(BinaryWriter writer, int i)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter wBinary = new BinaryWriter(stream);
                wBinary.Write(i);
                byte[] bytesInt = stream.GetBuffer();
                List<byte> target = new List<byte>(bytesInt);
                target.RemoveRange(4, target.Count - 4);
                target.Reverse();
                writer.Write(target.ToArray());
            }
        }
        /// <summary>
        /// Combines four bytes high byte first. If the stream ends early, ReadBytes returns fewer
        /// than four bytes and the indexing throws.
        /// </summary>
        private static int ReadInt(BinaryReader reader)
        {
            byte[] bytesInt = reader.ReadBytes(4);
            int result = (bytesInt[0] << 24) | (bytesInt[1] << 16) | (bytesInt[2] << 8) | bytesInt[3];
            return result;
        }
        #endregion
        /// <summary>
        /// 经纬度转换成弧度
        /// </summary>
        private static double rad(double d)
        {
            // Degrees to radians: 180 becomes π, and 1 becomes about 0.0174533.
            return d * Math.PI / 180.0;
        }

        /// <summary>
        /// 两个经纬度距离的换算
        /// </summary>
        /// <param name="lat1"></param>
        /// <param name="lng1"></param>
        /// <param name="lat2"></param>
        /// <param name="lng2"></param>
        /// <returns></returns>
        public static double GetDistance(double lat1, double lng1, double lat2, double lng2)
        {
            // The haversine formula on a sphere of 6378.137 km. Arguments come latitude first,
            // then longitude. Example: (0,0) to (0,1) gives b ≈ 0.0174533, and 2·asin(sin(b/2)) ≈
            // 0.0174533 radians, which times the radius is about 111.3195 km.
            double radLat1 = rad(lat1);
            double radLat2 = rad(lat2);
            double a = radLat1 - radLat2;
            double b = rad(lng1) - rad(lng2);

            double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));
            result = result * EARTH_RADIUS;
            // Rounds to four decimals (0.1 m) with Math.Round's default midpoint-to-even rule;
            // FilterPoint multiplies this rounded value by 1000, so its distances have 0.1 m
            // resolution.
            result = Math.Round(result * 10000) / 10000;
            return result;
        }

        //两个经纬度 距离的换算（米）
        public static double GetDistanceM(double lat1, double lng1, double lat2, double lng2)
        {
            // The same haversine formula, with the radius in metres and no rounding: the
            // (0,0)–(0,1) example gives about 111319.49 m.
            double radLat1 = rad(lat1);
            double radLat2 = rad(lat2);
            double a = radLat1 - radLat2;
            double b = rad(lng1) - rad(lng2);

            double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2)));
            result = result * EARTH_RADIUS_M;
            return result;
        }


        #endregion



        #region 根据基站或WIFI信息获取地理位置

        //根据基站的圆心和两个基站
        //where 3个圆相交是不对的,也许是0.001
        //3个基站没有交点,也许是0.002
        /*
        param center 返回的地图坐标
        param Lon1 第一个基站圆心的经度
        param Lat1 第一个基站圆心的纬度
        param R1 第一个基站的半径
        param Lon2 第二个基站圆心的经度
        param Lat2 第二个基站圆心的纬度
        param R2 第二个基站的半径
        param Lon3 第三个基站圆心的经度
        param Lat3 第三个基站圆心的纬度
        param R3 第三个基站的半径
         */ 
        //2个基站时
        public static void CenterOfCircle2(ref double[] center, double Lon1, double Lat1, double R1, double Lon2, double Lat2, double R2)
        {
			
			// Places the centre on the segment from circle 1 to circle 2 at fraction R1/(R1+R2),
			// treating degrees as flat. Example: R1=100, R2=300 gives 0.25, so going from
			// (116.0,40.0) to (116.4,40.4) yields (116.1,40.1). If both radii are 0 the fraction
			// is NaN, which raises no exception, so center ends up NaN. center must already hold
			// at least two elements.
			try
            {
                if (R1 < 0) R1 = 100;
                if (R2 < 0) R2 = 100;
                center[0] = Lon1 + (Lon2 - Lon1) * (R1 / (R1 + R2));
                center[1] = Lat1 + (Lat2 - Lat1) * (R1 / (R1 + R2));
			}
			catch
            {
			}
		}
		//3个基站时
		public static void CenterOfCircle3(ref double[] center, double Lon1, double Lat1, double R1, double Lon2, double Lat2, 
			double R2, double Lon3, double Lat3, double R3)
        {
            // The three circles are passed through FilterPoint. If all three survive, ReCompute
            // runs on the original arguments; otherwise the two-circle split runs on the two that
            // remain. If FilterPoint returns null, reading Count throws, the empty catch swallows
            // it, and center keeps whatever it held before.
            try
            {
                if (R1 < 0) R1 = 100;
                if (R2 < 0) R2 = 100;
                if (R3 < 0) R3 = 100;

                List<Tool.GIS.Point> list = new List<Point>();
                Tool.GIS.Point p1 = new Point(); Tool.GIS.Point p2 = new Point(); Tool.GIS.Point p3 = new Point();
                p1.Lng = Lon1; p1.Lat = Lat1; p1.Radius = R1;
                p2.Lng = Lon2; p2.Lat = Lat2; p2.Radius = R2;
                p3.Lng = Lon3; p3.Lat = Lat3; p3.Radius = R3;
                list.Add(p1); list.Add(p2); list.Add(p3);
                list = FilterPoint(list);
                if (list.Count > 2)
                {
                    // Each ratio is the share of an edge taken by its starting circle's radius:
                    // rate12 = R1/(R1+R2) along 1→2, rate23 = R2/(R2+R3) along 2→3, and rate13 =
                    // R3/(R3+R1) along 3→1.
                    ReCompute(ref center, Lon1, Lat1, Lon2, Lat2, Lon3, Lat3, R3 / (R1 + R3), R1 / (R1 + R2), R2 / (R2 + R3));
                }
                else
                {
                    CenterOfCircle2(ref center, list[0].Lng, list[0].Lat, list[0].Radius, list[1].Lng, list[1].Lat, list[1].Radius);
                }
            }
			catch
            {
			}
		}

        // 计算两圆相切精度
        private static void ReCompute(ref double[] center, double Lon1, double Lat1, double Lon2, double Lat2, double Lon3, double Lat3, double rate13, double rate12, double rate23)
        {
            // Each pass replaces the triangle with three points on its edges, each at its fixed
            // ratio, and recurses until the first two points agree within tolerance. With equal
            // radii every ratio is 0.5, so each pass forms the midpoint triangle, which halves in
            // size and closes in on the centroid.
            try
            {

                double x1 = Lon1 + (Lon2 - Lon1) * rate12; double y1 = Lat1 + (Lat2 - Lat1) * rate12;
                double x2 = Lon2 + (Lon3 - Lon2) * rate23; double y2 = Lat2 + (Lat3 - Lat2) * rate23;
                double x3 = Lon3 + (Lon1 - Lon3) * rate13; double y3 = Lat3 + (Lat1 - Lat3) * rate13;

                // Stops once the first two points nearly meet; the latitude tolerance is ten
                // times the longitude one.
                if (Math.Abs(x1 - x2) < 0.000001 && Math.Abs(y1 - y2) < 0.00001)
                {
                    center[0] = x1; center[1] = y1;
                }
                else
                {
                    // The same ratios are reused on the new triangle; when they lie strictly
                    // between 0 and 1 the triangle shrinks each pass, so the recursion depth
                    // depends on how slowly it does.
                    ReCompute(ref center, x1, y1, x2, y2, x3, y3, rate13, rate12, rate23);
                }
            }
            catch
            {
            }
        }


        //检查点是否包含，如果3个圆，两个相交，去掉第三个
        //返回值为有多个点
        private static List<Tool.GIS.Point> FilterPoint(List<Tool.GIS.Point> list)
        {
            // Only lists of exactly three are examined; any other size is returned unchanged,
            // which is what lets CenterOfPoints add one point after a drop and filter again.
            if (list.Count != 3)
            {
                return list;
            }
            try
            {
                double minDistance = 0;
                int Fi = 0;
                Tool.GIS.Point p0 = list[0], p1 = list[1], p2 = list[2];
                // Distances are converted from kilometres to metres so they can be compared with
                // the radii.
                double d1 = GetDistance(p0.Lat, p0.Lng, p1.Lat, p1.Lng) * 1000;
                double d2 = GetDistance(p0.Lat, p0.Lng, p2.Lat, p2.Lng) * 1000;
                double d3 = GetDistance(p1.Lat, p1.Lng, p2.Lat, p2.Lng) * 1000;
                // Fi is the index of the point opposite the shortest side: d1 (0–1) shortest gives
                // Fi=2, d2 (0–2) gives Fi=1, and d3 (1–2) gives Fi=0. On a tie the earlier
                // distance wins, because the comparisons are strict.
                minDistance = d1;
                Fi = 2;
                if (minDistance > d2)
                {
                    minDistance = d2;
                    Fi = 1;
                }
                if (minDistance > d3)
                {
                    minDistance = d3;
                    Fi = 0;
                }
                bool drop = false;
                // The outlier Fi is dropped if it fails to overlap either of the other two
                // circles, that is, if its distance to one of them exceeds their combined radii.
                // Example: p0 and p1 500 m apart, p2 3000 m from p0, radii 200, 400 and 1000: d1
                // is shortest, so Fi=2, and d2=3000 > 1200, so p2 is removed.
                switch (Fi)
                {
                    case 0:
                        if (d1 > (p0.Radius + p1.Radius))
                        {
                            drop = true;
                        }
                        else if (d2 > (p0.Radius + p2.Radius))
                        {
                            drop = true;
                        }
                        break;
                    case 1:
                        if (d3 > (p1.Radius + p2.Radius))
                        {
                            drop = true;
                        }
                        else if (d1 > (p0.Radius + p1.Radius))
                        {
                            drop = true;
                        }
                        break;
                    case 2:
                        if (d2 > (p0.Radius + p2.Radius))
                        {
                            drop = true;
                        }
                        else if (d3 > (p1.Radius + p2.Radius))
                        {
                            drop = true;
                        }
                        break;
                }
                List<Tool.GIS.Point> result = new List<Point>();
                if (drop)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i != Fi)
                        {
                            result.Add(list[i]);
                        }
                    }
                }
                else
                {
                    // When nothing is dropped, the caller's own list object is returned rather
                    // than a copy.
                    result = list;
                }
                return result;
            }
            catch{
                // A null result makes the caller throw on Count, which lands in the caller's
                // catch.
                return null;
            }
        }

        //基站加Wifi求中心
        public static Tool.GIS.Point CenterForCellAndWifi(List<Tool.GIS.Point> cellList, List<Tool.GIS.Point> macList, ref short RType)
        {
            // RType reports where the result came from: 0 means no position, 1 means it came from
            // Wi-Fi points, and 2 means it came from the tower centre alone.
            Tool.GIS.Point p = new Point();
            try
            {
                //基站的中心点
                Tool.GIS.Point cpoint = CenterOfPoints(cellList);
                // With no tower centre, Wi-Fi alone decides: one entry is used directly, two or
                // more are averaged, and a null or empty macList gives no fix. A null macList
                // passes the first branch and then throws on Count, landing in the catch.
                if (cpoint == null)
                {
                    if (macList == null || macList.Count == 0)
                    {
                        RType = 0; p = null;
                    }
                    else if (macList.Count == 1)
                    {
                        RType = 1; p = macList[0];
                    }
                    if (macList.Count > 1)
                    {
                        RType = 1; p = CenterOfPoints(macList);
                    }
       
                }
                else
                {
                    if (macList != null)
                    {
                        //存储在有效范围内的SSID
                        List<Tool.GIS.Point> MacsValid = new List<Point>();
                        // Wi-Fi points are screened only when there are at least two of them; a
                        // single Wi-Fi entry alongside a tower centre leaves MacsValid empty, so
                        // the tower centre is used.
                        if (macList.Count > 1)
                        {
                            for (int i = 0; i < macList.Count; i++)
                            {
                                // GetDistance returns kilometres, so this keeps only access points
                                // within 1 km of the tower centre.
                                if (GetDistance(cpoint.Lat, cpoint.Lng, macList[i].Lat, macList[i].Lng) < 1.0)
                                {
                                    MacsValid.Add(macList[i]);
                                }
                            }
                        }
                        if (MacsValid.Count > 1)
                        {
                            p = CenterOfPoints(MacsValid);
                            RType = 1;
                        }
                        else if (MacsValid.Count == 1)
                        {
                            p = MacsValid[0];
                            RType = 1;
                        }
                        else
                        {
                            p = cpoint;
                            RType = 2;
                        }
                    }
                    else
                    {
                        RType = 2;
                        p = cpoint;
                    }
    
                }
            }
            catch
            {
                RType = 0;
                p = null;
            }
            return p;
        }  

        //基站的中心点
        public static Tool.GIS.Point CenterOfPoints(List<Tool.GIS.Point> points)
        {
            try
            {
                // Returns null for a null or empty list; the exception path also returns null, so
                // callers must check for null.
                if (points == null || points.Count < 1)
                {
                    return null;
                }
                // Negative radii are overwritten with 100 in place, which changes the caller's
                // Point objects as well as the result.
                for (int i = 0; i < points.Count; i++)
                {
                    if (points[i].Radius < 0)
                    {
                        points[i].Radius = 100;
                    }
                }
                double[] center = new double[2];
                // R3 becomes the radius of the returned point; 100 remains only if no branch below
                // sets it.
                double R3 = 100;
                // A single point is returned as its own centre with its own radius.
                if (points.Count == 1)
                {
                    center[0] = points[0].Lng;
                    center[1] = points[0].Lat;
                    R3 = points[0].Radius;
                }
                else if (points.Count == 2)
                {
                    CenterOfCircle2(ref center, points[0].Lng, points[0].Lat, points[0].Radius, points[1].Lng, points[1].Lat, points[1].Radius);
                    // With two points the radius is half the difference of their radii, with no
                    // lower limit: 300 and 100 give 100, and equal radii give 0.
                    R3 = Math.Max(points[0].Radius, points[1].Radius) - Math.Min(points[0].Radius, points[1].Radius);
                    R3 = R3 / 2;
                }
                else if (points.Count > 2)
                {
                    // Starts with the first three points. While FilterPoint drops one, the next
                    // unused point is added and the set filtered again, until three circles
                    // survive or the input runs out. Example with five points: one is dropped,
                    // points[3] is added, and if one is dropped again points[4] is added; at index
                    // 4 the loop stops with whatever remains.
                    int index = 2;
                    List<Point> notfilter = new List<Point>();
                    notfilter.Add(points[0]); notfilter.Add(points[1]); notfilter.Add(points[2]);
                    notfilter = FilterPoint(notfilter);
                    while (notfilter.Count != 3)
                    {
                        if (index == points.Count - 1)
                        {
                            break;
                        }
                        notfilter.Add(points[index + 1]);
                        notfilter = FilterPoint(notfilter);
                        index++;
                    }
                    if (notfilter.Count == 2)
                    {
                        CenterOfCircle2(ref center, notfilter[0].Lng, notfilter[0].Lat, notfilter[0].Radius, notfilter[1].Lng, notfilter[1].Lat, notfilter[1].Radius);
                        // The radii of the two points kept by the filter; the result is never below 50.
                        R3 = Math.Max(notfilter[0].Radius, notfilter[1].Radius) - Math.Min(notfilter[0].Radius, notfilter[1].Radius);
                        R3 = Math.Max(R3 / 2, 50);
                    }
                    else if (notfilter.Count == 3)
                    {
                        CenterOfCircle3(ref center, notfilter[0].Lng, notfilter[0].Lat, notfilter[0].Radius, notfilter[1].Lng, notfilter[1].Lat, notfilter[1].Radius,
                            notfilter[2].Lng, notfilter[2].Lat, notfilter[2].Radius);
                        double Rmax = Math.Max(notfilter[0].Radius, notfilter[1].Radius);
                        Rmax = Math.Max(Rmax, notfilter[2].Radius);
                        double Rmin = Math.Min(notfilter[0].Radius, notfilter[1].Radius);
                        Rmin = Math.Min(Rmin, notfilter[2].Radius);
                        // Example: radii 100, 500 and 300 give (500−100)/2 = 200; radii 120, 150
                        // and 130 give 15, which is raised to the 50 minimum.
                        R3 = Math.Max((Rmax - Rmin) / 2, 50);
                    }

                }
                Tool.GIS.Point p = new Point();
                p.Lng = center[0];
                p.Lat = center[1];
                p.Radius = R3;
                return p;
            }//Rmax，Rmin表示最大和最小圆半径，为了保障实际的范围，要求计算出{（Rmax + Rmin）/2}-（Rmax- Rmin)/2的中心 
            catch
            {
                return null;
            }
        }
        #endregion


        #region 是否包含在北京的突防区中

        public static bool Contains(PointF[] VertexArray, PointF point)
        {
            // Builds a Line from the point to each vertex, sorts them with Line's own ordering,
            // and returns false if IncludedAngleWith reports 180 or more between any neighbours,
            // including the wrap from last to first. A point equal to a vertex returns false at
            // once, and an empty vertex array throws at the wrap-around check.
            Line[] Lines = new Line[VertexArray.Length];
            for (int i = 0; i < VertexArray.Length; i++)
            {
                if (VertexArray[i] == point) return false;
                Lines[i] = new Line(point, VertexArray[i]);
            }
            Array.Sort(Lines);
            for (int i = 0; i < Lines.Length - 1; i++)
            {
                if (Lines[i].IncludedAngleWith(Lines[i + 1]) >= 180) return false;
            }
            if (Lines[Lines.Length - 1].IncludedAngleWith(Lines[0]) >= 180) return false;
            return true;
        }

        //调用Contains
        public static bool InPoly(double Lon, double Lat, EFPolygon oEFP)
        {
            // Latitudes outside MinLat..MaxLat are rejected before the vertex test.
            if ((Lon <= oEFP.MinLon && Lon > oEFP.MaxLon) || Lat < oEFP.MinLat || Lat > oEFP.MaxLat)
            {
                return false;
            }
            // Coordinates are narrowed to float to match PointF; near 116 degrees a float step is
            // about 8e-6 degrees, so points closer to an edge than that may be classified either
            // way.
            return Contains(oEFP.arrayPoints, new PointF((float)Lon, (float)Lat));
        }
   
        #endregion

        /// <summary>
        ///采用高德地图的四个方式获取用户的位置信息
        /// </summary>
        /// <param name="GDMapKey">用户的key值</param>
        /// <param name="isCDMA">网络是否是cdma的制式</param>
        /// <param name="CellInfo">当前的基站信息</param>
        /// <param name="WifiInfo">当前用户的WiFi信息</param>
        /// <returns></returns>
        public static MPoint GetGDMapLBSWifi(string GDMapKey, bool isCDMA, string CellInfo, string WifiInfo)
        {
            // Returns null only when both strings are empty; a null argument throws here, before
            // the try, and reaches the caller.
            if (CellInfo.Length == 0 && WifiInfo.Length == 0)
            {
                return null;
            }
            MPoint mp = null;
            string LinkCell = "";//连接的基站
            string NearCell = "";//周边的基站
            string Wifi = "";//当前的wifi的MAC地址
            bool CellParsed = false;
            string url = "";

            try
            {
                // Only strings longer than 14 characters are parsed; shorter non-empty ones are
                // ignored without error.
                if(CellInfo.Length>14)
                {
                        CellParsed= FormatGDCellInfo(CellInfo, ref LinkCell,ref NearCell);
                }
                if(WifiInfo.Length>14)
                { Wifi = FormatGDWifiInfo(WifiInfo); }
   
                if (CellParsed || Wifi.Length>0)
                {
                    string CDMA = "0";
                    if (isCDMA)
                    {
                        CDMA = "1";
                    }
                    // The IMEI is fixed at all zeros. The Wi-Fi fragment already begins with
                    // "&macs=", so it is appended directly as the last placeholder, and an empty
                    // fragment adds nothing.
                    string urlF = "http://apilocate.amap.com/position?" +
                        "output=json&accesstype=0&imei=000000000000000&key={0}&cdma={1}&bts={2}&nearbts={3}{4}";
                    url = string.Format(urlF, GDMapKey, CDMA, LinkCell, NearCell, Wifi);
                    mp = GetGDMapLBSWifi(url);
                }   
            }
            catch (Exception err)
            {
                // Any error is logged together with both raw inputs, and mp stays null.
                Common.WriteLog( string.Format("{0}\r\n WiFiInfo={1} CellInfo={2}",err.Message,WifiInfo,CellInfo), "GIS");
            }
            return mp;
        }

        //格式化格式化高德的基站信息
        //I   表示SDCDMA类型  Y 表示GSM类型
        //ii  小区的个数
        //3   CELLINFO_NET_TYPE  CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull",表示3个SDCDMA类型的基站，第一基站信息
        // public byte CELLINFO_NET_TYPE;  0： unknown,1： China Mobile CMCC(GSM),2： //China Union CUCC(GSM),3： China Telecom CTC(CDMA,非wcdma),4： 联通CDMA, 5： WCDMA,6： TD_SCDMA,7： CELLINFO_UASGE_CDMA╮(╯-╰)╭
        //120e  MNC  CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull"，0e表示为第一个基站的移动网络代码系统
        // public ushort CELLINFO_MOBILE_NETWORK_CODE;  MCC+ MNC 
        // 12310a CELLINFO_GSM_SID系统识别码(SID)，CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull"
        //4680416671 CELLINFO_GSM_NID网络识别码(NID), CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull"
        //134bf19 CELLINFO_GSM_BID  基站识别码(BID), CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull"
        //0 bit0..6 CELLINFO_GSM_LAC_CID[3], bit6  CELLINFO_UASGE;  //是否是连接的基站0：不是1：是
        // public byte CELLINFO_GSM_LAC_CID[];  CELLINFO_uint32_t lac; CELLINFO_uint32_t cid; CELLINFO_uint8_t ss;
        //Y   表示SDGSM类型  Y 表示GSM类型
        //ii  小区的个数
        //3   CELLINFO_NET_TYPE  CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull",表示3个SDCDMA类型的基站，第一基站信息
        // public byte CELLINFO_NET_TYPE;  0： unknown,1： China Mobile CMCC(GSM),2： //China Union CUCC(GSM),3： China Telecom CTC(CDMA,非wcdma),4： 联通CDMA, 5： WCDMA,6： TD_SCDMA,7： CELLINFO_UASGE_CDMA╮(╯-╰)╭
        //120e  MNC  CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull"，0e表示为第一个基站的移动网络代码系统
        // public ushort CELLINFO_MOBILE_NETWORK_CODE;  MCC+ MNC 
        // 12310a CELLINFO_GSM_SID系统识别码(SID)，CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull"
        //4680416671 CELLINFO_GSM_NID网络识别码(NID), CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull"
        //134bf19 CELLINFO_GSM_BID  基站识别码(BID), CellInfo="I20e12310a4680416671134bf19.0mpNullNullNull"
        //0 bit0..6 CELLINFO_GSM_LAC_CID[3], bit6  CELLINFO_UASGE;  //是否是连接的基站0：不是1：是
        // public byte CELLINFO_GSM_LAC_CID[];  CELLINFO_uint32_t lac; CELLINFO_uint32_t cid; CELLINFO_uint8_t ss;
        /*  public byte CELLINFO_NET_TYPE;  
         *   * 0： unknown, 1： China Mobile CMCC(GSM), 2： China Union CUCC(GSM), 3： China 
                Telecom CTC(CDMA,非wcdma), 4： 联通CDMA, 5： WCDMA, 6： TD_SCDMA, 7： 
                这小区是 SCANNER_UASGE_CDMA的 */ 
     
        private static bool FormatGDCellInfo(string CellInfo,ref string LinkCell,ref string NearCell)
        {
            bool bRet = false;
            // Both outputs are cleared first, so a failure partway through leaves them empty or
            // holding only the cells parsed before the error.
            NearCell ="";
            LinkCell ="";
            try
            {
                //基站的数量
                int cellCount = int.Parse(CellInfo.Substring(1, 1));
                string MNC = "0";
                string CNM = CellInfo.Substring(5, 2);
                // Maps the two-character network code to the MNC parameter: 00, 02 and 07 give 0;
                // 01, 06, 09 and 10 give 1; 03 gives 11; 05 gives 5; 04 and 20 pass through. Any
                // other code leaves MNC at "0".
                switch (CNM)
                {
                    case "00":
                    case "02":
                    case "07":
                        MNC = "0";
                        break;
                    case "01":
                    case "06":
                    case "09":
                    case "10":
                        MNC = "1";
                        break;
                    case "03":
                        MNC = "11";
                        break;
                    case "05":
                        MNC = "5";
                        break;
                    case "04":
                        MNC = "04";
                        break;
                    case "20":
                        MNC = "20";
                        break;
                }
                string s = CellInfo.Substring(7); //sidnidbidlaccid
                // Everything after index 7 is handed to ConvertHelper.HexStringToByteArray2, and
                // the bytes it returns are indexed as fixed-size records: 5 bytes per cell for 'I'
                // and 7 bytes per cell for 'Y'.
                byte[] bytes = ConvertHelper.HexStringToByteArray2(s);
           
                byte[] btmp = new byte[2];
                int ss;
                if (CellInfo[0]=='I') //SDCDMA基站
                {
                    for (int i = 0; i < cellCount; i++)
                    {
                        //每个基站的起始位置
                        int begin = i * 5;
                        //系统识别码 
                        Array.Copy(bytes, begin, btmp, 0, 2);
                        // The two bytes are stored high byte first; reversing them lets
                        // BitConverter read them correctly on a little-endian machine. Example:
                        // bytes 10 83 become 0x1083 = 4227.
                        Array.Reverse(btmp);
                        ushort sid = BitConverter.ToUInt16(btmp, 0);
                        //网络识别码
                        Array.Copy(bytes, begin + 2, btmp, 0, 2);
                        Array.Reverse(btmp);
                        ushort nid = BitConverter.ToUInt16(btmp, 0);
                        // The signal is the record's last byte minus 113: byte 0 gives -113 and
                        // byte 206 gives 93.
                        ss = bytes[begin + 4] - 113;
                        // The first record is the connected cell; every later one is appended to
                        // NearCell, joined by '|'.
                        if (i == 0)
                        {
                            //连接的基站格式：MCC,MNC,SID,NID,signal,例：460,0,4227,54018,-113
                            LinkCell = string.Format("{0},{1},{2},{3},{4}", "460", MNC,sid.ToString(),nid.ToString(),ss.ToString());
                        }
                        else
                        {
                            if (NearCell.Length == 0)
                            {
                                NearCell = string.Format("{0},{1},{2},{3},{4}", "460", MNC, sid.ToString(), nid.ToString(), ss.ToString());
                            }
                            else
                            {
                                NearCell = string.Format("{0}|{1},{2},{3},{4},{5}",NearCell, "460", MNC,sid.ToString(),nid.ToString(),ss.ToString());
                            }
                        }
                    }
                }
                else if (CellInfo[0]=='Y') //SDGSM基站
                {
                    //GSM的制式
                    byte[] btmp2 = new byte[4];
                    for (int i = 0; i < cellCount; i++)
                    {
                        //每个基站的起始位置
                        int begin = i * 7;
                        //系统识别码 
                        Array.Copy(bytes, begin, btmp, 0, 2);
                        Array.Reverse(btmp);
                        ushort lac = BitConverter.ToUInt16(btmp, 0);
                        //网络识别码
                        Array.Copy(bytes, begin + 2, btmp2, 0, 4);
                        Array.Reverse(btmp2);
                        uint cid = BitConverter.ToUInt32(btmp2, 0);
                        // Same signal rule as the 'I' branch, taken from the seventh byte of the
                        // record.
                        ss = bytes[begin + 6] - 113;
                        if (i == 0)
                        {
                            //连接的基站格式：MCC,MNC(0:中国移动; 1:中国联通),LAC,CID,signal,例：460,0,4227,54101,93
                            LinkCell = string.Format("{0},{1},{2},{3},{4}", "460", MNC, lac.ToString(), cid.ToString(), ss.ToString());
                        }
                        else
                        {
                            if (NearCell.Length == 0)
                            {
                                NearCell = string.Format("{0},{1},{2},{3},{4}", "460", MNC, lac.ToString(), cid.ToString(), ss.ToString());
                            }
                            else
                            {
                                NearCell = string.Format("{0}|{1},{2},{3},{4},{5}", NearCell, "460", MNC, lac.ToString(), cid.ToString(), ss.ToString());
                            }
                        }
                    }
                }
                // Reached once the loop finishes, including when the first letter matches neither
                // branch. A short byte array makes Array.Copy or the indexing throw, and the catch
                // then logs the error and returns false.
                bRet = true;
            }
            catch (Exception err)
            {
                Common.WriteLog( string.Format("{0}\r\n CellInfo={1}",err.Message,CellInfo),  "GIS");
            }
            return bRet;
        }
        //格式化接受到的WiFi数据
        //ii //这里是wifi的个数
        //ccccccccccccccc... //每个wifi的信息
        //110004f57be4ac1065ffb252c0 ，第一个是wifi的个数，后面的就是每个wifi的MAC地址，最后的c0是每个wifi的信号强度
        //MAC地址:c4 10 06 5f fb 25用两个:隔开
        //110004f57be4ac1065ffb252c0->11 0004f57be4ac1065ffb252c0
        //c010065ffb252c0->0c 10065ffb252c0
        private static string FormatGDWifiInfo(string WifiInfo)
        {
            // Skips the first character, then reads the decoded bytes as one count byte followed
            // by 7-byte records, each 6 MAC bytes and 1 signal byte. The output is "&macs="
            // followed by "aa:bb:cc:dd:ee:ff,-ss," entries joined by '|'.
            string result = "";
            try
            {
                string s = WifiInfo.Substring(1);
                byte[] bytes = ConvertHelper.HexStringToByteArray2(s);
                int wifiCount = bytes[0];  //wifi的个数
                // A zero count returns "", which GetGDMapLBSWifi treats as having no Wi-Fi data.
                if (wifiCount == 0)
                {
                    return result;
                }
                result = "&macs=";
                int setb;
                int beginb;
                byte ss;
                string mac;
                for (int i = 0; i < wifiCount; i++)
                {
                    // setb indexes the hex text, with 14 characters per record, while beginb
                    // indexes bytes, with 7 per record; each points at the start of record i.
                    setb = i * 14;
                    beginb = i * 7;//每个基站的起始位置
                    // The signal byte is 1 + i·7 + 6 = i·7 + 7, the last byte of the record after
                    // the count byte; it is written with a leading minus sign.
                    ss = bytes[beginb + 7];
                    // The MAC text is copied straight from the hex string rather than from the
                    // bytes; the +2 skips the two count characters. For record 1, setb is 14, so
                    // characters 16 to 27 supply the six pairs.
                    mac = string.Format("{0}:{1}:{2}:{3}:{4}:{5},-{6},",
                                s.Substring(setb + 2, 2),
                                s.Substring(setb + 4, 2),
                                s.Substring(setb + 6, 2),
                                s.Substring(setb + 8, 2),
                                s.Substring(setb + 10, 2),
                                s.Substring(setb + 12, 2), ss.ToString());
                    //最后一个不要 |
                    if (result.Length < 7)
                    {
                        // result stays under 7 characters only while it is still just "&macs=" (6
                        // characters), so only the first entry is added without a '|'.
                        result = string.Format("{0}{1}", result, mac);
                    }
                    else
                    {
                        result = string.Format("{0}|{1}", result, mac);
                    }
                }
            }
            catch (Exception err)
            {
                // On an exception the partly built string is logged and still returned, so the
                // request may carry only the entries parsed before the error.
                Common.WriteLog( string.Format("{0}\r\n WiFiInfo={1}",err.Message,WifiInfo), "GIS");
            }
            return result;
        }
      
        private static MPoint GetGDMapLBSWifi(string strURL)
		{
			
            // Expects a reply carrying "location":"lng,lat" and returns null on any network or
            // parse error.
            MPoint p=null;
            Stream stream = null;
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(strURL);
                req.ContentType = "application/json";
		        req.Timeout=5000;
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                stream = response.GetResponseStream();
                MemoryStream ms = new MemoryStream();
                stream.CopyTo(ms);
                byte[] bytes = ms.ToArray();
                string strR = System.Text.Encoding.UTF8.GetString(bytes);
                stream.Close();
                //高德地图{"status":"1","info":"success","location":"116.107585,40.084671"}
                int iPos = strR.IndexOf("\"location\":\"") + 12;
                // A missing key gives IndexOf −1, so iPos is 11; requiring more than 12 therefore
                // needs the key found, and at index 1 or later.
                if (iPos > 12)
                {
                    int iPos2 = strR.IndexOf("\"", iPos);
                    // The value between the quotes must be longer than three characters; a shorter
                    // value returns null without an exception.
                    if (iPos2 > iPos + 3)
                    {
                        string location = strR.Substring(iPos, iPos2 - iPos);
                        string[] locs = location.Split(',');
                        p = new MPoint();
                        p.Lng = double.Parse(locs[0]);
                        p.Lat = double.Parse(locs[1]); 
                        double Lng = 0; double Lat = 0;
                        // Coordinate.FixValue supplies offsets that are subtracted from the
                        // returned longitude and latitude before the point is returned.
                        Coordinate.FixValue(p.Lng, p.Lat, ref Lng, ref Lat);
                        p.Lng = p.Lng - Lng; 
                        p.Lat = p.Lat - Lat;
                    }
                }
            }
            catch {
                //网络或解析出错时没有位置
                p = null;
                // The stream is closed here only on failure; on success it was already closed
                // right after the body was read.
                if (stream != null)
                    stream.Close();
            }
            return p;
        }
        #region Google MAP LBS
        public static MPoint GetGoogleMapLBSWifi(string GoogleMapKey, byte NetworkType, string CellInfo, string WifiInfo)
        {
            //基站的位置信息，waln的位置信息
            if (CellInfo.Length < 8 && WifiInfo.Length<10)
            {
                // Returns null only when both strings are short; the two length limits differ (8
                // for towers, 10 for Wi-Fi).
                return null;
            }

            MPoint mp = null;
            string cellTowers = "";
            string wifiMacs = "";
            // Defaults sent when tower data is missing or unparsed: a GSM radio, country code 460
            // and network code 0.
            string radioType = "gsm";
            string carrier = "vodofo";
            string mobileCountryCode = "460";
            string mobileNetworkCode = "0";
            try
            {
               
                string RSS;
                string result;
                // Tower parsing has its own try, so a bad tower string only empties cellTowers,
                // and the Wi-Fi entries are still sent.
                if (CellInfo.Length > 14)
                {
                    try
                    {
                        int cellCount = int.Parse(CellInfo.Substring(1, 1));
                        // Characters 2–4 hold the mobile country code; it is sent as written and
                        // must be numeric for the JSON to stay valid.
                        mobileCountryCode = CellInfo.Substring(2, 3);
                        string s;
                        int len= CellInfo.Length - 7;
                        // The length of the hex tail decides whether the network code has two or
                        // three digits: with two digits the tail starts at index 7 and must be a
                        // multiple of 10 (5-byte records) or 14 (7-byte records). Example: "Y1460"
                        // plus "00" plus 14 hex characters gives a length of 14, so the code is
                        // "00".
                        if (len % 10 == 0 || len % 14 == 0)
                        {
                            mobileNetworkCode = CellInfo.Substring(5, 2);
                            s = CellInfo.Substring(7);
                        }
                        else
                        {
                            mobileNetworkCode = CellInfo.Substring(5, 3);
                            s = CellInfo.Substring(8);
                        }
                        // Parsing as short strips leading zeros: "00" becomes "0" and "011"
                        // becomes "11"; a non-numeric code throws into the tower catch.
                        mobileNetworkCode=short.Parse(mobileNetworkCode).ToString();                       
                        byte[] bytes = ConvertHelper.HexStringToByteArray2(s);
                        byte[] btmp = new byte[2];
                        int begin;
                        ushort lac;
                        string cellFormat = "{{\"cellId\":{0},\"locationAreaCode\":{1},\"mobileCountryCode\":{2},\"mobileNetworkCode\":{3}"+
                            ",\"signalStrength\":{4}}}";
                        // NetworkType 1 reads 5-byte records with a 16-bit CID; every other type
                        // reads 7-byte records with a 32-bit CID.
                        if (NetworkType == 1)   //GSM制式
                        {
                            ushort cid;
                            for (int i = 0; i < cellCount; i++)
                            {
                                begin = i * 5;
                                
                                Array.Copy(bytes, begin, btmp, 0, 2);
                                Array.Reverse(btmp);
                                lac = BitConverter.ToUInt16(btmp, 0);

                                Array.Copy(bytes, begin + 2, btmp, 0, 2);
                                Array.Reverse(btmp);
                                cid = BitConverter.ToUInt16(btmp, 0);
                               
                                // The signal text is "-" followed by the byte minus 113: byte 200
                                // gives "-87".
                                RSS = string.Format("-{0}", bytes[begin + 4] - 113);
                                if (i > 0)
                                {
                                    cellTowers += ",";
                                }
                                cellTowers += string.Format(cellFormat, cid.ToString(), lac.ToString(),mobileCountryCode, mobileNetworkCode,RSS);
                            }
                        }
                        else   //CDMA制式
                        {
                            switch (NetworkType)
                            {
                                // Radio type: 2 gives wcdma, 7 gives cdma, and 4, 5, 6 and any
                                // other non-GSM value give lte.
                                case 2: radioType = "wcdma"; break; //WCDMA
                                case 4: 
                                case 5: 
                                case 6: radioType = "lte"; break;  //SD_CDMA
                                case 7: radioType = "cdma"; break; //CDMA
                                default: radioType = "lte"; break;
                            }
                            uint cid;
                            byte[] btmp2 = new byte[4];
                            for (int i = 0; i < cellCount; i++)
                            {
                                begin = i * 7;
                                Array.Copy(bytes, begin, btmp, 0, 2);
                                Array.Reverse(btmp);
                                lac = BitConverter.ToUInt16(btmp, 0);

                                Array.Copy(bytes, begin + 2, btmp2, 0, 4);
                                Array.Reverse(btmp2);
                                cid = BitConverter.ToUInt32(btmp2, 0);

                                // The non-GSM signal subtracts 140 instead of 113: byte 200 gives
                                // "-60".
                                RSS = string.Format("-{0}", bytes[begin + 6] - 140);
                                if (i > 0)
                                {
                                    cellTowers += ",";
                                }
                                cellTowers += string.Format(cellFormat, cid.ToString(), lac.ToString(),mobileCountryCode, mobileNetworkCode,RSS);
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        cellTowers = "";
                        Common.WriteLog( string.Format("WCWorkGoogleLBS(string GoogleMapKey, byte NetworkType, string CellInfo, string WifiInfo) \r\n CellInfo={0},WifiInfo={1} Exceptiong={2}",CellInfo, WifiInfo,err.Message),"GIS");
                    }
                }
                // Uses the same Wi-Fi layout as FormatGDWifiInfo (count byte, then 6 MAC bytes and
                // 1 signal byte per record), but builds the MAC from the decoded bytes with
                // lowercase hex. Unlike the tower part it has no inner try, so a failure here
                // skips the request and returns null.
                if (WifiInfo.Length > 14)
                {
                    
                    wifiMacs = "";
                    string wifiFormat = "{{\"macAddress\":\"{0}\",\"signalStrength\":{1}}}";
                    string s = WifiInfo.Substring(1);
                    byte[] bytes = ConvertHelper.HexStringToByteArray2(s);
                    int begin;
                    int wifiCount = bytes[0];
                    //先是这个字节       
                    byte[] btmp = new byte[6];
                    string mac = "";
                    for (int i = 0; i < wifiCount; i++)
                    {
                        begin = i * 7;
                        // The signal byte is negated as an int: byte 60 becomes "-60".
                        RSS = (-bytes[begin + 7]).ToString();
                        //这个是MAC地址
                        Array.Copy(bytes, begin + 1, btmp, 0, 6);
                        mac = ByteArrayToMAC(btmp, 6);
                        if (i > 0)
                        {
                            wifiMacs += ",";
                        }
                        wifiMacs += string.Format(wifiFormat, mac, RSS);
                    }
                }
                result = "";
                string url = string.Format("https://www.googleapis.com/geolocation/v1/geolocate?key={0}",GoogleMapKey);
                // cellTowers is reused to hold the whole request body. considerIp is sent as the
                // string "false", and either array may be empty.
                cellTowers = string.Format("{{\"homeMobileCountryCode\":{0},\"homeMobileNetworkCode\":{1},\"radioType\":\"{2}\"" +
                    ",\"carrier\":\"{3}\",\"considerIp\":\"false\",\"cellTowers\":[{4}],\"wifiAccessPoints\":[{5}]}}",
                               mobileCountryCode, mobileNetworkCode, radioType, carrier, cellTowers,wifiMacs);
              
                // Common.PostUrl sends the body to the endpoint, and the reply text goes to the
                // string overload for parsing.
                result = Common.PostUrl(url, cellTowers);
                mp = GetGoogleMapLBSWifi(result);
            }
            catch (Exception err)
            {
                Common.WriteLog( string.Format("WCWorkGoogleLBS(string GoogleMapKey, byte NetworkType, string CellInfo, string WifiInfo) \r\n CellInfo={0},WifiInfo={1} Exceptiong={2}",CellInfo, WifiInfo,err.Message),"GIS");
            }
            return mp;
        }

        private static string ByteArrayToMAC(byte[] Data, int DataLength)
        {
            // Each byte becomes lowercase hex, padded to two digits, with PadRight(3, ':') adding
            // a colon; the last colon is cut off. Example: 00 04 F5 becomes "00:04:f5". A
            // DataLength of 0 makes the Substring length −1, which throws.
            StringBuilder s = new StringBuilder(DataLength * 3);
            //("X")默认大写，("x")小写
            for (int i = 0; i < DataLength; i++)
            {
                s.Append(Convert.ToString(Data[i], 16).PadLeft(2, '0').PadRight(3, ':'));
            }
            string s2 = s.ToString();
            return s2.Substring(0, s2.Length - 1);
        }

        public static MPoint GetGoogleMapLBSWifi(string strR)
        {
            MPoint p = null;
            try
            {
                string st = "";
                string et = "";
                // Looks for `"lat": ` (7 characters) and reads up to the next comma. Because a
                // missing key gives iPos 6, requiring more than 19 needs the key at index 13 or
                // later. Example: `"lat": 39.9042,` gives st = "39.9042".
                int iPos = strR.IndexOf("\"lat\": ") + 7;
                if (iPos > 19)
                {
                    int iPos2 = strR.IndexOf(",", iPos);
                    if (iPos2 > iPos + 2)
                    {
                        st = strR.Substring(iPos, iPos2 - iPos).Trim();
                    }
                }
                // Longitude is read from `"lng": ` up to the next '}', and needs the key at index
                // 21 or later; at least three characters must lie between the key and the '}'.
                iPos = strR.IndexOf("\"lng\": ") + 7;
                if (iPos > 27)
                {
                    int iPos2 = strR.IndexOf("}", iPos);
                    if (iPos2 > iPos + 2)
                    {
                        et = strR.Substring(iPos, iPos2 - iPos).Trim();
                    }
                }
                p = new MPoint();
                // If either field was not found, et or st is still empty and double.Parse throws;
                // the catch then logs and sets p back to null, so callers get null rather than a
                // zero point.
                p.Lng = double.Parse(et);
                p.Lat = double.Parse(st);
            }
            catch(Exception err)
            {
                p = null;
                Common.WriteLog( string.Format("GetGoogleMapLBSWifi(string strR) strR={0} Exception={1}",strR,err.Message),  "GIS");
            }
            return p;
        }
        #endregion
    }   
}
