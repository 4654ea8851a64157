namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// The string fields default to empty instead of null, and SurplusAmount is -1 when the server
    /// returned no count.
    /// </summary>
    public class LicenseResponse
    {
        /// <summary>
        /// 返回的UUID
        /// </summary>
        public string UUID { get; set; }

        /// <summary>
        /// 返回的工厂代码
        /// </summary>
        public string FactoryCode { get; set; } = string.Empty;

        /// <summary>
        /// 返回的授权内容License
        /// </summary>
        public string License { get; set; } = string.Empty;

        /// <summary>
        /// 返回的机型料号(机型名称)
        /// </summary>
        public string PrototypeName { get; set; } = string.Empty;

        /// <summary>
        /// 剩余数量,-1为未返回数据
        /// </summary>
        public int SurplusAmount { get; set; } = -1;
    }
}
