namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// IPC upgrade progress. It shares its name with ACS.UpgradeStatus, so qualify it by namespace.
    /// </summary>
    public class UpgradeStatus
    {
        /// <summary>
        /// 升级文件ID
        /// </summary>
        public int ID { set; get; }

        /// <summary>
        /// 升级状态
        /// </summary>
        public int Status { set; get; }

        /// <summary>
        /// 升级百分比
        /// </summary>
        public int Percent { set; get; }
    }
}
