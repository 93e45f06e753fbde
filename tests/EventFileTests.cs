/*
 * Checks the event-file readers and writer in CommonFunc, its per-window event counts, its layer
 * table export, and the simulated events from EventLocationVir. Each test writes its input through
 * NewFile into a fresh temporary file and then asserts on the parsed MmEventEntity fields. The
 * asserts pin down the tab-separated line layout: X, Y, Z, time in seconds, layer ID, moni ID,
 * horizontal error, vertical error, a fourth value, ML, then any station:polarity pairs.
 * ExcelHelperTests also uses NewFile to get unused paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zenrozo.Microseismic.BaseLib.Entitys;
using Zenrozo.Microseismic.BaseLib.Helpers;
using Zenrozo.Microseismic.BaseLib.Models;

namespace Zenrozo.Microseismic.BaseLib.Tests
{
    public class EventFileTests
    {
        /// <summary>
        /// The GUID makes each path unique. The file is written only when lines are given, so a
        /// call with no lines returns a path that does not exist yet. Later tests rely on this to
        /// check whether a writer created the file.
        /// </summary>
        internal static string NewFile(string extension, params string[] lines)
        {
            string fn = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            if (lines.Length > 0)
            {
                File.WriteAllLines(fn, lines);
            }

            return fn;
        }

        /// <summary>
        /// Sixteen stations named "1" to "16" with "5" as the standard channel. SimulatedEvents
        /// expects that channel to come first in SN.
        /// </summary>
        private static StationScheme Scheme()
        {
            var sc = new StationScheme { StandardChannelName = "5" };
            for (int i = 1; i <= 16; i++)
            {
                sc.stations.Add(new Station { Name = i.ToString() });
            }

            return sc;
        }

        [Fact]
        public void ReadEventDataSortsByTimeAndKeepsPhases()
        {
            // The times are 61.250, 61.005 and 5.05, so the sorted order is the third line, then
            // the second, then the first. The second line ends in an empty field and has no
            // phases.
            string fn = NewFile(".txt",
                "10\t20\t30\t61.250\t2\t3\t1.5\t2.5\t0\t-1.25\t1:1\t7:-1",
                "11\t21\t31\t61.005\t2\t3\t1\t2\t0\t-2\t",
                "12\t22\t32\t5.05\t2\t3\t1\t2\t0\t-0.5");
            List<MmEventEntity> events = CommonFunc.ReadEventData(fn, 2, 3);
            // With these arguments the events come back in ascending time order: 5.05, then
            // 61.005, then 61.250. X therefore reads 12, 11, 10.
            Assert.Equal(new[] { 12.0, 11, 10 }, events.Select(e => e.X));
            Assert.Equal(new[] { 5, 61, 61 }, events.Select(e => e.Second));
            // The fractional seconds become milliseconds as written: .05 gives 50, .005 gives 5
            // and .250 gives 250.
            Assert.Equal(new[] { 50, 5, 250 }, events.Select(e => e.Millisecond));
            MmEventEntity last = events[2];
            Assert.Equal(new[] { 2, 3 }, new[] { last.LayerID, last.MoniID });
            Assert.Equal(new[] { 1.5, 2.5, -1.25 }, new[] { last.HoriError, last.VertError, last.ML });
            // Each "name:sign" field becomes a Phases entry keyed by the station name string.
            Assert.Equal(new Dictionary<string, int> { { "1", 1 }, { "7", -1 } }, last.Phases);
            Assert.Empty(events[0].Phases);
        }

        [Fact]
        public void ReadWholeEventData()
        {
            string fn = NewFile(".txt",
                "10\t20\t30\t61.25\t2\t3\t1.5\t2.5\t0\t-1.25\t1:1\t7:-1",
                "11\t21\t31\t8\t2\t3\t1\t2\t0\t-2");
            // The one-argument ReadEventData and ReadAllEventData must agree. Both keep the file
            // order, 61 before 8, rather than sorting.
            foreach (var events in new[] { CommonFunc.ReadEventData(fn), CommonFunc.ReadAllEventData(fn) })
            {
                Assert.Equal(new[] { 61, 8 }, events.Select(e => e.Second));
                // A time with no fractional part, such as "8", gives Millisecond 0.
                Assert.Equal(new[] { 250, 0 }, events.Select(e => e.Millisecond));
                Assert.Equal(new[] { 30.0, 31 }, events.Select(e => e.Z));
                Assert.Equal(new[] { 2, 3 }, new[] { events[0].LayerID, events[0].MoniID });
                Assert.Equal(new[] { 1.5, 2.5, -1.25 }, new[] { events[0].HoriError, events[0].VertError, events[0].ML });
                Assert.Equal(-1, events[0].Phases["7"]);
                Assert.Empty(events[1].Phases);
            }
        }

        [Fact]
        public void ReadPosEventDataSkipsTheHeader()
        {
            // The first line is a header and is skipped. "12.345" splits into 12 s and 345 ms, and
            // "30.5" into 30 s and 500 ms.
            string fn = NewFile(".txt", "X\tY\tZ\tT", "1\t2\t3\t12.345", "4\t5\t6\t20", "7\t8\t9\t30.5");
            List<MmEventEntity> events = CommonFunc.ReadPosEventData(fn, 1, 1);
            Assert.Equal(new[] { 1.0, 4, 7 }, events.Select(e => e.X));
            Assert.Equal(new[] { 12, 20, 30 }, events.Select(e => e.Second));
            Assert.Equal(new[] { 345, 0, 500 }, events.Select(e => e.Millisecond));
        }

        [Fact]
        public void ReadPosEventDataFromIndexScalesToMetres()
        {
            // The fields are separated by spaces, and the coordinates start at the second field
            // and are multiplied by 1000. For example, 1.25 becomes 1250 and -2 becomes -2000.
            string fn = NewFile(".txt", "0 1.25 -2 0.5", "1 0 0 3");
            List<MmEventEntity> events = CommonFunc.ReadPosEventDataFromIndex(fn, 1, 1);
            Assert.Equal(new[] { 1250.0, -2000, 500 }, new[] { events[0].X, events[0].Y, events[0].Z });
            Assert.Equal(3000, events[1].Z);
        }

        [Fact]
        public void SimulatedEvents()
        {
            // With depth 1000 and depthOff 36 the test expects Z within 1000 ± 18. The simulated
            // LayerId of 4 is carried into the events.
            var vir = new EventLocationVir { depth = 1000, depthOff = 36, LayerId = 4 };
            MmEventEntity me = vir.EventLocation(12, Scheme());
            Assert.Equal(12, me.Second);
            Assert.InRange(me.Millisecond, 25, 974);
            Assert.InRange(me.Z, 982, 1018);
            Assert.InRange(me.ML, -3.04, -0.029);
            Assert.InRange(me.VF, 9e-6f, 1.3e-3f);
            Assert.Equal(1, me.ShowState);
            // SN starts with the standard channel 5 from Scheme and holds no duplicate stations.
            // PM gives a polarity of 1 or -1 for each drawn station, and at least 12 of them.
            Assert.Equal(5, me.SN[0]);
            Assert.Equal(me.SN.Count, me.SN.Distinct().Count());
            Assert.InRange(me.PM.Count, 12, me.SN.Count);
            Assert.Equal(1, me.PM[0]);
            Assert.All(me.PM, p => Assert.Contains(p, new[] { 1, -1 }));
            // The standard channel is often not drawn; SN and PM still match one to one.
            Assert.All(Enumerable.Range(0, 30).Select(i => vir.EventLocation(i, Scheme())), sim => Assert.Equal(sim.PM.Count, sim.SN.Count));

            // The backup simulation takes the second and the simulator's LayerId but assigns no
            // stations.
            MmEventEntity bak = vir.EventLocationBak(3);
            Assert.Equal(new[] { 3, 4 }, new[] { bak.Second, bak.LayerID });
            Assert.Empty(bak.SN);
        }

        [Fact]
        public void OutputEventDataReadsBack()
        {
            var vir = new EventLocationVir();
            var sc = Scheme();
            var events = new List<MmEventEntity> { vir.EventLocation(1, sc), vir.EventLocation(2, sc) };
            events[0].Millisecond = 5;
            events[1].HoriError = 1.5;
            events[1].MoniID = 6;
            string fn = NewFile(".txt");
            // The written file is read back with ReadEventData. Every coordinate, error, time and
            // ID must survive, and the SN/PM pairs must come back as Phases entries in the same
            // order.
            CommonFunc.OutputEventData(fn, events);

            List<MmEventEntity> back = CommonFunc.ReadEventData(fn, 0, 0);
            Assert.Equal(2, back.Count);
            for (int i = 0; i < 2; i++)
            {
                MmEventEntity a = events[i], b = back[i];
                Assert.Equal(new[] { a.X, a.Y, a.Z, a.ML, a.HoriError, a.VertError }, new[] { b.X, b.Y, b.Z, b.ML, b.HoriError, b.VertError });
                Assert.Equal(new[] { a.Second, a.Millisecond, a.LayerID, a.MoniID }, new[] { b.Second, b.Millisecond, b.LayerID, b.MoniID });
                Assert.Equal(a.PM.Select((pm, j) => a.SN[j] + ":" + pm), b.Phases.Select(p => p.Key + ":" + p.Value));
            }

            string none = NewFile(".txt");
            CommonFunc.OutputEventData(none, new List<MmEventEntity>());
            // Writing an empty list must not create the file.
            Assert.False(File.Exists(none));
        }

        [Fact]
        public void EventsPerTimeWindowCountTheBoundarySeconds()
        {
            // Reading the expected counts, a second that is an exact multiple of the window falls
            // in the earlier window. So 10, 59 and 60 make 3; 61 and 120 make 2; 130 makes 1. The
            // two-argument call with five events gives the same first two windows. An empty list
            // throws an ArgumentException.
            var seconds = new[] { 10, 59, 60, 61, 120, 130 };
            var events = seconds.Select(s => new MmEventEntity { Second = s }).ToList();
            Assert.Equal(new[] { 3, 2, 1 }, CommonFunc.StatEventsAmount(events, 60));
            Assert.Equal(new[] { 3, 2 }, CommonFunc.StatEventsAmount(events.Take(5).ToList()));
            Assert.ThrowsAny<ArgumentException>(() => CommonFunc.StatEventsAmount(new List<MmEventEntity>()));
        }

        [Fact]
        public void LayerTableOfAWell()
        {
            var layer = new Layer { LayerID = 3 };
            layer.LayerBottom = new CoordBaseEntity { MD = 2010, X = 1, Y = 2, Z = 2000 };
            layer.LayerTop = new CoordBaseEntity { MD = 1990, X = 1, Y = 2, Z = 1980 };
            layer.LayerMiddle = new CoordBaseEntity { MD = 2000, X = 1, Y = 2, Z = 1990 };
            var project = new ProjectFile();
            project.wells.Add(new Well());
            project.wells.Add(new Well { layers = { layer } });
            string fn = NewFile(".txt");

            // The index 1 selects the second well, the only one with layers. Index 2 is past the
            // two wells and throws.
            CommonFunc.OutputLayerAllInfo(project, fn, 1);

            string[] lines = File.ReadAllLines(fn);
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("ID\t分段底界\t分段底界X", lines[0]);
            // One line per layer: the ID, then MD, X, Y and Z for the bottom, then the same four
            // for the top, then for the middle, all tab-separated.
            Assert.Equal("3\t2010\t1\t2\t2000\t1990\t1\t2\t1980\t2000\t1\t2\t1990", lines[1]);
            Assert.Throws<ArgumentOutOfRangeException>(() => CommonFunc.OutputLayerAllInfo(project, NewFile(".txt"), 2));
        }
    }
}
