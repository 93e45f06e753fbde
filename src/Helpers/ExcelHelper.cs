/*
 * Moves data between ADO.NET DataTables and Excel or CSV files through Aspose.Cells. The writers
 * load the workbook when the file exists or start a new one, then replace a named sheet or append
 * a row before saving over the same path. The readers pick a load format from the file extension
 * and export sheet cells into DataTables. Most methods catch exceptions, print the message to the
 * console and return a default value instead of throwing; the list reader does not.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Aspose.Cells;

namespace Zenrozo.Microseismic.BaseLib.Helpers
{
    public class ExcelHelper
    {
        /// <summary>
        /// DataTable导出到Excel文件
        /// </summary>
        /// <param name="data">数据源</param>
        /// <param name="fileName">文件名</param>
        /// <param name="sheetName">sheet的名称</param>
        /// <param name="isColumnNameWritten">列名是否写入</param>
        /// <param name="convertStringToNumber">是否将字符串转换为数字</param>
        public static int DataTableToExcel(DataTable data, string fileName, string sheetName, bool isColumnNameWritten, bool convertStringToNumber)
        {
            // Stays -1 when sheetName is null or when an exception is thrown before the import, so
            // callers can treat -1 as "nothing written".
            int rowIndex = -1;
            try
            {
              
                Workbook workbook;
                Worksheet sheet = null;
                // Existing workbooks are reopened so that other sheets in the file survive the
                // save.
                if (File.Exists(fileName))
                    workbook = new Workbook(fileName);
                else
                    workbook = new Workbook();
                if (sheetName != null)
                {
                    // A new workbook's empty default "Sheet1" is removed; an existing file keeps
                    // its Sheet1. The target sheet is then recreated, so earlier content and
                    // formatting on it are lost.
                    if (!File.Exists(fileName))
                        workbook.Worksheets.RemoveAt("Sheet1");
                    workbook.Worksheets.RemoveAt(sheetName);
                    sheet = workbook.Worksheets.Add(sheetName);
                }

                // With a null sheetName no sheet is created, so nothing is imported or saved.
                if (sheet != null)
                {
                    //清空Sheet
                    sheet.Cells.Clear();
                    //填充列名和表数据
                    rowIndex = sheet.Cells.ImportDataTable(data, isColumnNameWritten, 0, 0, false, convertStringToNumber);
                    // Saving to the same path overwrites the file with the whole workbook, other
                    // sheets included.
                    workbook.Save(fileName);
         
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return rowIndex;
        }
        /// <summary>
        /// DataTable导出到Excel文件
        /// </summary>
        /// <param name="data">数据源</param>
        /// <param name="fileName">文件名</param>
        /// <param name="sheetName">sheet的名称</param>
        /// <param name="isColumnNameWritten">列名是否写入</param>
        public static int DataTableToExcel(DataTable data, string fileName, string sheetName, bool isColumnNameWritten)
        {
            // Same flow as the overload above, except that it passes no string-to-number option to
            // the import.
            int rowIndex = -1;
            try
            {

                Workbook workbook;
                Worksheet sheet = null;
                if (File.Exists(fileName))
                    workbook = new Workbook(fileName);
                else
                    workbook = new Workbook();
                if (sheetName != null)
                {
                    // On a new workbook the default first sheet is dropped so that only the named
                    // sheet remains.
                    if (!File.Exists(fileName))
                        workbook.Worksheets.RemoveAt("Sheet1");
                    workbook.Worksheets.RemoveAt(sheetName);
                    sheet = workbook.Worksheets.Add(sheetName);
                }

                if (sheet != null)
                {
                    //清空Sheet
                    sheet.Cells.Clear();
                     //填充列名和表数据
                rowIndex=sheet.Cells.ImportDataTable(data, isColumnNameWritten, 0, 0,false);
                    workbook.Save(fileName);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return rowIndex;
        }
        /// <summary>
        /// Excel 追加写入 一行
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="fileName"></param>
        /// <param name="sheetName"></param>
        public static void AddOneRowToExcel(DataRow dataRow, string fileName, string sheetName)
        {
            try
            {
                Workbook workbook;
                if (File.Exists(fileName))
                    workbook = new Workbook(fileName);
                else
                    workbook = new Workbook();
                Worksheet worksheet = null;
                // A null sheetName falls back to the first worksheet of the file or of the new
                // workbook.
                if (sheetName == null)
                {
                    worksheet = workbook.Worksheets[0];
                }
                else
                {
                    worksheet = workbook.Worksheets[sheetName];
                }
                // When no worksheet is found, the row is not written and the file is not saved.
                if (worksheet != null)
                {
                    // The row goes one below the last row holding data; if data ends at row index
                    // 4, it lands at index 5, and on an empty sheet MaxDataRow is -1, so it lands
                    // at row 0.
                    worksheet.Cells.ImportDataRow(dataRow, worksheet.Cells.MaxDataRow + 1, 0);
                    workbook.Save(fileName);
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }


        /// <summary>
        /// Returns one DataTable per worksheet, each named after its sheet, with every cell read as
        /// text.
        /// </summary>
        public static List<DataTable> ExcelToDataTable(string fileName, bool isFirstRowColumnName)
        {
            DataTable dt = new DataTable();
            List<DataTable> lstDt = new List<DataTable>();
            Workbook workbook = null;
            FileInfo fi = new FileInfo(fileName);
            // The extension check is case-insensitive; any extension other than .xlsx, .xls or
            // .csv leaves workbook null and yields an empty list.
            if (fi.Extension.ToLower().Equals(".xlsx"))//增加Excel表格的兼容性
                workbook = new Workbook(fileName, new LoadOptions(LoadFormat.Xlsx));
            else if (fi.Extension.ToLower().Equals(".xls"))
                workbook = new Workbook(fileName, new LoadOptions(LoadFormat.Excel97To2003));
            else if (fi.Extension.ToLower().Equals(".csv"))
            {
                workbook = new Workbook(fileName, new LoadOptions(LoadFormat.CSV));
            }
            if (workbook != null)
            {
                Worksheet sheet = null;

                if (workbook.Worksheets.Count > 0)
                {
                    // Load and export errors are not caught here and propagate to the caller.
                    for (int i= 0; i < workbook.Worksheets.Count; i++)
                    { 
                           sheet = workbook.Worksheets[i];

                        // The range covers rows 0 to MaxRow and columns 0 to MaxColumn inclusive;
                        // a sheet with MaxRow 9 exports 10 rows, or 9 data rows when the first row
                        // supplies the column names.
                        dt = sheet.Cells.ExportDataTableAsString(0, 0, sheet.Cells.MaxRow + 1, sheet.Cells.MaxColumn + 1, isFirstRowColumnName);

                        dt.TableName = sheet.Name;
                        lstDt.Add(dt);


                    }
                        return lstDt;
                }
            }
            else
            {
                return lstDt;
            }
            return lstDt;
        }

        /// <summary>
        /// Reads a single sheet, by name or the first one when sheetName is null, into a DataTable;
        /// unlike the list reader it accepts only .xlsx and .xls and exports typed values rather
        /// than strings.
        /// </summary>
        public static DataTable ExcelToDataTable(string fileName, string sheetName, bool isFirstRowColumnName)
        {
            DataTable dt = new DataTable();

            try
            {
                Workbook workbook = null;
                FileInfo fi = new FileInfo(fileName);

                if (fi.Extension.ToLower().Equals(".xlsx"))//增加Excel表格的兼容性
                    workbook = new Workbook(fileName, new LoadOptions(LoadFormat.Xlsx));
                else if (fi.Extension.ToLower().Equals(".xls"))
                    workbook = new Workbook(fileName, new LoadOptions(LoadFormat.Excel97To2003));
                if (workbook != null)
                {
                    Worksheet sheet = null;
                    if (sheetName != null)
                    {
                        // When no sheet has this name, sheet is null and the empty table is
                        // returned.
                        sheet = workbook.Worksheets[sheetName];
                    }
                    else
                    {
                        sheet = workbook.Worksheets[0];
                    }
                    if (sheet != null)
                    {
                        dt = sheet.Cells.ExportDataTable(0, 0, sheet.Cells.MaxRow + 1, sheet.Cells.MaxColumn + 1, isFirstRowColumnName);
                        return dt;
                    }
                }
                else
                {
                    return dt;
                }
            }
            catch (Exception e)
            {
                // Failures are only printed, so an empty DataTable can mean an unsupported
                // extension, a missing sheet or a load error.
                Console.WriteLine(e.Message);
            }
            return dt;
        }
    }
}
