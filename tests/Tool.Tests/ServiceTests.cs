using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tool.Tests
{
    // These reach the stand-in services that stubs/run.sh starts (see stubs/places.json).
    public class ServiceTests
    {
        // Towers (LAC 4227, cells 54101 and 54102) and access points c4:10:06:5f:fb:25 and
        // 00:04:f5:7b:e4:ac of the data file; their mean position is 116.3109, 39.98345.
        private const string Wifi = "W02c410065ffb253c0004f57be4ac46";
        private const double Lng = 116.3109, Lat = 39.98345;

        private static string[] Outbox()
        {
            return File.ReadAllLines(Environment.GetEnvironmentVariable("STUB_OUTBOX"));
        }

        [Fact]
        public void SmsCheckCodeReachesTheNumber()
        {
            string code = SMS.SendSMSCheckCode("13800138000");
            Assert.Matches("^[0-9]{4}$", code);
            Assert.Contains(Outbox(), l => l.StartsWith("13800138000\t") && l.Contains("验证码:" + code) && l.EndsWith("\thttps"));
            // Sending leaves the program's settings readable for GIS.getAddr.
            Assert.Equal("TEST", System.Configuration.ConfigurationManager.AppSettings["RGCode"]);
        }

        [Fact]
        public void SmsToSeveralNumbersAndToNone()
        {
            string text = "车辆越界 " + Guid.NewGuid().ToString("N");
            Assert.StartsWith("success:", SMS.SendSMS("13800138001,13800138002", text));
            Assert.Equal(new[] { "13800138001", "13800138002" }, Outbox().Where(l => l.Contains(text)).Select(l => l.Split('\t')[0]));
            Assert.StartsWith("error:", SMS.SendSMS("", text));
        }

        [Fact]
        public void AddressOfAKnownPlaceWithDatumCorrection()
        {
            Assert.Equal("北京市海淀区中关村大街", GIS.getAddr(116.3108, 39.9831));

            double lon = 116.3975, lat = 39.9087;
            Assert.Equal("北京市东城区天安门广场", GIS.getReviseAddr(ref lon, ref lat));
            // GCJ-02 moves central Beijing about 530 m east and 140 m north.
            Assert.InRange(lon - 116.3975, 0.0058, 0.0066);
            Assert.InRange(lat - 39.9087, 0.0010, 0.0016);
        }

        [Fact]
        public void FarAddressComesFromTheMapsGeoFallback()
        {
            Assert.Equal("广州市天河区天河路附近", GIS.getAddr(110.0, 20.0));
        }

        [Fact]
        public void AmapLocatesGsmCellsAndWifiInWgs84()
        {
            // 'Y', two cells, MCC 460, MNC 00, then LAC, 4-byte cell id and signal per cell.
            GIS.MPoint p = GIS.GetGDMapLBSWifi("key", false, "Y246000" + "10830000D355AA" + "10830000D356AA", Wifi);
            Assert.InRange(GIS.GetDistanceM(Lat, Lng, p.Lat, p.Lng), 0, 5);
            Assert.Null(GIS.GetGDMapLBSWifi("key", false, "", ""));
            // A cell the service does not know: its reply has no location.
            Assert.Null(GIS.GetGDMapLBSWifi("key", false, "Y146000" + "00010000000100AA", ""));
        }

        [Fact]
        public void AmapLogsACellStringItCannotRead()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", string.Format("GIS_{0:yyyyMMdd}.log", DateTime.Now));
            GIS.MPoint p = GIS.GetGDMapLBSWifi("key", false, "Y9460001083NullNullNull", "");
            Assert.Null(p);
            Assert.Matches(new Regex(@"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d .*\r\n CellInfo=Y9460001083NullNullNull"), File.ReadAllText(log));
        }

        [Fact]
        public void GoogleGeolocationOverHttps()
        {
            // NetworkType 1: GSM cells of LAC, 2-byte cell id and signal.
            GIS.MPoint p = GIS.GetGoogleMapLBSWifi("key", 1, "Y246000" + "1083D355AA" + "1083D356AA", Wifi);
            Assert.Equal(Lng, p.Lng, 6);
            Assert.Equal(Lat, p.Lat, 6);
            Assert.Null(GIS.GetGoogleMapLBSWifi("key", 1, "Y246000" + "0001000100AA", "W01aabbccddeeff3c"));
        }

        [Fact]
        public void OlderGoogleCellLookups()
        {
            Assert.Contains("\"latitude\":39.983000", GIS.CellIDtoGPS("54101", "4227", "false"));

            double lat = 0, lon = 0;
            GIS.GetGeocode(54102, 4227, ref lat, ref lon);
            Assert.Equal(39.984, lat, 6);
            Assert.Equal(116.312, lon, 6);
        }
    }
}
