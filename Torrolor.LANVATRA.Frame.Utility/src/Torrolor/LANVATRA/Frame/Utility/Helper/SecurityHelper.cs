using System;
using System.Security.Cryptography;
using System.Text;

namespace Torrolor.LANVATRA.Frame.Utility.Helper
{
    /// <summary>
    /// 编码、摘要与解密
    /// </summary>
    public static class SecurityHelper
    {
        /// <summary>
        /// Base64解码为UTF-8字符串
        /// </summary>
        public static string DecodeBase64(string base64)
        {
            // Throws FormatException for text that is not valid Base64.
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        /// <summary>
        /// 对称解密。加密所用的密钥与算法不在本程序中，这里不能解密任何内容，一律抛出，
        /// 使依赖它的授权文件始终被拒绝。
        /// </summary>
        public static string SDecryptString(string cipherText)
        {
            throw new CryptographicException("无法解密：对称密钥不可用");
        }

        /// <summary>
        /// UTF-8字符串的MD5（32位小写十六进制）
        /// </summary>
        public static string Md5Sum(string text)
        {
            // Null is hashed as an empty string. The 16 hash bytes become 32 characters, two
            // lowercase hex digits each, e.g. byte 10 gives "0a".
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                var sb = new StringBuilder(32);
                foreach (var b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
