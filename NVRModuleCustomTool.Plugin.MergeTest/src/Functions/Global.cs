/*
 * Holds the settings and shared objects for one test run, created with a magnet identifier that
 * test steps pass to InjectHelper to fetch the same instance. Most members are public, mutable and
 * set by callers after construction. The constructor sets only MagnetID, and the rest start from
 * field initializers or stay at their type defaults. Folder paths are built from PathConstants
 * roots and end in a backslash, so a file name can be added straight after them. Search threads
 * can share SearchLock to coordinate over the device collections.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace NVRModuleCustomTool.Plugin.MergeTest.Functions
{
    /// <summary>
    /// 为工序设置全局访问类
    /// </summary>
    public class Global
    {
        /// <summary>
        ///  全局属性设置
        /// </summary>
        /// <param name="magnet"></param>
        public Global(string magnet)
        {
            // This is the only value the constructor sets, and it is the key under which test
            // steps look this instance up.
            MagnetID = magnet;
        }
        /// <summary>
        /// This has no initializer, so it is null until something assigns a list; adding to it
        /// before then throws.
        /// </summary>
        public List<CommonInputResult> ResultList;

        /// <summary>
        /// HaveDevice starts as false because it has no initializer.
        /// </summary>
        public bool HaveDevice;
        public string MagnetID = string.Empty;

        public int iLoopTestNum = 3;

        public string TaskCode = string.Empty;

        /// <summary>
        /// 整机搜索到设备列表
        /// </summary>
        public ObservableCollection<NVRModuleCustomTool.Plugin.MergeTest.Model.DeviceModel> DeviceList { get; set; } = new ObservableCollection<NVRModuleCustomTool.Plugin.MergeTest.Model.DeviceModel>();
        /// <summary>
        /// This is a second collection, kept apart from DeviceList, that also starts empty. Filling
        /// one does not change the other.
        /// </summary>
        public ObservableCollection<NVRModuleCustomTool.Plugin.MergeTest.Model.DeviceModel> DeviceListNew { get; set; } = new ObservableCollection<NVRModuleCustomTool.Plugin.MergeTest.Model.DeviceModel>();



        /// <summary>
        /// 设置搜索线程锁实例
        /// </summary>
        public Mutex SearchLock { get; set; } = new Mutex();

        /// <summary>
        /// Web登录用户名
        /// </summary>
        public string Username { get; set; } = "admin";

        /// <summary>
        /// Web登录密码
        /// </summary>
        public string Password { get; set; } = "123456";

        /// <summary>
        /// 文件同步临时目录
        /// </summary>
        public string LocalTempPath { get; set; } = $@"{PathConstants.UserDataPath}Temp\";

        /// <summary>
        /// 文件同步配置参数
        /// </summary>
        public FileSyncModel FileSyncModel { get; set; } = new Model.FileSyncModel();

        /// <summary>
        /// 从配置文件中获取本地组件的列表（文件同步）
        /// </summary>
        public List<LocalMachine> LocalMachineList { get; set; } = new List<LocalMachine>();

        /// <summary>
        /// 配置文件所在目录
        /// </summary>
        public string UserSettingPath { get; set; } = $@"{PathConstants.UserDataPath}UserSetting\";

        /// <summary>
        /// 设置参数缓存保存路径
        /// </summary>
        public string CacheDataPath { get; set; } = $@"{PathConstants.AppdataPath}NVRModuleCustomTool\";
        /// <summary>
        /// Each Global builds its own DeviceController, so two magnet identifiers never share a
        /// controller through this property.
        /// </summary>
        public Torrolor.LANVATRA.DeviceCommunication.API.DeviceController DeviceController { get; set; } = new Torrolor.LANVATRA.DeviceCommunication.API.DeviceController();
        /// <summary>
        /// These are plain strings, separate from the DeviceModel collections above, and the list
        /// starts empty.
        /// </summary>
        public List<string> Devicelist { get; set; } = new List<string>();
        public string TargetFileName { get; set; } = string.Empty;

        public UserConfigModel UserConfigModel { get; set; } = new UserConfigModel();
        /// <summary>
        /// The four labels come from string resources once, when the instance is built. Later
        /// resource changes do not update this list.
        /// </summary>
        public List<string> FileKeyList { get; set; } = new List<string>()
        {
            ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPic"),
            ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPic"),
            ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPic"),
            ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.SoftwareVerPa"),
        };

        /// <summary>
        /// There are three entries, resolved from resources at construction in the same way as
        /// FileKeyList.
        /// </summary>
        public List<string> DefaultFileKeyList { get; set; } = new List<string>()
        {
            ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogo"),
            ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogo"),
            ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.FactoryChannelLogo"),
        };
        /// <summary>
        /// This is a private Messenger instance, so its messages reach only recipients registered
        /// on this Global's messenger.
        /// </summary>
        public DevExpress.Mvvm.Messenger CMMessenger = new DevExpress.Mvvm.Messenger();

        public string PCIP { get; set; } = "192.168.1.2";

       public void Reset()
       {

       }

        /// <summary>
        /// DeviceNumber and SearchTime start at 0 until they are set.
        /// </summary>
        public int DeviceNumber { get; set; }

        public int SearchTime { get; set; }

        /// <summary>
        /// This has no initializer and stays null until assigned, so callers must set it before
        /// use.
        /// </summary>
        public ISDKControl ISdkControl { get; set; }

        public string SoftWarePath { get; set; }

        public bool IsUpgradeUboot { get; set; }

        public string SoftWareType { get; set; }

        public bool IsNeedSetZone { get; set; }

        public string SoftWareVersion { get; set; }

        public bool IsCheckSoftwareVersion { get; set; }

        public bool IsUpdate { get; set; }

        public bool IsCustomized { get; set; }

        public string BootLogoPath { get; set; }

        public string WebLogoPath { get; set; }

        public string PreviewLogoPath { get; set; }

        public string TipStyle { get; set; }

        public bool AllowdeFaultIPCustom { get; set; }

        public string Printer { get; set; }

        public string Template { get; set; }
    }
}
