/*
 * Round-trips small DataTables through ExcelHelper's export, append and import calls for .xlsx,
 * .xls and .csv files. Each test starts from an unused path from EventFileTests.NewFile, writes
 * one or more sheets, reads them back and compares sheet names, column names and cell values. The
 * tests also cover the failure cases: an empty table, an unknown sheet name and a file that is not
 * a workbook.
 */
using System.Data;
using System.IO;
using System.Linq;
using Xunit;
using Zenrozo.Microseismic.BaseLib.Helpers;

namespace Zenrozo.Microseismic.BaseLib.Tests
{
    public class ExcelHelperTests
    {
        /// <summary>
        /// Builds a table with an int EventID column and a string ML column. When called with no
        /// rows it gives the empty table used for the -1 case.
        /// </summary>
        private static DataTable Table(params object[][] rows)
        {
            var table = new DataTable();
            table.Columns.Add("EventID", typeof(int));
            table.Columns.Add("ML", typeof(string));
            foreach (var row in rows)
            {
                table.Rows.Add(row);
            }

            return table;
        }

        [Theory]
        [InlineData(".xlsx")]
        [InlineData(".xls")]
        public void ExportKeepsOtherSheetsAndAppendsRows(string extension)
        {
            string fn = EventFileTests.NewFile(extension);
            // The path does not exist yet, so this call creates the file. The return value is the
            // one data row written.
            Assert.Equal(1, ExcelHelper.DataTableToExcel(Table(new object[] { 9, "x" }), fn, "Sheet1", true));
            Assert.Equal(2, ExcelHelper.DataTableToExcel(Table(new object[] { 1, "-1.5" }, new object[] { 2, "0.25" }), fn, "Events", true));
            // The row is appended after the last row of Events, so Events ends up with three data
            // rows.
            ExcelHelper.AddOneRowToExcel(Table(new object[] { 3, "-2" }).Rows[0], fn, "Events");

            var tables = ExcelHelper.ExcelToDataTable(fn, true);
            // The sheets come back in the order they were written.
            Assert.Equal(new[] { "Sheet1", "Events" }, tables.Select(t => t.TableName));
            DataTable events = tables[1];
            Assert.Equal(new[] { "EventID", "ML" }, events.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "1|-1.5", "2|0.25", "3|-2" }, events.Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1]));

            // Rewriting a sheet replaces only that sheet; an existing Sheet1 with data stays.
            Assert.Equal(1, ExcelHelper.DataTableToExcel(Table(new object[] { 5, "1" }), fn, "Events", false, false));
            // The sheet was rewritten with false as the fourth argument and read back with false.
            // The single row is therefore data, and the EventID ints come back in a double column
            // as 5.0.
            DataTable typed = ExcelHelper.ExcelToDataTable(fn, "Events", false);
            Assert.Equal(typeof(double), typed.Columns[0].DataType);
            Assert.Equal(5.0, typed.Rows.Cast<DataRow>().Single()[0]);
            // Rewriting Events left the earlier Sheet1 data untouched.
            Assert.Equal("x", ExcelHelper.ExcelToDataTable(fn, "Sheet1", true).Rows[0]["ML"]);
        }

        [Fact]
        public void ConvertStringToNumberWritesNumberCells()
        {
            string fn = EventFileTests.NewFile(".xlsx");
            // With the last argument true, the string "-1.5" is stored as a number and read back
            // as the double -1.5. With false it stays the text "-1.5".
            Assert.Equal(1, ExcelHelper.DataTableToExcel(Table(new object[] { 1, "-1.5" }), fn, "Events", true, true));
            Assert.Equal(-1.5, ExcelHelper.ExcelToDataTable(fn, "Events", true).Rows[0]["ML"]);
            Assert.Equal(1, ExcelHelper.DataTableToExcel(Table(new object[] { 1, "-1.5" }), fn, "Events", true, false));
            Assert.Equal("-1.5", ExcelHelper.ExcelToDataTable(fn, null, true).Rows[0]["ML"]);
        }

        [Fact]
        public void SheetAndFileErrorPaths()
        {
            string fn = EventFileTests.NewFile(".xlsx");
            // An empty table returns -1 from both overloads, and no file is created.
            Assert.Equal(-1, ExcelHelper.DataTableToExcel(Table(), fn, null, true));
            Assert.Equal(-1, ExcelHelper.DataTableToExcel(Table(), fn, null, true, true));
            Assert.False(File.Exists(fn));

            ExcelHelper.DataTableToExcel(Table(new object[] { 1, "a" }), fn, "Events", true);
            // Appending to a sheet that does not exist adds nothing anywhere. Reading that sheet
            // gives a table with no columns.
            ExcelHelper.AddOneRowToExcel(Table(new object[] { 2, "b" }).Rows[0], fn, "Missing");
            Assert.Single(ExcelHelper.ExcelToDataTable(fn, "Events", true).Rows);
            Assert.Empty(ExcelHelper.ExcelToDataTable(fn, "Missing", true).Columns);

            // A file that is not a workbook gives an empty list rather than an exception.
            Assert.Empty(ExcelHelper.ExcelToDataTable(EventFileTests.NewFile(".txt", "a,b"), true));
        }

        [Fact]
        public void CsvImportGivesOneStringTable()
        {
            // The upper-case .CSV extension is still loaded as CSV. The table is named after the
            // file without its extension, and every column is a string column.
            string fn = EventFileTests.NewFile(".CSV", "EventID,ML", "1,-1.5", "2,0.25");
            var table = ExcelHelper.ExcelToDataTable(fn, true).Single();
            Assert.Equal(Path.GetFileNameWithoutExtension(fn), table.TableName);
            Assert.Equal(new[] { "1|-1.5", "2|0.25" }, table.Rows.Cast<DataRow>().Select(r => r["EventID"] + "|" + r["ML"]));
            Assert.Equal(typeof(string), table.Columns[0].DataType);
            Assert.Empty(ExcelHelper.ExcelToDataTable(fn, null, true).Columns);
        }
    }
}
