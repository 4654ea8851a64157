using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 实体接口
    /// </summary>
    public interface IEntityBase
    {
        /// <summary>
        /// 表名
        /// </summary>
        string TableName { get; }

        /// <summary>
        /// 最近一次更新类型
        /// </summary>
        UpdateType UpdateType { get; }

        /// <summary>
        /// 列信息
        /// </summary>
        ConcurrentDictionary<string, object> ColumnValueDict { get; }

        /// <summary>
        /// 重新在字典中生成值
        /// </summary>
        void GenerateValue();

        /// <summary>
        /// 主键值
        /// </summary>
        string PrimaryKeyValue { get; }

        /// <summary>
        /// Column names that make up the key behind PrimaryKeyValue.
        /// </summary>
        List<string> PrimaryKeys { get; }
    }
}
