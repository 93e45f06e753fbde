/*
 * Static helpers for a microseismic tool. They export a well's layers to a tab-separated table,
 * and they read event files in several column layouts into MmEventEntity lists. They count events
 * per time window and write events back in the layout the readers parse. The rest convert colours
 * and do plane geometry: angles, distances, rotations, side-of-line tests, regression slope and
 * perpendicular offsets. The three-argument ReadEventData sorts its result by time, and
 * StatEventsAmount relies on that order because it treats the last element as the latest event.
 * OutputEventData and GetPMStr write the phase columns that ReadEventData parses back into Phases.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Zenrozo.Microseismic.BaseLib.Entitys;
using Zenrozo.Microseismic.BaseLib.Models;

namespace Zenrozo.Microseismic.BaseLib.Helpers
{
    public static class CommonFunc
    {
        /// <summary>
        /// Counts the decimal digits of the ceiling of num by repeated integer division by 10. For
        /// 123.4 the ceiling is 124, giving 3, and 0.5 gives 1. Division truncates toward zero, so
        /// -12.5 becomes -12 and gives 2, while any value in (-1, 0] gives 0.
        /// </summary>
        public static int NumberDigit(float num)
        {
            int c = 0;
            int b = (int)Math.Ceiling(num);
            if (b == 0)
            {
                return c;
            }
            else
            {
                while (b != 0)
                {
                    b = b / 10;
                    c++;
                }
                return c;
            }
        }

        /// <summary>
        /// 把Layer所有数据输出到一个单独文件中
        /// </summary>
        /// <param name="projectFile">工程对象</param>
        /// <param name="fileName">要输出的文件名</param>
        /// <param name="wellIndex">要输出的井匹配个数</param>

        public static void OutputLayerAllInfo(ProjectFile projectFile, string fileName, int wellIndex)
        {
            // wellIndex indexes projectFile.wells directly. A header row is written first, then
            // one row per layer with MD, X, Y and Z for the bottom, top and middle points, in that
            // column order.
            Well well = projectFile.wells[wellIndex];
            StreamWriter writer = new StreamWriter(fileName);
            writer.WriteLine(
                "ID\t分段底界\t分段底界X\t分段底界Y\t分段底界Z\t分段顶界\t分段顶界X\t分段顶界Y\t分段顶界Z\t段中\t段中X\t段中Y\t段中Z\t");
            foreach (var l in well.layers)
            {
                var ls = $"{l.LayerID}\t{l.LayerBottom.MD}\t{l.LayerBottom.X}\t{l.LayerBottom.Y}\t{l.LayerBottom.Z}\t" +
                         $"{l.LayerTop.MD}\t{l.LayerTop.X}\t{l.LayerTop.Y}\t{l.LayerTop.Z}\t" +
                         $"{l.LayerMiddle.MD}\t{l.LayerMiddle.X}\t{l.LayerMiddle.Y}\t{l.LayerMiddle.Z}";
                writer.WriteLine(ls);
            }

            writer.Close();
            writer.Dispose();
        }

        public static List<int> StatEventsAmount(List<MmEventEntity> events, int statSec = 60)
        {
            List<int> amounts = new List<int>();
            // The list must be non-empty and sorted by Second ascending. endSec is the ceiling of
            // lastSecond / statSec: a last Second of 125 with statSec 60 gives 2, then 3, so three
            // windows are counted. Millisecond is ignored.
            int endSec = events[events.Count - 1].Second / statSec;
            if ((events[events.Count - 1].Second % statSec) != 0)
            {
                endSec++;
            }

            // Windows start at 1, so an event with Second 0 lies in no window and is not counted.
            // Each window scans the whole list.
            for (int i = 1; i < (endSec + 1); i++)
            {
                // Window i holds Second in ((i - 1)·statSec, i·statSec], so 60 falls into the first
                // window and 120 into the second.
                var samount = events.FindAll(es => es.Second > (i - 1) * statSec && es.Second <= (i * statSec)).Count;
                amounts.Add(samount);
            }

            return amounts;
        }

        /// <summary>
        /// 判断是否是合法的数字字符串
        /// </summary>
        /// <param name="strNumber">数字字符串</param>
        /// <returns></returns>

        public static bool IsNumber(string strNumber)
        {
            // Only digits, '.' and '-' are allowed. r3 and r4 reject any string holding two dots
            // or two minus signs anywhere, and the final pattern fixes where the single sign and
            // dot may stand.
            Regex notNumberReg = new Regex(@"[^0-9.-]");
            Regex r3 = new Regex(@"[0-9]*[.][0-9]*[.][0-9]*");
            Regex r4 = new Regex(@"[0-9]*[-][0-9]*[-][0-9]*");
            // reg1 needs at least two characters ending in a digit, so ".5" and "-1.5" pass and
            // "1." fails. The single digit "5" passes only through reg2, and "5-3" fails both.
            string reg1Str = "^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$";
            string reg2Str = "^[-]?[0-9]+$";
            Regex r2 = new Regex("(" + reg1Str + ")|(" + reg2Str + ")");
            return (!notNumberReg.IsMatch(strNumber) && !r3.IsMatch(strNumber) && !r4.IsMatch(strNumber) &&
                    r2.IsMatch(strNumber));
        }


        /// <summary>
        /// 计算两点之间的旋转角度
        /// </summary>
        /// <param name="startP">起点</param>
        /// <param name="endP">终点</param>
        /// <returns></returns>

        public static double PointFToAngle(PointF startP, PointF endP)
        {
            //注意:屏幕坐标Y轴反转

            double arc = 0.0;
            // The angle is in radians within [0, 2π), measured from the +Y direction, which points
            // down on screen, toward +X. Straight down is 0, right is π/2, up is π and left is
            // 3π/2. Identical points take this branch and give 0.
            if (startP.X == endP.X)
            {
                //当前直线平行于Y轴,根据endY,startY的关系决定夹角
                if (startP.Y > endP.Y)
                {
                    //向上
                    arc = Math.PI;
                }
                else
                {
                    //向下
                    arc = 0.0;
                }
            }
            else if (startP.Y == endP.Y)
            {
                //当前线段平行于X轴,根据endX,StartX的关系决定夹角
                if (startP.X == endP.X)
                {
                    //与原点重合
                    arc = 0;
                }
                else if (startP.X > endP.X)
                {
                    //向左
                    arc = Math.PI * 1.5;
                }
                else
                {
                    //向右
                    arc = Math.PI / 2;
                }
            }
            else
            {
                // atan(dx/dy) lies in (-π/2, π/2) and is shifted by quadrant. End (1,1) from the
                // origin gives π/4. End (1,-1) gives -π/4 + π = 3π/4, and end (-1,1) gives -π/4 +
                // 2π = 7π/4.
                arc = Math.Atan((endP.X - startP.X) / (endP.Y - startP.Y));
                if ((endP.X > startP.X) && (endP.Y > startP.Y))
                {
                    //不需要调整
                }
                else if ((endP.X > startP.X) && (endP.Y < startP.Y))
                {
                    //需要+180度
                    arc += Math.PI;
                }
                else if ((endP.X < startP.X) && (endP.Y < startP.Y))
                {
                    //需要+180度
                    arc += Math.PI;
                }
                else if ((endP.X < startP.X) && (endP.Y > startP.Y))
                {
                    //需要+360度
                    arc += Math.PI * 2;
                }
            }

            return arc;
        }


        public static double PointLegth(PointF pa, PointF pb)
        {
            // Plain Euclidean distance between the two points.
            return Math.Sqrt(Math.Pow(pa.X - pb.X, 2) + Math.Pow(pa.Y - pb.Y, 2));
        }

        /// <summary>
        /// 颜色代码转换成颜色
        /// </summary>
        /// <param name="strHxColor"></param>
        /// <returns></returns>

        public static Color ColorHx16toRGB(string strHxColor)
        {
            try
            {
                // The expected form is "#RRGGBB": the first character is skipped and three
                // two-digit hex pairs follow, so "#FF8000" gives (255, 128, 0) with full alpha.
                if (strHxColor.Length == 0)
                {
                    return Color.FromArgb(0, 0, 0);
                }

                return Color.FromArgb(
                    int.Parse(strHxColor.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                    int.Parse(strHxColor.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier),
                    int.Parse(strHxColor.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier));
            }
            catch
            {
                // A null, short or non-hex string throws inside the try and ends here, so every
                // bad input yields black, the same as an empty string.
                return Color.FromArgb(0, 0, 0);
            }
        }

        /// <summary>
        /// RGB颜色值转换成十六进制颜色值
        /// </summary>
        /// <param name="R"></param>
        /// <param name="G"></param>
        /// <param name="B"></param>
        /// <returns></returns>

        public static string ColorRGBtoHx16(int R, int G, int B)
        {
            // Color.FromArgb throws ArgumentException for a component outside 0–255. An unnamed
            // colour comes back as "#RRGGBB", the form ColorHx16toRGB reads.
            return ColorTranslator.ToHtml(Color.FromArgb(R, G, B));
        }


        /// <summary>
        /// 读工程文件
        /// </summary>
        /// <param name="fn">文件名称</param>
        /// <returns></returns>

        public static void ReadProFile(string fn)
        {
            StreamReader streamReader = new StreamReader(fn);

            streamReader.Dispose();
            streamReader.Close();
        }

        /// <summary>
        /// 读微地震事件数据
        /// </summary>
        /// <param name="fn">文件名称</param>
        /// <param name="Layer">所属阶段</param>
        /// <param name="Moni">所属井对数</param>
        /// <returns></returns>

        public static List<MmEventEntity> ReadEventData(string fn, int Layer, int Moni)
        {
            List<MmEventEntity> listMmEvent = new List<MmEventEntity>();
            using StreamReader streamReader = new StreamReader(fn);
            while (streamReader.Peek() > -1)
            {
                // Layout, tab-separated: 0–2 X Y Z, 3 time "sec.frac", 4 LayerID, 5 MoniID, 6
                // HoriError, 7 VertError, 8 ignored, 9 ML, then "name:value" phase pairs. Empty
                // entries are dropped, so a blank field shifts every later column left, and a
                // blank line throws on ss[0].
                string[] ss = streamReader.ReadLine()
                    .Trim(new char[] {'\t'})
                    .Split(new char[] {'\t'}, StringSplitOptions.RemoveEmptyEntries);
                MmEventEntity mmEvent = new MmEventEntity();
                mmEvent.X = float.Parse(ss[0]); //X
                mmEvent.Y = float.Parse(ss[1]); //Y
                mmEvent.Z = float.Parse(ss[2]); //Z
                string strTtemp = ss[3];
                string strSec = "";
                string strMsec = "";
                // Time "12.345" splits into Second 12 and Millisecond 345. The digits after the
                // dot are a fraction of a second, so "12.5" gives Millisecond 500.
                if (strTtemp.Contains('.'))
                {
                    strSec = strTtemp.Substring(0, strTtemp.IndexOf('.'));
                    strMsec = strTtemp.Substring(strTtemp.IndexOf('.') + 1, strTtemp.Length - strTtemp.IndexOf('.') - 1);
                }
                else
                {
                    strSec = strTtemp;
                    strMsec = "0";
                }

                mmEvent.Second = int.Parse(strSec);
                // Digits beyond three are truncated, not rounded: "12.3456" gives Millisecond 345.
                mmEvent.Millisecond = int.Parse(strMsec.PadRight(3, '0').Substring(0, 3));
                mmEvent.LayerID = int.Parse(ss[4]);
                mmEvent.MoniID = int.Parse(ss[5]);
                mmEvent.HoriError = float.Parse(ss[6]);
                mmEvent.VertError = float.Parse(ss[7]);
                // Column 8 is skipped; OutputEventData writes Cnt there.
                mmEvent.ML = float.Parse(ss[9]);

                var phaseCount = ss.Length - 10;
                mmEvent.Phases = new Dictionary<string, int>();
                for (int i = 0; i < phaseCount; i++)
                {
                    var pair = ss[10 + i].Split(new char[] {':'});
                    // A repeated phase name makes Dictionary.Add throw ArgumentException, and a
                    // pair without ':' throws on pair[1].
                    mmEvent.Phases.Add(pair[0], int.Parse(pair[1]));
                }

                listMmEvent.Add(mmEvent);
            }

            // Sorted by time, so the last event is the latest.
            listMmEvent = listMmEvent.OrderBy(me => me.Second).ThenBy(me => me.Millisecond).ToList();
            streamReader.Dispose();
            streamReader.Close();
            return listMmEvent;
        }

        public static List<MmEventEntity> ReadAllEventData(string fn)
        {
            // Calls the one-argument overload, which keeps file order. Sort the result before
            // passing it to StatEventsAmount.
            return ReadEventData(fn);
        }

        /// <summary>
        /// 读取整个微地震事件数据
        /// </summary>
        /// <param name="fn">文件名称</param>
        /// <returns></returns>

        public static List<MmEventEntity> ReadEventData(string fn)
        {
            List<MmEventEntity> listMmEvent = new List<MmEventEntity>();
            using StreamReader streamReader = new StreamReader(fn);
            string[] s;
            while (streamReader.Peek() > -1)
            {
                // Same line layout as the overload above.
                s = streamReader.ReadLine().Trim(new char[]{'\t'}).Split(new char[]{'\t'}, StringSplitOptions.RemoveEmptyEntries);
                MmEventEntity mmEvent = new MmEventEntity();
                mmEvent.X = float.Parse(s[0]); //X
                mmEvent.Y = float.Parse(s[1]); //Y
                mmEvent.Z = float.Parse(s[2]); //Z
                string strTtemp = s[3];
                string strSec = "";
                string strMsec = "";
                if (strTtemp.Contains('.'))
                {
                    strSec = strTtemp.Substring(0, strTtemp.IndexOf('.'));
                    strMsec = strTtemp.Substring(strTtemp.IndexOf('.') + 1, strTtemp.Length - strTtemp.IndexOf('.') - 1);
                }
                else
                {
                    strSec = strTtemp;
                    strMsec = "0";
                }

                mmEvent.Second = int.Parse(strSec);
                mmEvent.Millisecond = int.Parse(strMsec.PadRight(3, '0').Substring(0, 3));
                mmEvent.LayerID = int.Parse(s[4]);
                mmEvent.MoniID = int.Parse(s[5]);
                mmEvent.HoriError = float.Parse(s[6]);
                mmEvent.VertError = float.Parse(s[7]);
                mmEvent.ML = float.Parse(s[9]);
                var phaseCount = s.Length - 10;
                mmEvent.Phases = new Dictionary<string, int>();
                for (int i = 0; i < phaseCount; i++)
                {
                    var pair = s[10 + i].Split(new char[]{':'});
                    mmEvent.Phases.Add(pair[0], int.Parse(pair[1]));
                }

                listMmEvent.Add(mmEvent);
            }

            streamReader.Dispose();
            streamReader.Close();
            return listMmEvent;
        }

        public static List<MmEventEntity> ReadPosEventData(string fn, int moni, int layer)
        {
            List<MmEventEntity> listMmEvent = new List<MmEventEntity>();
            using StreamReader streamReader = new StreamReader(fn);
            // The first line is a header and is discarded.
            streamReader.ReadLine();
            while (streamReader.Peek() > -1)
            {
                // Empty entries are kept here, so a blank field keeps its column position. Only X,
                // Y, Z and the time are read.
                string[] ss = streamReader.ReadLine().Trim(new char[] {'\t'}).Split(new char[] {'\t'});
                MmEventEntity mmEvent = new MmEventEntity();
                mmEvent.X = float.Parse(ss[0]); //X
                mmEvent.Y = float.Parse(ss[1]); //Y
                mmEvent.Z = float.Parse(ss[2]); //Z
                string strTtemp = ss[3];

                string strSec = "";
                string strMsec = "";
                if (strTtemp.Contains('.'))
                {
                    strSec = strTtemp.Substring(0, strTtemp.IndexOf('.'));
                    strMsec = strTtemp.Substring(strTtemp.IndexOf('.') + 1, strTtemp.Length - strTtemp.IndexOf('.') - 1);
                }
                else
                {
                    strSec = strTtemp;
                    strMsec = "0";
                }

                mmEvent.Second = int.Parse(strSec);
                mmEvent.Millisecond = int.Parse(strMsec.PadRight(3, '0').Substring(0, 3));
                listMmEvent.Add(mmEvent);
            }
            streamReader.Dispose();
            streamReader.Close();
            return listMmEvent;
        }

        public static List<MmEventEntity> ReadPosEventDataFromIndex(string fn, int moni, int layer)
        {
            List<MmEventEntity> listMmEvent = new List<MmEventEntity>();
            using StreamReader streamReader = new StreamReader(fn);
            while (streamReader.Peek() > -1)
            {
                // Values must be separated by single spaces; a double space yields an empty entry
                // that float.Parse rejects. Column 0 is not read.
                string[] ss = streamReader.ReadLine().Trim(new char[] {' '}).Split(new char[] {' '});
                MmEventEntity mmEvent = new MmEventEntity();

                // Each coordinate is multiplied by 1000 on read.
                mmEvent.X = float.Parse(ss[1]) * 1000; //X
                mmEvent.Y = float.Parse(ss[2]) * 1000; //Y
                mmEvent.Z = float.Parse(ss[3]) * 1000; //Z
                listMmEvent.Add(mmEvent);
            }
         
            streamReader.Dispose();
            streamReader.Close();
            return listMmEvent;
        }

        public static void OutputEventData(string fn, List<MmEventEntity> outMe)
        {
            // An empty list creates no file at all; otherwise the file is overwritten.
            if (outMe.Count > 0)
            {
                StreamWriter writer = new StreamWriter(fn, false, Encoding.Default);
                foreach (var p in outMe)
                {
                    string pmStr = GetPMStr(p);
                    // Produces the column layout ReadEventData parses. Time is written with
                    // Millisecond padded to three digits, so Second 12 and Millisecond 5 give
                    // "12.005", which reads back as 5.
                    writer.WriteLine($"{p.X}\t{p.Y}\t{p.Z}\t{p.Second}.{p.Millisecond:D3}\t{p.LayerID}\t{p.MoniID}\t" +
                                     $"{p.HoriError}\t{p.VertError}\t{p.Cnt}\t{p.ML}{pmStr}");
                }

                writer.Close();
            }
        }

        private static string GetPMStr(MmEventEntity p)
        {
            string str = "\t";
            // Pairs SN[i] with PM[i] for every PM entry, so SN needs at least as many entries as
            // PM. SN [3,7] with PM [1,-1] gives "\t3:1\t7:-1". Empty PM leaves a lone trailing
            // tab, which the readers trim.
            str += string.Join("\t", p.PM.Select((pm, i) => $"{p.SN[i]}:{pm}"));
            return str;
        }

        public static float GetZhenJi(float vf)
        {
            // a = 1.66·log10(1000) + 2.5 = 1.66·3 + 2.5, about 7.48, so vf = 62400 gives about
            // 7.48. A vf of 0 gives -Infinity and a negative vf gives NaN.
            double qs_ver = Math.Log10(1000);
            double a = 1.66f * qs_ver + 2.5;
            double vf_ver = Math.Log10(vf / 62400f);
            double zj = vf_ver + a;
            return (float)zj;
        }

        public static float GetNl(float zj)
        {
            // With zj = 7.48 the argument is 11.4 + 11.22 = 22.62, giving about 1.354. zj below
            // -7.6 makes the argument negative and the result NaN.
            return (float)Math.Log10(11.4f + 1.5f * zj);
        }

        public static PointF PointRotate(PointF center, PointF p1, double angle)
        {
            // Rotates p1 about center by angle radians using the matrix [cos sin; -sin cos]. With
            // center at the origin, (1,0) and π/2 give (0,-1).
            float X1 = (float)((((p1.X - center.X) * Math.Cos(angle)) + ((p1.Y - center.Y) * Math.Sin(angle))) +
                               center.X);
            float Y1 = (float)((-(p1.X - center.X) * Math.Sin(angle)) + ((p1.Y - center.Y) * Math.Cos(angle)) +
                               center.Y);
            return new PointF(X1, Y1);
        }


        /// <summary>
        /// 伪随机数
        /// </summary>
        /// <returns></returns>

        public static Random Crr()
        {
            // Seeds from the first four bytes of a fresh Guid, so Random instances created back to
            // back still get different seeds.
            Byte[] b = Guid.NewGuid().ToByteArray();
            int i = BitConverter.ToInt32(b, 0);
            return new Random(i);
        }


        public static int funReturnRightOrLeft(PointF poiA, PointF poiB, PointF poiM)
        {
            int returnValue = 0;
            double x1 = poiB.X - poiA.X;
            double y1 = poiB.Y - poiA.Y;
            double x2 = poiM.X - poiA.X;
            double y2 = poiM.Y - poiA.Y;
            // Sign of the cross product AB × AM. A(0,0), B(1,0), M(0,1) gives 1, so the method
            // returns -1.
            double flagValue = x1 * y2 - y1 * x2;
            if (flagValue > 0)
            {
                returnValue = -1; // 右边
            }
            else if (flagValue < 0)
            {
                returnValue = 1; //左边 
            }
            else
            {
                returnValue = 0; //在线上
            }

            return returnValue;
        }

        /// <summary>
        /// Least-squares slope of Y on X, returned in degrees within (-90, 90). When all X are
        /// equal the denominator is 0, and the result is ±90 or NaN.
        /// </summary>
        public static float CalAngle(List<MmEventEntity> mmList)
        {
            var listX = mmList.Select(ap => ap.X);
            var listY = mmList.Select(ap => ap.Y);
            double Sx = listX.Sum();
            double Sy = listY.Sum();
            double Sxy = 0;
            double Sxx = 0;
            var arrayX = listX.ToArray();
            var arrayY = listY.ToArray();
            for (int i = 0; i < arrayX.Length; i++)
            {
                Sxy += arrayX[i] * arrayY[i];
                Sxx += arrayX[i] * arrayX[i];
            }

            // Slope a = (nΣxy − ΣxΣy) / (nΣxx − (Σx)²). Points (0,0), (1,1), (2,2) give
            // (15−9)/(15−9) = 1, which is 45°. An empty list gives 0/0 and NaN.
            var a = (arrayX.Length * Sxy - Sx * Sy) / (arrayX.Length * Sxx - Sx * Sx);
            return (float)(Math.Atan(a) * 180 / Math.PI);
        }

        public static PointF PointOff(float x, float y, float d, float angle)
        {
            PointF PEndA = new PointF();
            // angle is a slope, not an angle. a2 is the perpendicular direction folded into (-π/2,
            // π/2) radians; slope 0 gives a2 of about π/2.
            float a = (float)(Math.Atan(angle) * 180f / Math.PI);
            float a2 = (float)Math.Atan(Math.Tan((a + 90) * Math.PI / 180));
            PEndA.X = 1000;
            PEndA.Y = angle * PEndA.X;
            PointF PEndB = new PointF();
            PEndB.X = -1000;
            PEndB.Y = angle * PEndB.X;
            PointF PEndC = new PointF(x, y);
            // The point is classified against the line through the origin with that slope, running
            // from x = 1000 to x = -1000. A point on the line gives t = 0 and a zero offset.
            int t = funReturnRightOrLeft(PEndA, PEndB, PEndC);
            PointF off = new PointF(0, 0);
            // Returns a vector of length d along the perpendicular, signed by side. With slope 0
            // and point (0,5), t is 1 and the offset is about (0, d), so subtracting it moves the
            // point toward the line.
            off.X = t * (float)(d * Math.Cos(a2));
            off.Y = t * (float)(d * Math.Sin(a2));
            return off;
        }

        public static PointF TranformPointf(PointF point, float angle)
        {
            using Matrix matrix = new Matrix();
            // Matrix.Rotate takes degrees about the origin. The negated angle makes this rotate
            // opposite to EventLocationVir.TranformPointf.
            matrix.Rotate(-angle);
            PointF[] p = new PointF[] { point };
            matrix.TransformPoints(p);
            return p[0];
        }
    }
}
