namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// Values are explicit, and Normal (0) is the default for an unset field.
    /// </summary>
    public enum MissionCommond
    {
        /// <summary>
        /// 一般的正常测试
        /// </summary>
        Normal = 0,

        /// <summary>
        /// SFC获取结果导致的补测
        /// </summary>
        Repair = 1,

        /// <summary>
        /// 不强制保存数据，再重新进行测试，并强制保存数据
        /// </summary>
        Edit = 2,

        /// <summary>
        /// 获取SFC效果文件读取类型，直接测试，无需进行插入动作
        /// </summary>
        Fast = 3,
    }
}
