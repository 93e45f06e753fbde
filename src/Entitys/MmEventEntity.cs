using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Zenrozo.Microseismic.BaseLib.Entitys
{
    /// <summary>
    /// Opt-in means only WorkAreaID, EventID, EventTime, ML, RMS and LocSta reach JSON. The
    /// inherited X, Y, Z and MD are left out as well, because they carry no [JsonProperty]. New
    /// instances start with EventTime at 2020-01-01, which cannot be told apart from a real event
    /// at that instant. Phases, StandData and NearData start null, while SN, PM and GCS start as
    /// empty lists, so callers must null-check the first three before use.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]//显式声明哪些成员可被序列化
    public class MmEventEntity : CoordBaseEntity
    {
        /// <summary>
        /// 工区ID
        /// </summary>
        [JsonProperty]
        public int WorkAreaID { get; set; } = 0;

        /// <summary>
        /// 监测ID
        /// </summary>
        public int MoniID { get; set; } = 0;

        /// <summary>
        /// 图层ID
        /// </summary>
        public int LayerID { get; set; } = 0;

        /// <summary>
        /// 事件ID
        /// </summary>
        [JsonProperty]
        public int EventID { get; set; } = 0;

        /// <summary>
        /// 时间
        /// </summary>
        [JsonProperty]
        public DateTime EventTime { get; set; } = new DateTime(2020, 01, 01);


        /// <summary>
        /// 秒
        /// </summary>
        public int Second { get; set; } = 0;


        /// <summary>
        /// 毫秒
        /// </summary>
        public int Millisecond { get; set; } = 0;


        /// <summary>
        /// 时间
        /// </summary>
        public string EventTimeStr { get; set; } = "";


        /// <summary>
        /// 原始时间
        /// </summary>
        public string OriginTime { get; set; } = "";

        /// <summary>
        /// 定位误差
        /// </summary>
        public double HoriError { get; set; }

        /// <summary>
        /// 垂直误差
        /// </summary>
        public double VertError { get; set; }

        /// <summary>
        /// 台站数量
        /// </summary>
        public double Cnt { get; set; }

        /// <summary>
        /// 震级
        /// </summary>
        [JsonProperty]
        public double ML { get; set; }

        /// <summary>
        /// 均方根
        /// </summary>
        [JsonProperty]
        public double RMS { get; set; }

        /// <summary>
        /// 用来存储相关到时
        /// </summary>
        public Dictionary<string, int> Phases { get; set; }

        /// <summary>
        /// 波头最小时差
        /// </summary>
        public float MinTimeDiff = 0;

        /// <summary>
        /// 用来标示该点状态
        /// </summary>
        public bool Falcone = false;


        /// <summary>
        /// Nothing in this class links Visibility with ShowState or Falcone. Each flag must be set
        /// on its own, and hiding a point here does not change the status-bar count.
        /// </summary>
        public bool Visibility { get; set; } = true;//该点是否显示,传dll时过滤掉不显示的
        /// <summary>
        /// 事件应力
        /// </summary>
        public double Stress { get; set; }

        /// <summary>
        /// 事件能量
        /// </summary>
        public double Energy { get; set; }



        /// <summary>
        /// 误差球半径
        /// </summary>
        public float ErrorCircularRadius = 0;


        /// <summary>
        /// 定为误差，实际是在VF上的插值值
        /// </summary>
        public float ErrorH = 0;


        /// <summary>
        /// 定位状态 1显示 2 不显示(用于状态栏统计)
        /// </summary>
        public int ShowState = 1;


        /// <summary>
        /// 定位台站数
        /// </summary>
        [JsonProperty]
        public int LocSta { get; set; }

        /// <summary>
        /// 台站数，震级
        /// </summary>
        public int MLSta { get; set; }

        /// <summary>
        /// 事件类型/事件标签
        /// </summary>
        public string EventTpye { get; set; }

        /// <summary>
        /// 震源性质
        /// </summary>
        public int SourceChara { get; set; }



        /// <summary>
        /// 走向
        /// </summary>
        public double Direction { get; set; }


        /// <summary>
        /// 应力降
        /// </summary>
        public double StressDrop { get; set; }


        /// <summary>
        /// 优势频率
        /// </summary>
        public double DominantFreq { get; set; }


        /// <summary>
        /// MW震级
        /// </summary>
        public double MW { get; set; }


        /// <summary>
        /// 振幅
        /// </summary>
        public double Amplitude { get; set; }


        /// <summary>
        /// 半周期
        /// </summary>
        public double Semiperiod { get; set; }


        /// <summary>
        /// 尾波
        /// </summary>
        public double Coda { get; set; }

        /// <summary>
        /// 水平与垂直长度
        /// </summary>
        public float Hlen = 0, Llen = 0;

        /// <summary>
        /// 该事件的解释速度
        /// </summary>
        public float VF = 0;

        /// <summary>
        /// 数据文件路径
        /// </summary>
        public string JsonFile { get; set; }

        /// <summary>
        /// mseed文件路径
        /// </summary>
        public string MseedFile { get; set; }

        /// <summary>
        /// ascii文件路径
        /// </summary>
        public string AsciiFile { get; set; }

        /// <summary>
        /// 准静态振幅
        /// </summary>
        public float Amp { get; set; }

        /// <summary>
        /// 准静态振幅台站编号
        /// </summary>
        public List<int> SN = new List<int>();

        /// <summary>
        /// 准静态振幅偏移
        /// </summary>
        public List<int> PM = new List<int>();
        
        /// <summary>
        /// 走时残差
        /// </summary>
        public List<int> GCS = new List<int>();


        /// <summary>
        /// 初始台站数据
        /// </summary>
        public float[] StandData;
        /// <summary>
        /// 附近台站的数据
        /// </summary>
        public float[][] NearData;
    }
}
