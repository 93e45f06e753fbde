/**************************     全局枚举     *******************************/

namespace Zenrozo.Microseismic.BaseLib.Common
{
    /// <summary>
    /// 坐标系
    /// </summary>
    public enum CoordSystem { 北京54 = 0, 西安80 }


    /// <summary>
    /// 速度单位
    /// </summary>
    public enum VelocityUnit { 米每秒 = 0, 米每毫秒 = 1, 英寸每微秒 = 2 }


    /// <summary>
    /// 排序目标
    /// </summary>
    public enum SortTarget { Time = 0, ML = 1, Energy = 2, Depth = 3 }


    /// <summary>
    /// 监测方式
    /// </summary>
    public enum MonitorType { 压裂 = 0, 注水 , 静态, 爆破 }

    /// <summary>
    /// 监测孔类型
    /// </summary>
    public enum WellType { 垂直井, 斜井, 水平井 }

    /// <summary>
    /// 目标层 
    /// </summary>
    public enum TargetLayer { 层, 射孔段 }

    /// <summary>
    /// 以定义对象判断射孔图显示
    /// </summary>
    public enum ObjectWellType { Observation, Staion, Perforation, Adjacent1, Adjacent2 }

    /// <summary>
    /// 定义相邻井类型
    /// </summary>
    public enum AdjWellType { 油井, 水井, 连通井, 其他1, 其他2 }

    /// <summary>
    /// 井分类，区分用途
    /// </summary>
    public enum WellDistinction { 煤层气井, 勘探井, 生产井, 辅助井 }

    /// <summary>
    /// 查看定位结果所在的方向（俯视T,侧视：垂直剖面L,水平剖面W）
    /// </summary>
    public enum ObView { Top, Length, Width }

}
