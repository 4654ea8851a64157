namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.ACS
{
    /// <summary>
    /// Uboot升级开关
    /// </summary>
    public class UpgradeUbootInfo
    {
        /// <summary>
        /// 1表示开启，0表示关闭
        /// </summary>
        public int Enabled { get; set; }
    }
}
