namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 表更新类型
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// Declared order and numbers must match any stored or transmitted values.
        /// </summary>
        None = 0,

        Insert = 1,

        Update = 2,

        Delete = 3,

        /// <summary>
        /// Distinct from Insert and Update; used when the caller does not know whether the row
        /// exists.
        /// </summary>
        InsertOrUpdate = 4,

        /// <summary>
        /// 由生成方判断插入或更新（按 InsertOrUpdate 处理）
        /// </summary>
        Auto = 5,

        // 缓存表写入方的写法，与读取方（SqlGenerator）的 Insert/Update/Delete 取同一值
        Inserted = Insert,

        Updated = Update,

        Deleted = Delete,
    }
}
