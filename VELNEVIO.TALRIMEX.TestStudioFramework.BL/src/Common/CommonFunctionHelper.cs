/*
 * Shared helpers for the test framework. CommonFunctionHelper loads and caches test units from
 * plug-in assemblies and offers file, image, MD5, activation-code and run-log utilities.
 * DataContext holds process-wide settings such as server addresses, connection flags and upload
 * paths. DeviceManagement keeps up to four discovered device addresses in numbered slots.
 * DiscoveryCallBack fills the first free slot with a newly found address, and Ping clears a slot
 * whose device no longer answers; both go through the same lock-guarded slot table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    public class CommonFunctionHelper : Singleton<CommonFunctionHelper>
    {
        /// <summary>
        /// 缓存程序集中的测试项
        /// string:dllpath   List<BaseTestUnit> ：缓存的测试项
        /// </summary>
        private Dictionary<string, List<BaseTestUnit>> dictionaryTestUnits=new Dictionary<string, List<BaseTestUnit>>();
        /// <summary>
        /// Loads an assembly at most once per path. The first call verifies its public key token,
        /// creates one instance of every concrete BaseTestUnit type through its parameterless
        /// constructor, and caches the list; later calls reuse it. The unit is picked by
        /// Key.Equals, taking the first match if several share a key, and returned via Clone()
        /// rather than as the cached instance. A failed check or constructor throws before anything
        /// is cached, so a later call repeats the whole step. A missing key throws KernelException.
        /// </summary>
        public BaseTestUnit GetAllTestUnits(string dllpath, string key)
        {
            List<BaseTestUnit> allTestUnits;
            if (!dictionaryTestUnits.ContainsKey(dllpath))
            {
                allTestUnits = new List<BaseTestUnit>();
                var file = dllpath;
                var ass = Assembly.LoadFile(file);
                //验证公钥是否被修改，防止进行了反编译并修改了源代码
                Singleton<AssemblyHelper>.Instance.CheckPublicKeyTokenAndThrowEx(ass);
                var query = ass.GetTypes().Where(w => !w.IsAbstract && !w.IsInterface && typeof(BaseTestUnit).IsAssignableFrom(w));
                foreach (var item in query)
                    allTestUnits.Add(Activator.CreateInstance(item) as BaseTestUnit);

                dictionaryTestUnits.Add(dllpath, allTestUnits);
            }
            allTestUnits = dictionaryTestUnits[dllpath];
            BaseTestUnit test = allTestUnits.Where(x => x.Key.Equals(key)).FirstOrDefault();
            if (test == null)
            {
                throw new KernelException("程序集" + dllpath + "找不到Key为【" + key + "】的测试项");
            }
            return test.Clone();
        }
        /// <summary>
        /// Returns (true, width, height, null) with pixel sizes as strings. It returns (false,
        /// null, null, exception text) when the file cannot be opened or Image.FromStream cannot
        /// read it.
        /// </summary>
        public Tuple<bool, string, string, string> GetResolution(string fileName)
        {
            string fgW = string.Empty;
            string fgH = string.Empty;
            try
            {
                using (FileStream reader = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    Image img = Image.FromStream(reader);
                    fgW = img.Width.ToString();
                    fgH = img.Height.ToString();
                }
                return new Tuple<bool, string, string, string>(true,fgW,fgH,null);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string, string, string>(false, null, null, ex.ToString());
            }
        }

        /// <summary>
        /// 获取文件的大小，若为大于1k，则以k为单位
        /// </summary>
        /// <param name="fileName">路径</param>
        /// <returns></returns>
        public Tuple<bool, double, string> GetFileSize(string fileName)
        {
            FileInfo info = null;
            double length = 0.0;
            try
            {
                info = new FileInfo(fileName);
                if (info != null && info.Exists)
                {
                    // The size is always in KB, rounded up. For example, 1500 bytes gives
                    // 1500/1024 = 1.46, reported as 2. An empty file gives 0, and any non-empty
                    // file gives at least 1.
                    length = Math.Ceiling((double)info.Length / 1024.0);
                }
                else
                {
                    return new Tuple<bool, double, string>(false, 0.0, "指定的文件路径不正确!");
                }
                return new Tuple<bool, double, string>(true, length, null);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, double, string>(false, 0.0, ex.ToString());
            }
        }

        /// <summary>
        /// 对字符串md5加密
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string GetMd5ForString(string input)
        {
            // ASCII encoding turns each non-ASCII character into '?', so such characters hash as
            // '?'. The result is 32 lowercase hex characters.
            byte[] hashBytes = MD5.Create().ComputeHash(ASCIIEncoding.ASCII.GetBytes(input));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                sb.Append(hashBytes[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获取文件md5
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetMD5HashFromFile(string fileName)
        {
            // Any I/O error, such as a missing or locked file, is logged and yields an empty
            // string instead of a hash.
            try
            {
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));//将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return string.Empty;
            }
        }

        //删除文件夹及其文件夹中的内容
        public void DeleteFolder(string dir)
        {
            // A missing folder is silently ignored; the contents are emptied first and the folder
            // itself is removed last.
            if (Directory.Exists(dir)) //如果存在这个文件夹删除之 
            {
                foreach (string d in Directory.GetFileSystemEntries(dir))
                {
                    if (File.Exists(d))
                        File.Delete(d); //直接删除其中的文件 
                    else
                        DeleteFolder(d); //递归删除子文件夹 
                }
                Directory.Delete(dir, true); //删除已空文件夹 
            }
        }


        /// <summary>
        /// Copies into targetdir under the source's file name, creating the folder when needed, and
        /// returns whether the copy exists afterwards. Any exception is rethrown as a plain
        /// Exception whose message is the original's full text.
        /// </summary>
        public bool FileCopy(string sourceFile, string targetdir)
        {
            string fileName = Path.GetFileName(sourceFile);
            try
            {
                if (!Directory.Exists(targetdir))
                    Directory.CreateDirectory(targetdir);
                // When source and destination resolve to the same path, compared ignoring case,
                // returning here stops the delete below from removing the source file itself.
                if (Path.GetFullPath(sourceFile).Equals(Path.GetFullPath(Path.Combine(targetdir, fileName)), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                if (File.Exists(targetdir + "\\" + fileName))
                    File.Delete(targetdir + "\\" + fileName);
                File.Copy(Path.Combine(sourceFile), Path.Combine(targetdir, fileName), true);
                if (!File.Exists(targetdir + "\\" + fileName))
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString());
            }
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file, so the file ends up holding exactly these
        /// bytes.
        /// </summary>
        public void ByteToFile(byte[] bytes, string fileName)
        {
            //创建一个文件流
            FileStream fs = new FileStream(fileName, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(bytes);
            bw.Close();
            fs.Close();
        }

        /// <summary>
        /// 获取测试凭证
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public string GetActiveCode(string sn)
        {
            // Builds the code from sn and the uppercase hex MD5 of sn, using zero-based positions.
            // It takes sn[10] and sn[14], then sn[11..12] read as a decimal number and written as
            // uppercase hex (e.g. "42" becomes "2A"), then sn[13]. MD5 characters 16-18, 8-15, 2-5
            // and 25-29 follow. sn needs at least 15 characters, or Substring throws.
            string mdsn = GetMd5ForString(sn).ToUpper();
            string str1 = sn.Substring(10, 1) + sn.Substring(14, 1);
            string str2 = Convert.ToInt32(sn.Substring(11, 2)).ToString("X2");
            string str3 = sn.Substring(13, 1);
            String str4 = mdsn.Substring(16, 3);
            String str5 = mdsn.Substring(8, 8);
            //4-----（MD5处理后的第3位到第6位顺序排列组成一段字符）
            String str6 = mdsn.Substring(2, 4);
            //5-----（MD5处理后的第26位到第30位顺序排列组成一段字符）          
            String str7 = mdsn.Substring(25, 5);

            string activeCode = str1 + str2 + str3 + str4 + str5 + str6 + str7;
            // Parts sum to 2+2+1+3+8+4+5 = 25 when sn[11..12] is a number from 0 to 99. A value
            // such as "-1" formats as eight hex digits, making 31 characters and returning
            // ErrorActiveCode.
            if (activeCode.Length != 25)
            {
                return "ErrorActiveCode";
            }
            return activeCode;
        }

        /// <summary>
        /// 输出日志
        /// </summary>
        /// <param name="msg"></param>
        public void Output2Log(string magnetID, string msg, bool isError = false)
        {
            AtsOutputModel model = new AtsOutputModel();
            // Each line is prefixed with the local time, e.g. "14:05:09:message"; errors are shown
            // in red and all other lines in black.
            model.Message = System.DateTime.Now.ToString("HH:mm:ss") + ":" + msg;
            model.OutputColor = isError ? OutputColorType.RED : OutputColorType.BLACK;
            Singleton<MessengerHelper>.Instance.OutputToRun(magnetID, model);
        }

        /// <summary>
        /// 清空日志
        /// </summary>
        /// <param name="magnetID"></param>
        public void ClearLog(string magnetID)
        {
            Singleton<MessengerHelper>.Instance.Clear(magnetID, new AtsOutputModel());
        }
    }

    /// <summary>
    /// Mutable global settings. Addresses and ports start unset and both online flags start false
    /// until other code assigns them.
    /// </summary>
    public class DataContext:Singleton<DataContext>
    {
        #region Param

        #region GlobalParam

        public string MainIP { get; set; }
        public int MainPort { get; set; }

        public string StoreDownLoadIP { get; set; }
        public int StoreDownLoadPort { get; set; }

        public string StandardQueryIP { get; set; }
        public int StandardQueryPort { get; set; }

        /// <summary>
        /// 是否链接（链接中心存储服务）
        /// </summary>
        public bool StoreServerOnline { get; set; } = false;

        /// <summary>
        /// 是否链接（链接标准查询服务）
        /// </summary>
        public bool StandardQueryOnline { get; set; } = false;

        public string UploadPath
        {
            // Recomputed on every read from PathConstants.UserDataPath, ending in a backslash so
            // file names can be appended directly.
            get => PathConstants.UserDataPath + "TestRecordDB\\";
        }

        public DevExpress.Mvvm.Messenger CMMessenger { get; set; }
        
        public System.Threading.Thread BackgroundThread;

        /// <summary>
        /// SFC主目录
        /// </summary>
        public string SFCMainDirPath { get; } = @"C:\Windows\Torrolor_APP_DB4TiaoJiao\";

        public string UploadImageFormat = ".jpg";

        public string UpLoadToken = "UPLOAD_TOKEN_PLACEHOLDER";
        
        public string FocusWindow { get;set; }
        public string ATSID { get; set; }

        public bool IsInternalTestServer { get; set; } = false;

        public Dictionary<string,Dictionary<string,string>> UploadFileList=new Dictionary<string,Dictionary<string,string>>();

        public bool IsFocusOnPictureView { get; set; } = false;

        #endregion
        #endregion
    }



    /// <summary>
    /// Tracks discovered device addresses in slots 1 to MaxCount (4); slot 0 is never used and
    /// stays null. nowCount counts filled slots and is changed only while lockObj is held.
    /// </summary>
    public class DeviceManagement
    {
        public string[] ipList { get; }

        public int MaxCount { get; } = 4;
        private int nowCount = 0;

        private object lockObj = new object();

        public DeviceManagement()
        {
            // The array has MaxCount + 1 entries so slot numbers start at 1. Slots start as empty
            // strings, which the Equals call in FindEmptyAndSet needs, since calling it on null
            // would throw.
            ipList = new string[MaxCount + 1];
            for (int i = 1; i < MaxCount + 1; i++)
            {
                ipList[i] = string.Empty;
            }
        }

        /// <summary>
        /// 发现设备回调函数
        /// </summary>
        public void FindEmptyAndSet(string ip)
        {
            lock (lockObj)
            {
                // With all four slots filled, new addresses are dropped.
                if (nowCount == MaxCount) return;
                int emptyIndex = -1;
                for (int i = 1; i < MaxCount + 1; i++)
                {
                    if (string.IsNullOrEmpty(ipList[i]) && emptyIndex == -1) emptyIndex = i;
                    if (ipList[i].Equals(ip)) return;
                }

                if (emptyIndex != -1)
                {
                    ipList[emptyIndex] = ip;
                    nowCount++;
                }
            }
        }

        /// <summary>
        /// Clearing an already empty slot leaves nowCount unchanged, so the count keeps matching
        /// the filled slots; Reset(0) does nothing because slot 0 is null.
        /// </summary>
        public void Reset(int index)
        {
            lock (lockObj)
            {
                if (!string.IsNullOrEmpty(ipList[index]))
                {
                    ipList[index] = string.Empty;
                    nowCount--;
                }
            }
        }

        /// <summary>
        /// Marshals the native discovery record and registers its address only when the serial
        /// number field has exactly 20 elements and the address is non-empty.
        /// </summary>
        public void DiscoveryCallBack(IntPtr pstDevInfo, IntPtr lpUserData)
        {
            NETDEV_DISCOVERY_DEVINFO_S stDevInfo = (NETDEV_DISCOVERY_DEVINFO_S)System.Runtime.InteropServices.Marshal.PtrToStructure(pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S));
            if (stDevInfo.szDevSerailNum.Count() == 20)
            {
                string ip = stDevInfo.szDevAddr;
                if (!string.IsNullOrEmpty(ip))
                    FindEmptyAndSet(ip);
            }
        }
        /// <summary>
        /// Ping设备
        /// </summary>
        public void Ping(int index)
        {
            // Frees the slot when PingHelper.PingTest reports the device offline; the 1000 ms
            // sleep runs on every call, whether or not the slot was filled.
            if (!string.IsNullOrEmpty(ipList[index]))
            {
                bool online = PingHelper.PingTest(ipList[index], 500);
                if (!online)
                    Reset(index);
            }
            System.Threading.Thread.Sleep(1000);
        }
    }
}
