namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 缓存表管理接口
    /// </summary>
    public interface ICacheTableManager
    {
        /// <summary>
        /// 获取表格
        /// </summary>
        ICacheTableInfo this[string tableName] { get; }

        /// <summary>
        /// 内存缓存表
        /// </summary>
        MemoryCacheModel MemoryCacheTable { get; }

        /// <summary>
        /// 缓存中是否有包含的表名
        /// </summary>
        bool ContainsTable(string tableName);
    }
}
