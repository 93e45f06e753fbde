/*
 * Simulates one microseismic event per call. It draws a random position along a strip whose spread
 * is bounded by length and width, rotates it by turnAngle and shifts it by a random error radius.
 * It then pulls the point toward the line through the origin with slope LFFX, and gives it a depth
 * within depthOff around depth. EventLocation also attaches random station numbers and polarities
 * from a StationScheme, aligned so the first station is the standard channel with polarity 1.
 * EventLocationBak fills the same position and time fields but sets no stations and takes LayerID
 * from LayerId. The public fields are read on every call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using Zenrozo.Microseismic.BaseLib.Entitys;
using Zenrozo.Microseismic.BaseLib.Models;

namespace Zenrozo.Microseismic.BaseLib.Helpers
{
    public class EventLocationVir
    {
        public int LayerId = 1;

        public float length = 500;
        public float width = 50;
        public float depth = 1000;
        public float depthOff = 36;
        public float baseAngle = 0;
        public int layer = 0;
        public float turnAngle = 0;

        /// <summary>
        /// Used as a slope, the tangent of a direction, not as an angle in degrees.
        /// </summary>
        public float LFFX = 0;
        public int sensitivity = 10;
        public int stationCount = 12;

        public PointF[] polygon;

        public MmEventEntity EventLocation(int calTime, StationScheme sc)
        {
            Random r = Crr();
            float x = 0.0f, y = 0.0f;

            MmEventEntity me = new MmEventEntity();

            // Both values come from Next(100) / 10, so they lie in 0–9.9 in steps of 0.1.
            me.ErrorCircularRadius = r.Next(100) / 10f;
            me.ErrorH = r.Next(100) / 10f;
            bool isCalc = true;
            int count = 0;
            while (isCalc && count < 10)
            {
                float newY = 0;
                // length is cast before multiplying. With length 500, Next(2500)/10 is in [0,
                // 250), minus 125 and doubled gives x in [-250, 250).
                x = ((r.Next((int) length * 5) / 10.0f) - (length / 4)) * 2;
                Random r1 = Crr();
                // A whole-degree jitter in [-15, 14] added to baseAngle.
                float tempAngle = r1.Next(30) - 15;

                PointF Pd = new PointF(x, 0);
                var PXY = PointRotate(new PointF(0, 0), Pd, ((baseAngle + tempAngle) * Math.PI) / 180);
                var absX = Math.Abs(x);
                // When x is 0 this divides 0 by 0, giving NaN. Casting NaN to int has no defined
                // meaning, so the result of sign is unreliable.
                int sign = (int) (x / absX);
                // PXY.Y equals -x·sin θ, so newY is -|x|·sin θ. x = 200 with θ = 10° gives about
                // -34.7, which is below width 50 and is accepted.
                newY = (sign * PXY.Y);
                if (Math.Abs(newY) < width)
                {
                    y = newY;
                    isCalc = false;
                    break;
                }

                count++;
                // At most 10 attempts. If none is accepted, y stays 0 and x keeps the last drawn
                // value.
                Thread.Sleep(3);
            }

            PointF Pt = new PointF(x, y);
            PointF Pr = TranformPointf(Pt, turnAngle);
            x = Pr.X;
            y = Pr.Y;

            // Shifts x and y each by ± ErrorCircularRadius, so the error scatter is square rather
            // than circular.
            int q1 = r.Next(2);
            if (q1 == 0)
            {
                x -= me.ErrorCircularRadius;
            }
            else
            {
                x += me.ErrorCircularRadius;
            }

            q1 = r.Next(2);
            if (q1 == 0)
            {
                y -= me.ErrorCircularRadius;
            }
            else
            {
                y += me.ErrorCircularRadius;
            }

            // The point is moved d = ErrorCircularRadius toward the LFFX line. See PointOff for
            // the sign.
            var off = PointOff(x, y, me.ErrorCircularRadius, LFFX);
            me.X = x - off.X;
            me.Y = y - off.Y;
            // With depth 1000 and depthOff 36, Z is 982 plus [0, 36) in 0.1 steps, so it lies in
            // [982, 1018).
            me.Z = (depth - depthOff / 2) + (r.Next((int) depthOff * 10) / 10.0f);

            me.Second = calTime;
            // Milliseconds in [25, 975).
            me.Millisecond = r.Next(25, 975);
            me.ShowState = 1;
            // maxPick is stations.Count minus 2 or 3, and Next(12, maxPick) throws when maxPick is
            // below 12. Every draw succeeds only when there are at least 15 stations.
            var maxPick = sc.stations.Count - Crr().Next(2, 4);
            int pickCount = Crr().Next(12, maxPick);

            // SN and PM are created with the same count, so GetPMStr can pair them index by index.
            me.SN = CreateSn(pickCount, sc).ToList();
            me.PM = CreatePm(pickCount).ToList();
            me.LayerID = 1;
            me.VF = CreatePower();
            me.ML = CreateML();
            me.EventTime = DateTime.Now;

            return me;
        }

        /// <summary>
        /// Produces the same position, depth, time, VF and ML as EventLocation, but assigns no SN
        /// or PM.
        /// </summary>
        public MmEventEntity EventLocationBak(int calTime)
        {
            Random r = Crr();
            float x = 0.0f, y = 0.0f;

            MmEventEntity me = new MmEventEntity();

            me.ErrorCircularRadius = r.Next(100) / 10f;
            me.ErrorH = r.Next(100) / 10f;
            bool isCalc = true;
            int count = 0;
            while (isCalc && count < 10)
            {
                float newY = 0;
                x = ((r.Next((int)length * 5) / 10.0f) - (length / 4)) * 2;
                Random r1 = Crr();
                float tempAngle = r1.Next(30) - 15;

                PointF Pd = new PointF(x, 0);
                var PXY = PointRotate(new PointF(0, 0), Pd, ((baseAngle + tempAngle) * Math.PI) / 180);
                var absX = Math.Abs(x);
                int sign = (int)(x / absX);
                newY = (sign * PXY.Y);
                if (Math.Abs(newY) < width)
                {
                    y = newY;
                    isCalc = false;
                    break;
                }

                count++;
                Thread.Sleep(3);
            }

            PointF Pt = new PointF(x, y);
            PointF Pr = TranformPointf(Pt, turnAngle);
            x = Pr.X;
            y = Pr.Y;

            int q1 = r.Next(2);
            if (q1 == 0)
            {
                x -= me.ErrorCircularRadius;
            }
            else
            {
                x += me.ErrorCircularRadius;
            }

            q1 = r.Next(2);
            if (q1 == 0)
            {
                y -= me.ErrorCircularRadius;
            }
            else
            {
                y += me.ErrorCircularRadius;
            }

            var off = PointOff(x, y, me.ErrorCircularRadius, LFFX);
            me.X = x - off.X;
            me.Y = y - off.Y;
            me.Z = (depth - depthOff / 2) + (r.Next((int)depthOff * 10) / 10.0f);

            me.Second = calTime;
            me.Millisecond = r.Next(25, 975);
            me.ShowState = 1;

            me.LayerID = LayerId;
            me.VF = CreatePower();
            me.ML = CreateML();
            me.EventTime = DateTime.Now;
            return me;
        }

        #region 求方向

        /// <summary>
        /// Same least-squares slope in degrees as CommonFunc.CalAngle.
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

            var a = (arrayX.Length * Sxy - Sx * Sy) / (arrayX.Length * Sxx - Sx * Sx);
            return (float) (Math.Atan(a) * 180 / Math.PI);
        }

        public static PointF PointOff(float x, float y, float d, float angle)
        {
            PointF PEndA = new PointF();
            float a = (float) (Math.Atan(angle) * 180f / Math.PI);
            // Same computation as CommonFunc.PointOff.
            float a2 = (float) Math.Atan(Math.Tan((a + 90) * Math.PI / 180));
            PEndA.X = 1000;
            PEndA.Y = angle * PEndA.X;
            PointF PEndB = new PointF();
            PEndB.X = -1000;
            PEndB.Y = angle * PEndB.X;
            PointF PEndC = new PointF(x, y);
            int t = funReturnRightOrLeft(PEndA, PEndB, PEndC);
            PointF off = new PointF(0, 0);
            off.X = t * (float) (d * Math.Cos(a2));
            off.Y = t * (float) (d * Math.Sin(a2));

            return off;
        }

        #endregion

        #region 旋转坐标

        public PointF TranformPointf(PointF point, float angle)
        {
            using Matrix matrix = new Matrix();
            // Rotates by +angle degrees, the opposite direction to CommonFunc.TranformPointf.
            matrix.Rotate(angle);
            PointF[] p = {point};
            matrix.TransformPoints(p);
            return p[0];
        }

        #endregion

        #region 模拟事件位置，是否在压裂阵列上

        public static int funReturnRightOrLeft(PointF poiA, PointF poiB, PointF poiM)
        {
            int returnValue = 0;
            double x1 = poiB.X - poiA.X;
            double y1 = poiB.Y - poiA.Y;
            double x2 = poiM.X - poiA.X;
            double y2 = poiM.Y - poiA.Y;
            // Same sign rule as CommonFunc.funReturnRightOrLeft.
            double flagValue = x1 * y2 - y1 * x2;
            if (flagValue > 0)
            {
                returnValue = -1; //右边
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

        #endregion


        public float CreatePower()
        {
            // Next(9, 1300) / 10^6 gives values from 0.000009 to 0.001299.
            return (float) (Crr().Next(9, 1300) / Math.Pow(10, 6));
        }

        public float CreateML()
        {
            Random rnd = Crr();
            // NextDouble is in [0, 1), so ML lies in (-3.03, -0.03].
            return (float) -((rnd.NextDouble() + 0.01f) * 3.0);
        }


        private PointF PointRotate(PointF center, PointF p1, double angle)
        {
            // Same rotation formula as CommonFunc.PointRotate, with angle in radians.
            float X1 = (float) ((p1.X - center.X) * Math.Cos(angle) + (p1.Y - center.Y) * Math.Sin(angle) + center.X);
            float Y1 = (float) (-(p1.X - center.X) * Math.Sin(angle) + (p1.Y - center.Y) * Math.Cos(angle) + center.Y);
            return new PointF(X1, Y1);
        }

        /// <summary>
        /// 伪随机数
        /// </summary>
        /// <returns></returns>
        public static Random Crr()
        {
            // Same Guid-based seeding as CommonFunc.Crr.
            Byte[] b = Guid.NewGuid().ToByteArray();
            int i = BitConverter.ToInt32(b, 0);
            return new Random(i);
        }


        /// <summary>
        /// 创立台站接受号
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public int[] CreateSn(int count, StationScheme stationScheme)
        {
            // Station names must parse as integers, or int.Parse throws. With no stations maxName
            // stays 0 and no numbers can be drawn.
            int maxName = 0;
            for (int i = 0; i < stationScheme.stations.Count; i++)
            {
                if (maxName < int.Parse(stationScheme.stations[i].Name))
                {
                    maxName = int.Parse(stationScheme.stations[i].Name);
                }
            }

            // Takes count distinct random numbers, the standard channel always among them, in
            // ascending order. Then the standard channel is moved to the front, so the result has
            // count entries, one for each entry of CreatePm(count).
            var tn = Enumerable.Range(1, maxName).OrderBy(s => s != int.Parse(stationScheme.StandardChannelName)).ThenBy(s => Guid.NewGuid()).Take(count).ToList();
            tn.Sort();
            // Numbers come from 1..maxName, not from the station names themselves. If count
            // exceeds maxName fewer numbers come back. If the standard channel lies outside
            // 1..maxName, Remove finds nothing and the result has count + 1 entries.
            tn.Remove(int.Parse(stationScheme.StandardChannelName));
            tn.Insert(0, int.Parse(stationScheme.StandardChannelName));

            return tn.ToArray();
        }

        /// <summary>
        /// 创立台站极性
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public int[] CreatePm(int count)
        {
            var tn = new int[count];
            // count must be at least 1. The first polarity is fixed at 1 to match the standard
            // channel at SN[0]; each later one is 1 with chance 1/3 and -1 otherwise.
            tn[0] = 1;
            for (int i = 1; i < count; i++)
            {
                tn[i] = Crr().Next(3) == 1 ? 1 : -1;
            }

            return tn;
        }
    }
}
