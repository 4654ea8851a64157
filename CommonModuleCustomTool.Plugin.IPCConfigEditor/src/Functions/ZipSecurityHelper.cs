/*
 * Wraps a native library that encrypts and decrypts files and encrypts password strings, with one
 * wrapper class per process bitness behind the AlgoZipBase interface. Init must run first: it adds
 * the library folder under the application root to the DLL search path and loads the library by
 * full path, so later P/Invoke calls bind to it by name. Paths and text cross the native boundary
 * as GB2312 bytes ending in a zero byte. The password result comes back through a fixed
 * caller-owned buffer and a length passed by reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Torrolor.LANVATRA.Frame.Utility;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions
{
    /// <summary>
    /// Only groups the interface and the two implementations; it holds no state of its own.
    /// </summary>
    public class ZipSecurityHelper
    {
        /// <summary>
        /// 压缩加密算法操作方式
        /// </summary>
        public interface AlgoZipBase
        {
            /// <summary>
            /// 初始化操作
            /// </summary>
            void Init();
            /// <summary>
            /// 解密操作
            /// </summary>
            /// <param name="sourcePath">解密源文件</param>
            /// <param name="targetPath">解密输出文件</param>
            void DecryptFile(string sourcePath, string targetPath);
            /// <summary>
            /// 加密操作
            /// </summary>
            /// <param name="sourcePath">加密源文件</param>
            /// <param name="targetPath">加密输出文件</param>
            void EncryptFile(string sourcePath, string targetPath);
            /// <summary>
            /// 密码加密操作
            /// </summary>
            /// <param name="plaintext">明文</param>
            string EncryptPassword(string plaintext);
        }

        #region X64
        /// <summary>
        /// 64位系统下的压缩加密算法操作方式
        /// </summary>
        public class AlgoZipFunc64 : AlgoZipBase
        {
            /// <summary>
            /// A bare file name, which DllImport resolves through the search path set up in Init.
            /// </summary>
            public const string DLLPath = "OdmISPFileEncrypt_x64.dll";
            /// <summary>
            /// Every string passed to or read from the library is converted with this code page, so
            /// characters outside GB2312 cannot pass through unchanged.
            /// </summary>
            public Encoding GB2312 { get; } = Encoding.GetEncoding("gb2312");

            [DllImport("kernel32.dll")]
            private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string dllToLoad);

            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern bool SetDllDirectory(string path);

            /// <summary>
            /// The byte arrays are read as zero-terminated strings, so the callers append a zero.
            /// </summary>
            [DllImport(DLLPath, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            protected static extern IntPtr MW_EncryptFile(byte[] sourcePath, byte[] targetPath);
            [DllImport(DLLPath, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            protected static extern IntPtr MW_DecryptFile(byte[] sourcePath, byte[] targetPath);
            [DllImport(DLLPath, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            protected static extern IntPtr MW_EncryptPassword(byte[] plaintext, byte[] ciphertext, ref int ciphertextLen);

            /// <summary>
            /// Must be called before any other method. Without it, the first native call searches
            /// only the default DLL locations and can fail with DllNotFoundException.
            /// </summary>
            public void Init()
            {
                // Built by plain concatenation, so RootPath is expected to end with a path
                // separator.
                string curDirPath = PathConstants.RootPath + "Torrolor.LANVATRA\\Resources\\Libs\\Odm\\";

                SetDllDirectory(curDirPath);
                // Loading by full path keeps a same-named library elsewhere on the search path
                // from being picked up first.
                LoadLibrary(curDirPath + DLLPath);
            }

            public void DecryptFile(string sourcePath, string targetPath)
            {
                MW_DecryptFile(GB2312.GetBytes(sourcePath + "\0"), GB2312.GetBytes(targetPath + "\0"));
            }

            public void EncryptFile(string sourcePath, string targetPath)
            {
                MW_EncryptFile(GB2312.GetBytes(sourcePath + "\0"), GB2312.GetBytes(targetPath + "\0"));
            }

            /// <summary>
            /// The native call fills a 500-byte buffer and reports through buffLen how many bytes
            /// to keep, and only that many are decoded; a reported length of 24 gives a string from
            /// the first 24 bytes. If buffLen stays 0 the result is empty, and a length above 500
            /// makes Array.Copy throw.
            /// </summary>
            public string EncryptPassword(string plaintext)
            {
                byte[] buff = new byte[500];
                int buffLen = 0;
                MW_EncryptPassword(GB2312.GetBytes(plaintext + "\0"), buff, ref buffLen);
                byte[] currBuf = new byte[buffLen];
                System.Array.Copy(buff, 0, currBuf, 0, buffLen);

                return GB2312.GetString(currBuf);
            }
        }
        #endregion X64

        #region X86
        /// <summary>
        /// 32位系统下的压缩加密算法操作方式
        /// </summary>
        public class AlgoZipFunc32 : AlgoZipBase
        {
            /// <summary>
            /// Same as AlgoZipFunc64 except that it names the 32-bit library, which only a 32-bit
            /// process can load.
            /// </summary>
            public const string DLLPath = "OdmISPFileEncrypt_x86.dll";
            public Encoding GB2312 { get; } = Encoding.GetEncoding("gb2312");

            [DllImport("kernel32.dll")]
            private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string dllToLoad);

            [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
            private static extern bool SetDllDirectory(string path);

            [DllImport(DLLPath, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            protected static extern IntPtr MW_EncryptFile(byte[] sourcePath, byte[] targetPath);
            [DllImport(DLLPath, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            protected static extern IntPtr MW_DecryptFile(byte[] sourcePath, byte[] targetPath);
            [DllImport(DLLPath, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            protected static extern IntPtr MW_EncryptPassword(byte[] plaintext, byte[] ciphertext, ref int ciphertextLen);

            public void Init()
            {
                // Uses the same folder as the 64-bit wrapper; only the file name differs.
                string curDirPath = PathConstants.RootPath + "Torrolor.LANVATRA\\Resources\\Libs\\Odm\\";

                SetDllDirectory(curDirPath);
                LoadLibrary(curDirPath + DLLPath);
            }

            public void DecryptFile(string sourcePath, string targetPath)
            {
                MW_DecryptFile(GB2312.GetBytes(sourcePath + "\0"), GB2312.GetBytes(targetPath + "\0"));
            }

            public void EncryptFile(string sourcePath, string targetPath)
            {
                MW_EncryptFile(GB2312.GetBytes(sourcePath + "\0"), GB2312.GetBytes(targetPath + "\0"));
            }

            /// <summary>
            /// Same buffer handling as the 64-bit version: up to 500 bytes, trimmed to the length
            /// passed back through buffLen.
            /// </summary>
            public string EncryptPassword(string plaintext)
            {
                byte[] buff = new byte[500];
                int buffLen = 0;
                MW_EncryptPassword(GB2312.GetBytes(plaintext + "\0"), buff, ref buffLen);
                byte[] currBuf = new byte[buffLen];
                System.Array.Copy(buff, 0, currBuf, 0, buffLen);

                return GB2312.GetString(currBuf);
            }
        }
        #endregion X86
    }
}
