using System.Collections.Generic;
using System.Threading;
using Torrolor.LANVATRA.Common.BasicModel;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.TestUnits.GlobalManagement
{
    /// <summary>
    /// 包含了一个通路中，不同模块之间需要共享的变量/对象列表
    /// </summary>
    public class Global
    {
        /// <summary>
        /// 公钥
        /// </summary>
        public ResponseModel<RSAPublicKey> RSA { get; set; }
        /// <summary>
        /// 条码服务器端口
        /// </summary>
        public string BarcodeServerPort { get; set; }
        /// <summary>
        /// 计算机名字
        /// </summary>
        public string ComputeName { get; set; } = string.Empty;

        /// <summary>
        /// 工单号
        /// </summary>
        public string TaskCode { get; set; } = string.Empty;

        /// <summary>
        /// 源文件路径
        /// </summary>
        public string SoftwarePath { get; set; } = string.Empty;

        /// <summary>
        /// 固件类型
        /// </summary>
        public string SoftwareType { get; set; } = string.Empty;

        /// <summary>
        /// 固件版本
        /// </summary>
        public string SoftwareVersion { get; set; } = string.Empty;

        /// <summary>
        /// 是否有激活码
        /// </summary>
        public string IsHaveActiveCode { get; set; } = "YES";

        /// <summary>
        /// 下载固件到本地的临时存放路径
        /// </summary>
        public string LocalTempPath { get; set; } = PathConstants.UserDataPath + "Temp\\";

        /// <summary>
        /// 条码版本
        /// </summary>
        public string ELabelVer { get; set; } = "1.20";

        /// <summary>
        /// 用户名
        /// </summary>
        public string LoginUsername { get; set; } = "admin";

        /// <summary>
        /// 密码
        /// </summary>
        public string LoginPassword { get; set; } = "<password>";

        /// <summary>
        /// 工序
        /// </summary>
        public List<BaseTestUnit> UserSelectedTestUnits { get; set; } = new List<BaseTestUnit>();


        /// <summary>
        /// 测试模式Register, Query
        /// </summary>
        public string TestMode { get; set; }

        /// <summary>
        /// 测试信息
        /// </summary>
        public string TestInfo { get; set; }

        /// <summary>
        /// 设备列表
        /// </summary>
        public List<string> Devicelist { get; set; } = new List<string>();

        /// <summary>
        /// This is a public field, not a property, and starts at 3. Unlike the other members, it
        /// can be read and written directly, with no accessor.
        /// </summary>
        public int iLoopTestNum = 3;

        /// <summary>
        /// 目标文件名
        /// </summary>
        public string TargetFileName { get; set; } = string.Empty;

        /// <summary>
        /// 电脑IP
        /// </summary>
        public string Pcip { get; set; }


        /// <summary>
        /// RSA公钥
        /// </summary>
        public RSAPublicKey RsaModel { get; set; } = new RSAPublicKey();

        /// <summary>
        /// 防止文件读写时发生异常
        /// </summary>
        public Mutex FileLock { get; set; } = new Mutex(false,"file");     

        /// <summary>
        /// 防止多个DHCP Server同时初始化而产生冲突
        /// </summary>
        public Mutex DhcpLock { get; set; } = new Mutex();

        /// <summary>
        /// 防止TFTP Server端口绑定不成功
        /// </summary>
        public Mutex TftpLock { get; set; } = new Mutex();

        /// <summary>
        /// 获取RSA共钥，应先对该对象加锁，然后赋值（第一个对象获取到公钥后，返回给第二个对象）
        /// </summary>
        public object RsaLock { get; set; } = new object();

        /// <summary>
        /// 是否正向查询
        /// </summary>
        public bool IsForwardQuery { get; set; } = true;
    }
}
