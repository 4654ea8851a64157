namespace Torrolor.LANVATRA.Frame.Utility.Models
{
    /// <summary>
    /// 授权文件：授权内容（JSON）及其签名
    /// </summary>
    public class LicenseFileModel
    {
        /// <summary>
        /// 授权内容（LicenseInfoModel 的JSON）
        /// </summary>
        public string SourceData { get; set; }

        /// <summary>
        /// SourceData 的RSA/SHA1签名（Base64）
        /// </summary>
        public string SignedData { get; set; }

        /// <summary>
        /// 用内置公钥验证签名
        /// </summary>
        public bool VerifyData()
        {
            if (string.IsNullOrEmpty(SourceData) || string.IsNullOrEmpty(SignedData))
            {
                return false;
            }
            return LicenseClientHelper.VerifySignedHash(SourceData, SignedData);
        }
    }
}
