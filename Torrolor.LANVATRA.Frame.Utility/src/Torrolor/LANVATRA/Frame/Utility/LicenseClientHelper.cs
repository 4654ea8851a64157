/*
 * Checks a license string and unpacks its payload. VerifyLicense Base64-decodes and decrypts the
 * string to JSON, reads a license file model, asks that model to verify itself, and then
 * deserializes the model's source data into license info. VerifySignedHash is an RSA signature
 * check against the embedded public key blob, using SHA1 over the ASCII bytes of the data.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using Torrolor.LANVATRA.Frame.Utility.Models;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 授权验证
    /// </summary>
    public static class LicenseClientHelper
    {
        /// <summary>
        /// 验证授权
        /// </summary>
        public static Tuple<bool, LicenseInfoModel> VerifyLicense(string license)
        {
            try
            {
                var json = SecurityHelper.SDecryptString(SecurityHelper.DecodeBase64(license));
                var licenseFile = json.JsonDeserialize<LicenseFileModel>();
                // A failed check is raised as an exception rather than returned, so a returned
                // tuple always carries true and callers learn of failure only by catching.
                if (!licenseFile.VerifyData())
                {
                    throw new Exception("License异常");
                }
                var licenseInfo = licenseFile.SourceData.JsonDeserialize<LicenseInfoModel>();
                return new Tuple<bool, LicenseInfoModel>(true, licenseInfo);
            }
            catch (Exception ee)
            {
                throw ee;
            }
        }

        /// <summary>
        /// 验证数据完整性
        /// </summary>
        internal static bool VerifySignedHash(string str_DataToVerify, string str_SignedData)
        {
            // Bad Base64 in the signature throws FormatException here, before the try, so only
            // CryptographicException is turned into false.
            byte[] SignedData = Convert.FromBase64String(str_SignedData);
            // ASCII encoding maps non-ASCII characters to '?', so the signature must have been
            // made over the same ASCII-mapped bytes.
            byte[] DataToVerify = new ASCIIEncoding().GetBytes(str_DataToVerify);
            try
            {
                RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider();
                // The key is a CryptoAPI public key blob, which is why ImportCspBlob is used
                // rather than XML or PEM import.
                RSAalg.ImportCspBlob(Convert.FromBase64String(str_Public_Key));

                // Verify the data using the signature.  Pass a new instance of SHA1CryptoServiceProvider
                // to specify the use of SHA1 for hashing.
                return RSAalg.VerifyData(DataToVerify, new SHA1CryptoServiceProvider(), SignedData);
            }
            catch (CryptographicException ce)
            {
                LoggerHelper.DefaultLogger.Error(ce);
                return false;
            }
        }

        //授权公钥
        private static string str_Public_Key = "BgIAAACkAABSU0ExAAQAAAEAAQC1aQQ2/IPLEWhC0snleo5SeZJ41vY3TKJv32tpBCxzQ83hV96xwo8VOvZaI+fOQfPX9+8AXVPY0pL/uHEh+q+n2+vZ5/BvnRfbiFutFfEFYqppKvkYOrgUuVG8tomtdkp+8RAGlktksRftJdtYn0QGz+LcsEaGrX0tYn9MGnQatQ==";
    }
}
