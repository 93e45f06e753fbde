using System.Collections.Generic;
using Zenrozo.Microseismic.BaseLib.Entitys;

namespace Zenrozo.Microseismic.BaseLib.Models
{
    /// <summary>
    /// 工程文件
    /// </summary>
    public class ProjectFile
    {
        /// <summary>
        /// 井
        /// </summary>
        public List<Well> wells = new List<Well>();
    }

    /// <summary>
    /// 井
    /// </summary>
    public class Well
    {
        /// <summary>
        /// 分段
        /// </summary>
        public List<Layer> layers = new List<Layer>();
    }

    /// <summary>
    /// 分段
    /// </summary>
    public class Layer
    {
        /// <summary>
        /// 分段ID
        /// </summary>
        public int LayerID { get; set; }

        /// <summary>
        /// 分段底界
        /// </summary>
        public CoordBaseEntity LayerBottom { get; set; } = new CoordBaseEntity();

        /// <summary>
        /// 分段顶界
        /// </summary>
        public CoordBaseEntity LayerTop { get; set; } = new CoordBaseEntity();

        /// <summary>
        /// 段中
        /// </summary>
        public CoordBaseEntity LayerMiddle { get; set; } = new CoordBaseEntity();
    }
}
