namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.ACS
{
    /// <summary>
    /// 升级状态
    /// </summary>
    public class UpgradeStatus
    {
        /// <summary>
        /// 升级状态
        /// </summary>
        public int UpdateStatus { get; set; }
    }
}
