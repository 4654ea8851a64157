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
    }
}
