namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// Uboot升级配置
    /// </summary>
    public class UpgradeUbootInfo
    {
        /// <summary>
        /// 使能 0:不允许,1:允许
        /// </summary>
        public int Enable { set; get; }
    }

}
