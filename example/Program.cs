/*
 * Reads an event file named by the first command-line argument, prints each event's time,
 * magnitude and energy, prints how many events fall in each 60-second window, and saves the events
 * to an Excel sheet. A DataTable is built first. It gets one row per event and is handed to
 * ExcelHelper only after every event has been added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Zenrozo.Microseismic.BaseLib.Entitys;
using Zenrozo.Microseismic.BaseLib.Helpers;

namespace Zenrozo.Microseismic.BaseLib.Example
{
    /// <summary>
    /// 示例：读事件文件，输出每个事件的能量和每分钟事件数，再导出到 events.xlsx
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            // The event file path must be passed as the first argument.
            List<MmEventEntity> events = CommonFunc.ReadEventData(args[0], 1, 1);
            var table = new DataTable();
            foreach (var name in new[] { "Time", "X", "Y", "Z", "ML", "Energy" })
            {
                table.Columns.Add(name, name == "Time" ? typeof(string) : typeof(double));
            }

            foreach (var e in events)
            {
                double energy = MsEventHelper.GetEnergy(e.ML);
                // The seconds and milliseconds are joined with a three-digit millisecond part, so
                // Second 61 and Millisecond 5 print as "61.005". Because of this the Time column
                // is typed as string.
                string time = $"{e.Second}.{e.Millisecond:D3}";
                Console.WriteLine($"{time}s  ML {e.ML:0.00}  energy {energy}");
                table.Rows.Add(time, e.X, e.Y, e.Z, e.ML, energy);
            }

            // Window i in the list is printed as minute i + 1.
            List<int> amounts = CommonFunc.StatEventsAmount(events, 60);
            for (int i = 0; i < amounts.Count; i++)
            {
                Console.WriteLine($"minute {i + 1}: {amounts[i]} events");
            }

            // The count returned is the number of data rows written. ExcelHelperTests shows -1 for
            // a table with no rows.
            int rows = ExcelHelper.DataTableToExcel(table, "events.xlsx", "Events", true);
            Console.WriteLine($"events.xlsx: {rows} rows");
        }
    }
}
