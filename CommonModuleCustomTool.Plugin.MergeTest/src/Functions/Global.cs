/*
 * Holds the shared working state of one plugin instance, keyed by a MagnetID string: device and
 * file lists, test threads and locks, device and Wi-Fi credentials, data folders, label and
 * test-sequence data, and the current UUT. Other classes reach it through
 * InjectHelper.GetInstance<Global>(MagnetID), so every object resolved with the same MagnetID
 * shares one Global. FileName and TestFileName are the only members with behaviour: each
 * assignment is broadcast on this instance's own Messenger under a token that ends in MagnetID. No
 * other member enforces rules on its own.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using System.Windows.Forms;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System.Collections.ObjectModel;
using System.Threading;
using Torrolor.LANVATRA.Frame.Utility;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using Torrolor.LANVATRA.Frame.PluginModels;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public class Global
    {
        /// <summary>
        /// The constructor only stores MagnetID. Every other member comes from its initializer, and
        /// members without one (ResultList, findDeviceThread, IPCControler, VideoPictureBox and
        /// others) stay null until code elsewhere assigns them.
        /// </summary>
        public Global(string magnet)
        {
            MagnetID = magnet;
        }

        public ObservableCollection<UUTControler> UUTControlerList { get; set; }= new ObservableCollection<UUTControler>();
        public ObservableCollection<string> CustomFileList { get; set; }= new ObservableCollection<string>();
        public ObservableCollection<string> FuncFileList { get; set; }= new ObservableCollection<string>();
        public ObservableCollection<string> DeviceTypeList { get; set; }= new ObservableCollection<string>();
        public ObservableCollection<string> NetworkCardList { get; set; }= new ObservableCollection<string>();

        public List<CommonInputResult> ResultList;
        public Dictionary<UUTControler, Thread> DeviceModelThread = new Dictionary<UUTControler, Thread>();
        public Thread findDeviceThread;
        public Thread AutoVideoPlayerThread = null;
        /// <summary>
        /// Marked volatile so that a flag set on one thread is seen by loops polling it on another
        /// thread without taking a lock.
        /// </summary>
        public volatile bool CanStop;
        public int iLoopTestNum = 3;
        public string TaskCode = string.Empty;
        public string CurrentNetworkCard { get; set; }
        public string CurrentCustomFile { get; set; }
        public string CurrentDeviceType { get; set; }

        public string CurrentSoftwarePath { get; set; }
        public bool AutoTest { get; set; }
        /// <summary>
        /// Read and written only through AutoRemoveSuccess() and SetAutoRemoveSuccess(); it starts
        /// as true.
        /// </summary>
        private bool _autoRemoveSuccess { get; set; } = true;
        /// <summary>
        /// RemoveLock is a plain object meant for lock statements, while SearchLock and
        /// TestUnitLock are Mutexes, which must be released by the thread that acquired them.
        /// </summary>
        public object RemoveLock { get; set; }=new object();
        public Mutex SearchLock { get; set; } = new Mutex();

        /// <summary>
        /// A Messenger created for this Global rather than a shared default instance, so only code
        /// that holds this Global can send or receive on it.
        /// </summary>
        public Messenger CMMessenger = new Messenger();
        public SystemConfigModel SystemConfigModel { get; set; } = new SystemConfigModel();
        /// <summary>
        /// 设备访问账号
        /// </summary>
        public string Username { get; set; } = "admin";
        /// <summary>
        /// 设备访问密码
        /// </summary>
        public string Password { get; set; } = "<DEVICE_PASSWORD>";
        /// <summary>
        /// 配网账号
        /// </summary>
        public string WiFi_SSID { get; set; } = "test-wifi";
        /// <summary>
        /// 配网密码
        /// </summary>
        public string WiFi_Key { get; set; } = "<WIFI_KEY>";

        /// <summary>
        /// Each folder is built by plain string concatenation with no separator added after the
        /// base path. Each one ends in a backslash, so a file name can be appended directly.
        /// </summary>
        public string LocalTempPath { get; set; } = PathConstants.UserDataPath + "Temp\\";
        public string UserSettingPath { get; set; } = PathConstants.UserDataPath + "UserSetting\\";
        public string CustomConfigPath { get; set; } = PathConstants.UserDataPath + "UserSetting\\CustomConfig\\";
        public string SoftwarePackPath { get; set; } = PathConstants.UserDataPath + "UserSetting\\Software\\";
        public string TestConfigPath { get; set; } = PathConstants.UserDataPath + "UserSetting\\TestConfig\\";
        public string CacheDataPath { get; set; } = PathConstants.AppdataPath + "CommonModuleCustomTool\\";
        /// <summary>
        /// A public field set by the constructor. It becomes the suffix of the FileName and
        /// TestFileName message tokens.
        /// </summary>
        public string MagnetID = string.Empty;
        public DeviceController DeviceController { get; set; } = new DeviceController();
        public string PCIP { get; set; } = "192.168.1.2"; //默认IP地址
        public UserConfigModel UserConfigModel { get; set; } = new UserConfigModel();
        public ManuinfoModel ManuinfoModel { get; } = new ManuinfoModel();
        public List<LabelModel> LabelModelTemp { get; set; } = new List<LabelModel>();
        public List<LocalMachine> LocalMachineList { get; set; } = new List<LocalMachine>();
        private string _FileName = string.Empty;
        private string _TestFileName = string.Empty;

        #region TestStudio保存和读取配置

        /// <summary>
        /// A fixed, read-only name used when saving and reading TestStudio configuration.
        /// </summary>
        public string TPSName { get; } = "CommonModuleCustomTool.Plugin.MergeTest";
        public string CurrentCfgSequenceName { get; set; } = string.Empty;

        /// <summary>
        /// 是否在升级之前跑脚本
        /// </summary>
        public bool CustomBeforeUpdate { get; set; } = true;

        public List<string> SavedTestItemList = new List<string>();

        public List<TestItemModel> TestItemModelList = new List<TestItemModel>();

        public List<LocalTestUnitModel> TestSequence { get; set; } = new List<LocalTestUnitModel>();
        #endregion
        /// <summary>
        /// 测试序列
        /// </summary>
        public List<TestBusiness> TestBusinessList { get; set; }= new List<TestBusiness>();
        public UUTControler UUTControler { get; set; }= new UUTControler();

        /// <summary>
        /// Starts at -1, which is below every valid list index.
        /// </summary>
        public int CurrentTestItemIndex = -1;


        public Mutex TestUnitLock { get; set; }= new Mutex();

        public Dictionary<int, string> UUTIdAndMacDic = new Dictionary<int, string>();

        public Dictionary<string, string> TestButtonContentDic = new Dictionary<string, string>();
        /// <summary>
        /// Every assignment sends a message, even when the value is unchanged. For example, with
        /// MagnetID "A", setting FileName to "x.cfg" sends "x.cfg" under the token
        /// "EditStateChanged_A".
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                CMMessenger.Send(_FileName, "EditStateChanged_" + MagnetID);
            }
        }

        /// <summary>
        /// Works the same way as FileName, but uses the token prefix "TestStateChanged_".
        /// </summary>
        public string TestFileName
        {
            get
            {
                return _TestFileName;
            }
            set
            {
                _TestFileName = value;
                CMMessenger.Send(_TestFileName, "TestStateChanged_" + MagnetID);
            }
        }

        public bool AutoRemoveSuccess()
        {
            return _autoRemoveSuccess;
        }

        public void SetAutoRemoveSuccess(bool flag)
        {
            _autoRemoveSuccess = flag;
        }

        public IPCControler IPCControler { get; set; }
        public PictureBox VideoPictureBox { get; set; }
        public ISDKControl ISdkControl { get; set; }
        public string PrototypeName { get; set; }
        /// <summary>
        /// 是否导入了定制配置文件
        /// </summary>
        public bool IsImportCustomFile { get; set; }

        /// <summary>
        /// 是否自定义了base info
        /// </summary>
        public bool IsCustomBasicInfo { get; set; }
        /// <summary>
        /// 是否自定义了功能性数据
        /// </summary>
        public bool IsCustomFuntionInfo { get; set; }

        public string LabelTempPath { get; set; }
        public IspImageCheckInfo IspImageCheckInfo { get; set; }

        /// <summary>
        /// UUTId对应数组的索引
        /// </summary>
        public int UUTIdIndex { get; set; }
        public bool IsAutoPrint { get; set; }
    }
}
