using System.Collections.Generic;

namespace Zenrozo.Microseismic.BaseLib.Models
{
    /// <summary>
    /// 台站方案
    /// </summary>
    public class StationScheme
    {
        /// <summary>
        /// 台站
        /// </summary>
        public List<Station> stations = new List<Station>();

        /// <summary>
        /// 标准通道名
        /// </summary>
        public string StandardChannelName { get; set; }
    }

    /// <summary>
    /// 台站
    /// </summary>
    public class Station
    {
        /// <summary>
        /// 台站名
        /// </summary>
        public string Name { get; set; }
    }
}
