using FreeSql.DataAnnotations;


namespace Zenrozo.Microseismic.BaseLib.Entitys
{
    /// <summary>
    /// 坐标基类
    /// </summary>
    public class CoordBaseEntity
    {
        /// <summary>
        /// X坐标
        /// </summary>
        [Column(Name = "X")]
        public double X { get; set; }

        /// <summary>
        /// Y坐标
        /// </summary>
        [Column(Name = "Y")]
        public double Y { get; set; }

        /// <summary>
        /// Z坐标
        /// </summary>
        [Column(Name = "Z")]
        public double Z { get; set; }


        /// <summary>
        /// 垂深
        /// </summary>
        public double MD { get; set; }



    }
}
