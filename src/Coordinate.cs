using System;

namespace Tool
{
    /// <summary>
    /// 坐标纠偏: the offset of China's GCJ-02 map datum from WGS-84.
    /// </summary>
    public class Coordinate
    {
        private const double A = 6378245.0;               // Krasovsky 1940 semi-major axis
        private const double EE = 0.00669342162296594323; // its eccentricity squared

        /// <summary>
        /// The GCJ-02 offset at a WGS-84 point, in degrees; zero outside China.
        /// </summary>
        public static void FixValue(double lng, double lat, ref double dLng, ref double dLat)
        {
            if (lng < 72.004 || lng > 137.8347 || lat < 0.8293 || lat > 55.8271)
            {
                dLng = 0; dLat = 0;
                return;
            }
            double x = lng - 105.0, y = lat - 35.0;
            double radLat = lat / 180.0 * Math.PI;
            double magic = 1 - EE * Math.Sin(radLat) * Math.Sin(radLat);
            double sqrtMagic = Math.Sqrt(magic);
            dLat = TransformLat(x, y) * 180.0 / ((A * (1 - EE)) / (magic * sqrtMagic) * Math.PI);
            dLng = TransformLng(x, y) * 180.0 / (A / sqrtMagic * Math.Cos(radLat) * Math.PI);
        }

        /// <summary>
        /// Moves a WGS-84 point to GCJ-02.
        /// </summary>
        public static void FixCoordinate(double lon, double lat, ref double x, ref double y)
        {
            double dLng = 0, dLat = 0;
            FixValue(lon, lat, ref dLng, ref dLat);
            x = lon + dLng;
            y = lat + dLat;
        }

        private static double TransformLat(double x, double y)
        {
            double ret = -100.0 + 2.0 * x + 3.0 * y + 0.2 * y * y + 0.1 * x * y + 0.2 * Math.Sqrt(Math.Abs(x));
            ret += (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(y * Math.PI) + 40.0 * Math.Sin(y / 3.0 * Math.PI)) * 2.0 / 3.0;
            ret += (160.0 * Math.Sin(y / 12.0 * Math.PI) + 320.0 * Math.Sin(y * Math.PI / 30.0)) * 2.0 / 3.0;
            return ret;
        }

        private static double TransformLng(double x, double y)
        {
            double ret = 300.0 + x + 2.0 * y + 0.1 * x * x + 0.1 * x * y + 0.1 * Math.Sqrt(Math.Abs(x));
            ret += (20.0 * Math.Sin(6.0 * x * Math.PI) + 20.0 * Math.Sin(2.0 * x * Math.PI)) * 2.0 / 3.0;
            ret += (20.0 * Math.Sin(x * Math.PI) + 40.0 * Math.Sin(x / 3.0 * Math.PI)) * 2.0 / 3.0;
            ret += (150.0 * Math.Sin(x / 12.0 * Math.PI) + 300.0 * Math.Sin(x / 30.0 * Math.PI)) * 2.0 / 3.0;
            return ret;
        }
    }
}
