/*  Stand-in for FreeSql (not served here): only the Column attribute that the entities use.  */
using System;

namespace FreeSql.DataAnnotations
{
    /// <summary>
    /// 数据库列名
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ColumnAttribute : Attribute
    {
        /// <summary>
        /// 列名
        /// </summary>
        public string Name { get; set; }
    }
}
