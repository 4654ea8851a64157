namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// Upgrade request. UpgradeType selects the kind of upgrade and FilePath gives where the
    /// package lies.
    /// </summary>
    public class UpgradeInfo
    {
        /// <summary>
        /// 升级类型
        /// </summary>
        public int UpgradeType { set; get; }

        /// <summary>
        /// 升级包存放路径
        /// </summary>
        public string FilePath { set; get; }
    }
}
