namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.ACS
{
    /// <summary>
    /// Telnet开关
    /// </summary>
    public class TelnetInfo
    {
        /// <summary>
        /// 1表示开启，0表示关闭
        /// </summary>
        public int Enable { get; set; }
    }
}
