/*
 * Checks DataOperate.ConvertData, which turns the entries between SimWebLink:START and
 * SimWebLink:STOP into one table row each.
 */
using System.Data;
using SimWebLinkWeb;
using Xunit;

namespace SimWebLink.Tests
{
    public class DataOperateTests
    {
        [Fact]
        public void ConvertData_ReadsTheEntriesOfSeveralSignalsBetweenTheMarkers()
        {
            DataTable data = DataOperate.ConvertData("SimWebLink:START 1:0:0:0; 1:0:1:2.5; 1:1:0:1; 2:1:1:-3 SimWebLink:STOP");
            Assert.Equal(4, data.Rows.Count);
            // Entry 1:0:1:2.5 gives two integers and two doubles: 1, 0, 1.0, 2.5.
            Assert.Equal(new object[] { 1, 0, 1.0, 2.5 }, data.Rows[1].ItemArray);
            Assert.Equal(new object[] { 2, 1, 1.0, -3.0 }, data.Rows[3].ItemArray);
        }

        [Fact]
        public void ConvertData_SkipsBlankEntries()
        {
            // Empty or whitespace-only entries between semicolons add no rows.
            Assert.Equal(2, DataOperate.ConvertData("SimWebLink:START 1:0:0:0;; ;\r\n 1:0:1:2; SimWebLink:STOP").Rows.Count);
            Assert.Equal(0, DataOperate.ConvertData("").Rows.Count);
        }
    }
}
