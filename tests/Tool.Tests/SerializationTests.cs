using System;
using System.Data;
using Xunit;

namespace Tool.Tests
{
    public class SerializationTests
    {
        [Serializable]
        public struct Fix
        {
            public int Id;
            public double Lng;
            public string Name;
        }

        [Fact]
        public void StructRoundTrip()
        {
            Fix fix = new Fix { Id = 7, Lng = 116.3975, Name = "天安门" };
            Fix back = Serialization.BytesToStruct(new Fix(), Serialization.StructToBytes(fix));
            Assert.Equal(fix, back);
            Assert.Throws<Exception>(() => Serialization.BytesToStruct(new Fix(), new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void DataSetRoundTripThroughDeflate()
        {
            DataSet ds = new DataSet("Track");
            DataTable table = ds.Tables.Add("Fix");
            table.Columns.Add("Sim", typeof(string));
            table.Columns.Add("Speed", typeof(int));
            table.Rows.Add("13800138000", 60);
            table.Rows.Add("13800138001", 0);

            DataSet back = Serialization.Bytes2DataSet(Serialization.DataSet2Bytes(ds));
            Assert.Equal(2, back.Tables["Fix"].Rows.Count);
            Assert.Equal(typeof(int), back.Tables["Fix"].Columns["Speed"].DataType);
            Assert.Equal("13800138001", back.Tables["Fix"].Rows[1]["Sim"]);
            Assert.Null(Serialization.Bytes2DataSet(new byte[] { 1, 2, 3 }));
        }
    }
}
