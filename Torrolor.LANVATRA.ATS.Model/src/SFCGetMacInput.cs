namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// SFC获取Mac入参参数
    /// </summary>
    public class SFCGetMacInput
    {
        /// <summary>
        /// SN码
        /// </summary>
        public string SN { set; get; }

        /// <summary>
        /// Mac头码
        /// </summary>
        public string MacHead { set; get; }
    }
}
