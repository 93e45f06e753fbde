/*  Stand-in for Aspose.Cells (a paid package that can't be had here): only what ExcelHelper calls.
    The cells are held in memory; .xlsx and .xls files are read and written by NPOI, .csv is read as plain text.  */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Aspose.Cells
{
    /// <summary>
    /// 文件格式
    /// </summary>
    public enum LoadFormat { Xlsx, Excel97To2003, CSV }

    /// <summary>
    /// 打开选项
    /// </summary>
    public class LoadOptions
    {
        public LoadOptions(LoadFormat loadFormat)
        {
            LoadFormat = loadFormat;
        }

        /// <summary>
        /// 文件格式
        /// </summary>
        public LoadFormat LoadFormat { get; }
    }

    /// <summary>
    /// 工作簿
    /// </summary>
    public class Workbook
    {
        /// <summary>
        /// 工作表
        /// </summary>
        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();

        /// <summary>
        /// 新工作簿，含一个空的 Sheet1
        /// </summary>
        public Workbook()
        {
            Worksheets.Add("Sheet1");
        }

        /// <summary>
        /// 打开 .xlsx 或 .xls 文件
        /// </summary>
        public Workbook(string file) : this(file, new LoadOptions(LoadFormat.Xlsx))
        {
        }

        /// <summary>
        /// 打开文件：CSV 读成一个工作表，一个字段一个单元格；其余由 NPOI 按文件内容读取
        /// </summary>
        public Workbook(string file, LoadOptions loadOptions)
        {
            if (loadOptions.LoadFormat == LoadFormat.CSV)
            {
                Cells cells = Worksheets.Add(Path.GetFileNameWithoutExtension(file)).Cells;
                string[] lines = File.ReadAllLines(file);
                for (int r = 0; r < lines.Length; r++)
                {
                    // Each line is split on every comma, so a quoted field that holds a comma is
                    // cut apart and keeps its quote marks. Aspose.Cells instead parses CSV
                    // quoting.
                    cells.ImportValues(lines[r].Split(','), r, 0, false);
                }
                return;
            }

            using (FileStream stream = File.OpenRead(file))
            {
                IWorkbook book = WorkbookFactory.Create(stream);
                for (int i = 0; i < book.NumberOfSheets; i++)
                {
                    ISheet sheet = book.GetSheetAt(i);
                    Cells cells = Worksheets.Add(sheet.SheetName).Cells;
                    foreach (IRow row in sheet)
                    {
                        foreach (ICell cell in row.Cells)
                        {
                            cells.Set(cell.RowIndex, cell.ColumnIndex, ValueOf(cell, cell.CellType));
                        }
                    }
                }
            }
        }

        private static object ValueOf(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric: return cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                case CellType.Formula: return ValueOf(cell, cell.CachedFormulaResultType);
                default: return null;
            }
        }

        /// <summary>
        /// 保存全部工作表：.xls 为 Excel 97-2003，其余为 .xlsx
        /// </summary>
        public void Save(string file)
        {
            // Only a .xls extension selects the 97-2003 format, and any other extension, .csv
            // included, is written as .xlsx. Aspose.Cells chooses the save format from the
            // extension.
            IWorkbook book = Path.GetExtension(file).ToLower() == ".xls" ? new HSSFWorkbook() : new XSSFWorkbook();
            for (int i = 0; i < Worksheets.Count; i++)
            {
                ISheet sheet = book.CreateSheet(Worksheets[i].Name);
                List<List<object>> rows = Worksheets[i].Cells.rows;
                for (int r = 0; r < rows.Count; r++)
                {
                    IRow row = sheet.CreateRow(r);
                    for (int c = 0; c < rows[r].Count; c++)
                    {
                        switch (rows[r][c])
                        {
                            case double d: row.CreateCell(c).SetCellValue(d); break;
                            case bool b: row.CreateCell(c).SetCellValue(b); break;
                            case string s: row.CreateCell(c).SetCellValue(s); break;
                        }
                    }
                }
            }

            using (FileStream stream = File.Create(file))
            {
                book.Write(stream);
            }
        }
    }

    /// <summary>
    /// 工作表集合
    /// </summary>
    public class WorksheetCollection
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        public int Count => sheets.Count;

        public Worksheet this[int index] => sheets[index];

        /// <summary>
        /// 按名称取工作表，没有时为 null
        /// </summary>
        public Worksheet this[string sheetName] =>
            sheets.Find(s => string.Equals(s.Name, sheetName, StringComparison.OrdinalIgnoreCase));

        public Worksheet Add(string sheetName)
        {
            Worksheet sheet = new Worksheet { Name = sheetName };
            sheets.Add(sheet);
            return sheet;
        }

        /// <summary>
        /// 按名称删除工作表，没有时不做任何事
        /// </summary>
        public void RemoveAt(string sheetName)
        {
            sheets.Remove(this[sheetName]);
        }
    }

    /// <summary>
    /// 工作表
    /// </summary>
    public class Worksheet
    {
        public string Name { get; set; }

        public Cells Cells { get; } = new Cells();
    }

    /// <summary>
    /// 单元格：数字存为 double，另有 bool 和 string；行号、列号从 0 开始
    /// </summary>
    public class Cells
    {
        internal readonly List<List<object>> rows = new List<List<object>>();

        /// <summary>
        /// 最后一个有数据的行，空表为 -1
        /// </summary>
        public int MaxDataRow => rows.Count - 1;

        /// <summary>
        /// In this stub MaxRow is the same as MaxDataRow. In Aspose.Cells, MaxRow also counts rows
        /// that hold only formatting.
        /// </summary>
        public int MaxRow => MaxDataRow;

        /// <summary>
        /// 最后一个有数据的列，空表为 -1
        /// </summary>
        public int MaxColumn => rows.Count == 0 ? -1 : rows.Max(r => r.Count) - 1;

        public void Clear()
        {
            rows.Clear();
        }

        public int ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn, bool insertRows)
        {
            return ImportDataTable(dataTable, isFieldNameShown, firstRow, firstColumn, insertRows, false);
        }

        /// <summary>
        /// 写入表（可带列名），返回写入的数据行数；convertStringToNumber 时能解析为数字的字符串写成数字
        /// </summary>
        public int ImportDataTable(DataTable dataTable, bool isFieldNameShown, int firstRow, int firstColumn, bool insertRows, bool convertStringToNumber)
        {
            int count = dataTable.Rows.Count + (isFieldNameShown ? 1 : 0);
            if (insertRows && firstRow < rows.Count)
            {
                rows.InsertRange(firstRow, Enumerable.Range(0, count).Select(i => new List<object>()));
            }

            int row = firstRow;
            if (isFieldNameShown)
            {
                ImportValues(dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray(), row++, firstColumn, false);
            }

            foreach (DataRow dataRow in dataTable.Rows)
            {
                ImportValues(dataRow.ItemArray, row++, firstColumn, convertStringToNumber);
            }

            return dataTable.Rows.Count;
        }

        public void ImportDataRow(DataRow row, int firstRow, int firstColumn)
        {
            ImportValues(row.ItemArray, firstRow, firstColumn, false);
        }

        internal void ImportValues(object[] values, int row, int firstColumn, bool convertStringToNumber)
        {
            for (int c = 0; c < values.Length; c++)
            {
                object value = values[c];
                if (convertStringToNumber && value is string s &&
                    double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                {
                    value = d;
                }

                Set(row, firstColumn + c, value);
            }
        }

        internal void Set(int row, int column, object value)
        {
            if (value == null || value is DBNull)
            {
                return;
            }

            while (rows.Count <= row)
            {
                rows.Add(new List<object>());
            }

            while (rows[row].Count <= column)
            {
                rows[row].Add(null);
            }

            // Values that are not strings, booleans or numbers, such as DateTime, are stored here
            // as invariant-culture strings. Aspose.Cells keeps a DateTime as a date value.
            rows[row][column] = value switch
            {
                string or bool or double => value,
                sbyte or byte or short or ushort or int or uint or long or ulong or float or decimal =>
                    Convert.ToDouble(value, CultureInfo.InvariantCulture),
                _ => Convert.ToString(value, CultureInfo.InvariantCulture)
            };
        }

        private object Get(int row, int column)
        {
            return row < rows.Count && column < rows[row].Count ? rows[row][column] : null;
        }

        /// <summary>
        /// 导出为表，只含数字的列为 double 列，其余为字符串列
        /// </summary>
        public DataTable ExportDataTable(int firstRow, int firstColumn, int totalRows, int totalColumns, bool exportColumnName)
        {
            return Export(firstRow, firstColumn, totalRows, totalColumns, exportColumnName, false);
        }

        /// <summary>
        /// 导出为全是字符串列的表
        /// </summary>
        public DataTable ExportDataTableAsString(int firstRow, int firstColumn, int totalRows, int totalColumns, bool exportColumnName)
        {
            return Export(firstRow, firstColumn, totalRows, totalColumns, exportColumnName, true);
        }

        private DataTable Export(int firstRow, int firstColumn, int totalRows, int totalColumns, bool exportColumnName, bool asString)
        {
            DataTable table = new DataTable();
            int dataRow = exportColumnName ? firstRow + 1 : firstRow;
            IEnumerable<int> dataRows = Enumerable.Range(dataRow, Math.Max(0, firstRow + totalRows - dataRow));
            for (int c = firstColumn; c < firstColumn + totalColumns; c++)
            {
                List<object> values = dataRows.Select(r => Get(r, c)).Where(v => v != null).ToList();
                bool numbers = !asString && values.Count > 0 && values.All(v => v is double);
                string name = exportColumnName ? Convert.ToString(Get(firstRow, c), CultureInfo.InvariantCulture) : null;
                table.Columns.Add(name, numbers ? typeof(double) : typeof(string));
            }

            foreach (int r in dataRows)
            {
                table.Rows.Add(Enumerable.Range(0, totalColumns).Select(i =>
                {
                    object value = Get(r, firstColumn + i);
                    if (value == null)
                    {
                        return DBNull.Value;
                    }

                    return table.Columns[i].DataType == typeof(double) ? value : Convert.ToString(value, CultureInfo.InvariantCulture);
                }).ToArray());
            }

            return table;
        }
    }
}
