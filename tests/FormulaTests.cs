/*
 * Pins down numeric helpers with fixed inputs and expected outputs: energy and magnitude formulas,
 * number-string checks and digit counts, plane geometry on PointF, and hex colour conversion. It
 * also covers TransExpV2's property copying by name and which MmEventEntity members Json.NET
 * serialises. Geometry that exists both in CommonFunc and in EventLocationVir is tested on both so
 * that the pairs stay in step, except TranformPointf, where the two turn in opposite directions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Zenrozo.Microseismic.BaseLib.Entitys;
using Zenrozo.Microseismic.BaseLib.Helpers;

namespace Zenrozo.Microseismic.BaseLib.Tests
{
    public class FormulaTests
    {
        [Fact]
        public void EnergyAndMagnitude()
        {
            // ML 0 gives 63000 and ML -1 gives 2134.72, so a one-unit drop in ML divides the
            // energy by about 29.5.
            Assert.Equal(63000, MsEventHelper.GetEnergy(0));
            Assert.Equal(2134.72, MsEventHelper.GetEnergy(-1));
            // vf 62.4 is 10^-3 of 62400, so the magnitude is 7.48 - 3.
            Assert.Equal(4.48, CommonFunc.GetZhenJi(62.4f), 4);
            Assert.Equal(Math.Log10(18), CommonFunc.GetNl(4.4f), 4);
            // A negative input gives NaN rather than throwing.
            Assert.True(float.IsNaN(CommonFunc.GetNl(-10)));
        }

        /// <summary>
        /// Target holds a subset of Source's properties, while Wider has RMS, which Source lacks.
        /// </summary>
        public class Source { public int EventID { get; set; } public string EventTpye { get; set; } public double ML { get; set; } }
        public class Target { public int EventID { get; set; } public string EventTpye { get; set; } }
        public class Wider { public int EventID { get; set; } public double RMS { get; set; } }

        [Fact]
        public void TransCopiesByNameAndFailsOnAMissingProperty()
        {
            Target t = TransExpV2<Source, Target>.Trans(new Source { EventID = 7, EventTpye = "破裂", ML = -1 });
            Assert.Equal(7, t.EventID);
            Assert.Equal("破裂", t.EventTpye);
            // The missing property makes TransExpV2's type initialisation fail. The runtime
            // reports that as TypeInitializationException, and every later use of that same pair
            // of generic types throws again.
            Assert.Throws<TypeInitializationException>(() => TransExpV2<Source, Wider>.Trans(new Source()));
        }

        [Fact]
        public void JsonHoldsOnlyTheOptInMembers()
        {
            var me = new MmEventEntity { X = 1, MoniID = 2, EventID = 3, ML = -1.5, LocSta = 9 };
            JObject json = JObject.Parse(JsonConvert.SerializeObject(me));
            // Only these six names appear. X and MoniID are left out even though they are set,
            // while EventTime, RMS and WorkAreaID are written with their default values.
            Assert.Equal(new[] { "EventID", "EventTime", "LocSta", "ML", "RMS", "WorkAreaID" },
                json.Properties().Select(p => p.Name).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(-1.5, (double)json["ML"]);
        }

        [Fact]
        public void NumberStrings()
        {
            Assert.True(CommonFunc.IsNumber("12.5"));
            Assert.True(CommonFunc.IsNumber("-.5"));
            Assert.True(CommonFunc.IsNumber("-3"));
            // A leading sign and a missing integer part are accepted, as with "-.5". A trailing
            // dot, a second dot, an inner minus, a letter, a lone sign and the empty string are
            // all rejected.
            foreach (var s in new[] { "1.2.3", "1-2-3", "5.", "-", "1a", "" })
            {
                Assert.False(CommonFunc.IsNumber(s), s);
            }

            Assert.Equal(3, CommonFunc.NumberDigit(123.4f));
            Assert.Equal(2, CommonFunc.NumberDigit(9.5f));
            Assert.Equal(0, CommonFunc.NumberDigit(-0.5f));
            // The sign is ignored: -123.4 counts 3 digits, like 123.4.
            Assert.Equal(3, CommonFunc.NumberDigit(-123.4f));
        }

        [Fact]
        public void PlaneGeometry()
        {
            var o = new PointF(0, 0);
            // The angle is measured clockwise from +Y. Straight up is 0, right is π/2, down is π
            // and left is 3π/2, so results fall in [0, 2π).
            Assert.Equal(0, CommonFunc.PointFToAngle(o, new PointF(0, 10)));
            Assert.Equal(Math.PI, CommonFunc.PointFToAngle(o, new PointF(0, -10)));
            Assert.Equal(Math.PI / 2, CommonFunc.PointFToAngle(o, new PointF(10, 0)));
            Assert.Equal(Math.PI * 1.5, CommonFunc.PointFToAngle(o, new PointF(-10, 0)));
            Assert.Equal(Math.PI / 4, CommonFunc.PointFToAngle(o, new PointF(1, 1)), 6);
            Assert.Equal(Math.PI * 3 / 4, CommonFunc.PointFToAngle(o, new PointF(1, -1)), 6);
            Assert.Equal(Math.PI * 5 / 4, CommonFunc.PointFToAngle(o, new PointF(-1, -1)), 6);
            Assert.Equal(Math.PI * 7 / 4, CommonFunc.PointFToAngle(o, new PointF(-1, 1)), 6);
            Assert.Equal(5, CommonFunc.PointLegth(o, new PointF(3, 4)));

            // Rotating (1, 0) by π/2 about the origin gives (0, -1), which is clockwise in y-up
            // coordinates.
            PointF r = CommonFunc.PointRotate(o, new PointF(1, 0), Math.PI / 2);
            Assert.Equal(0, r.X, 5);
            Assert.Equal(-1, r.Y, 5);

            var vir = new EventLocationVir();
            PointF t1 = CommonFunc.TranformPointf(new PointF(1, 0), 90);
            PointF t2 = vir.TranformPointf(new PointF(1, 0), 90);
            // The same 90-degree call turns (1, 0) to (0, -1) in CommonFunc but to (0, 1) in
            // EventLocationVir, so the two versions rotate in opposite directions.
            Assert.Equal(new[] { 0f, -1f }, new[] { (float)Math.Round(t1.X, 5), (float)Math.Round(t1.Y, 5) });
            Assert.Equal(new[] { 0f, 1f }, new[] { (float)Math.Round(t2.X, 5), (float)Math.Round(t2.Y, 5) });

            // Along the +X axis: (0, 1) gives -1, (0, -1) gives 1, a point on the line 0.
            var b = new PointF(1, 0);
            foreach (Func<PointF, PointF, PointF, int> side in new Func<PointF, PointF, PointF, int>[] { CommonFunc.funReturnRightOrLeft, EventLocationVir.funReturnRightOrLeft })
            {
                Assert.Equal(-1, side(o, b, new PointF(0, 1)));
                Assert.Equal(1, side(o, b, new PointF(0, -1)));
                Assert.Equal(0, side(o, b, new PointF(2, 0)));
            }

            var line = new List<MmEventEntity> { new MmEventEntity { X = 0, Y = 1 }, new MmEventEntity { X = 1, Y = 2 }, new MmEventEntity { X = 2, Y = 3 } };
            // The three points lie on y = x + 1, so both versions must report 45 degrees.
            Assert.Equal(45, CommonFunc.CalAngle(line), 3);
            Assert.Equal(45, EventLocationVir.CalAngle(line), 3);

            // The offset along the normal of y = 0 points to the side of the point.
            PointF up = CommonFunc.PointOff(0, 5, 2, 0);
            PointF down = EventLocationVir.PointOff(0, -5, 2, 0);
            Assert.Equal(2, up.Y, 4);
            Assert.Equal(-2, down.Y, 4);
            Assert.Equal(0, up.X, 4);
            // When the point lies on the line there is no side to offset towards, and the result
            // is PointF.Empty.
            Assert.Equal(PointF.Empty, CommonFunc.PointOff(3, 0, 2, 0));
        }

        [Fact]
        public void Colours()
        {
            // Each pair of hex digits gives one channel, so FF8000 is 255, 128, 0. ColorRGBtoHx16
            // turns those channels back into the same upper-case string.
            Color c = CommonFunc.ColorHx16toRGB("#FF8000");
            Assert.Equal(new[] { 255, 128, 0 }, new[] { (int)c.R, c.G, c.B });
            Assert.Equal("#FF8000", CommonFunc.ColorRGBtoHx16(255, 128, 0));
            // An empty string and invalid hex both give opaque black instead of throwing.
            Assert.Equal(Color.FromArgb(0, 0, 0), CommonFunc.ColorHx16toRGB(""));
            Assert.Equal(Color.FromArgb(0, 0, 0), CommonFunc.ColorHx16toRGB("#GG"));
        }
    }
}
