using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace Tool.Tests
{
    public class GisTests
    {
        private static GIS.Point P(double lng, double lat, double radius)
        {
            return new GIS.Point { Lng = lng, Lat = lat, Radius = radius };
        }

        [Fact]
        public void DistanceOfOneDegreeOnTheEquator()
        {
            // pi * 6378.137 km / 180 = 111.31949 km
            Assert.Equal(111.3195, GIS.GetDistance(0, 0, 1, 0));
            Assert.Equal(111319.4908, GIS.GetDistanceM(0, 0, 0, 1), 4);
        }

        [Fact]
        public void HeadingAsCompassWord()
        {
            Assert.Equal("向北", GIS.getDirectName(0));
            Assert.Equal("东北", GIS.getDirectName(45));
            Assert.Equal("向东", GIS.getDirectName(112));
            Assert.Equal("东南", GIS.getDirectName(113));
            Assert.Equal("西南", GIS.getDirectName(225));
            Assert.Equal("西北", GIS.getDirectName(337));
            Assert.Equal("向北", GIS.getDirectName(338));
            Assert.Equal("向北", GIS.getDirectName(400));
        }

        [Fact]
        public void CenterOfTwoCirclesSitsAtTheRadiusRatio()
        {
            double[] center = new double[2];
            GIS.CenterOfCircle2(ref center, 116.0, 39.0, 100, 116.4, 39.8, 300);
            Assert.Equal(116.1, center[0], 9);
            Assert.Equal(39.2, center[1], 9);

            GIS.Point p = GIS.CenterOfPoints(new List<GIS.Point> { P(116.0, 39.0, 100), P(116.4, 39.8, 300) });
            Assert.Equal(116.1, p.Lng, 9);
            Assert.Equal(100, p.Radius);
            Assert.Null(GIS.CenterOfPoints(new List<GIS.Point>()));
        }

        [Fact]
        public void ThreeCirclesMeetAtTheCentroidInEitherOrder()
        {
            double[] a = new double[2], b = new double[2];
            GIS.CenterOfCircle3(ref a, 116.300, 39.900, 1000, 116.310, 39.900, 1000, 116.305, 39.908, 1000);
            GIS.CenterOfCircle3(ref b, 116.310, 39.900, 1000, 116.300, 39.900, 1000, 116.305, 39.908, 1000);
            Assert.Equal(116.305, a[0], 5);
            Assert.Equal(39.90267, a[1], 5);
            Assert.Equal(116.305, b[0], 5);
            Assert.Equal(39.90267, b[1], 5);
        }

        [Fact]
        public void FilteredThirdPointLeavesRadiusOfTheTwoKept()
        {
            // The far second point is dropped; the radius is half of 500 - 100.
            GIS.Point p = GIS.CenterOfPoints(new List<GIS.Point> { P(116.300, 39.90, 100), P(116.400, 39.90, 100), P(116.301, 39.90, 500) });
            Assert.Equal(200, p.Radius);
            Assert.Equal(116.300 + 0.001 / 6, p.Lng, 9);
        }

        [Fact]
        public void CellAndWifiPreferWifiNearTheTowers()
        {
            List<GIS.Point> cells = new List<GIS.Point> { P(116.310, 39.983, 500), P(116.312, 39.984, 500) };
            List<GIS.Point> near = new List<GIS.Point> { P(116.3106, 39.9836, 50), P(116.3110, 39.9832, 150), P(117.0, 39.0, 50) };
            short type = -1;

            GIS.Point p = GIS.CenterForCellAndWifi(cells, near, ref type);
            Assert.Equal(1, type);
            Assert.Equal(116.3106 + 0.0004 * 0.25, p.Lng, 9);

            p = GIS.CenterForCellAndWifi(cells, null, ref type);
            Assert.Equal(2, type);
            Assert.Equal(116.311, p.Lng, 9);
        }

        [Fact]
        public void WifiAloneDecidesWithNoTowers()
        {
            short type = -1;
            GIS.Point p = GIS.CenterForCellAndWifi(null, new List<GIS.Point> { P(116.3106, 39.9836, 50), P(116.3110, 39.9832, 150) }, ref type);
            Assert.Equal(1, type);
            Assert.Equal(116.3107, p.Lng, 9);
            Assert.Equal(50, p.Radius);

            Assert.Null(GIS.CenterForCellAndWifi(null, new List<GIS.Point>(), ref type));
            Assert.Equal(0, type);
        }

        [Fact]
        public void SquareFenceHoldsInsidePointOnly()
        {
            GIS.EFPolygon fence = new GIS.EFPolygon
            {
                EFName = "square", MinLon = 116.0, MaxLon = 117.0, MinLat = 39.0, MaxLat = 40.0,
                arrayPoints = new[] { new PointF(116f, 39f), new PointF(117f, 39f), new PointF(117f, 40f), new PointF(116f, 40f) },
            };
            Assert.True(GIS.InPoly(116.5, 39.5, fence));
            Assert.False(GIS.InPoly(117.5, 39.5, fence));
            Assert.False(GIS.InPoly(116.5, 40.5, fence));
            Assert.False(GIS.Contains(fence.arrayPoints, new PointF(116f, 39f)));
        }
    }
}
