/*
 * Holds the shared state for one test run. It covers the device lists and search results, the
 * login defaults, the local temp path, the selected and queued test units, the upgrade and
 * customization flags, and the print settings. An instance is built with an ID string stored in
 * MagnetID. TestUnit later fetches it from InjectHelper under that same ID, so each test unit
 * registered with that ID reads and writes the same fields. Reference-typed properties without an
 * initializer stay null until some caller assigns them.
 */
using System.Collections.Generic;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginModels;
using CustomModel = CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using System.Windows;
using System.Threading;
using DevExpress.Mvvm;
using System.Net.Sockets;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using System.Collections.ObjectModel;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.Functions
{
    public class Global
    {
        /// <summary>
        /// Both locks are unnamed Mutex objects that start unowned. A Mutex belongs to the thread
        /// that acquires it, so ReleaseMutex must be called on that same thread.
        /// </summary>
        public Mutex DHCPLock { get; set; } = new Mutex();
        public Mutex SearchLock { get; set; } = new Mutex();
        /// <summary>
        /// This observable list raises change notifications, so bound views update when devices are
        /// added or removed. It is a separate member from the string list Devicelist below, and the
        /// two names differ only in letter case.
        /// </summary>
        public ObservableCollection<CustomModel.DeviceModel> DeviceList { get; set; }
            = new ObservableCollection<CustomModel.DeviceModel>();
        /// <summary>
        /// These are the starting login values for every new Global, and callers may overwrite them
        /// per run.
        /// </summary>
        public string Username { get; set; } = "admin";
        public string Password { get; set; } = "123456";

        /// <summary>
        /// 本地临时目录地址
        /// </summary>
        public string LocalTempPath { get; set; } = $"{PathConstants.UserDataPath}Temp\\";

        /// <summary>
        /// Each Global creates its own DeviceController, so separate test runs do not share one
        /// controller.
        /// </summary>
        public DeviceController DeviceController { get; set; } = new DeviceController();

        /// <summary>
        /// This holds plain strings, apart from the DeviceModel entries in DeviceList.
        /// </summary>
        public List<string> Devicelist { get; set; } = new List<string>();
        public string TargetFileName { get; set; } = string.Empty;
        /// <summary>
        /// MagnetID is a public field rather than a property. The constructor sets it, and TestUnit
        /// uses the same value as the InjectHelper key.
        /// </summary>
        public string MagnetID = string.Empty;
        /// <summary>
        /// 当前测试单元的透传数据
        /// </summary>
        public VELNEVIO.TALRIMEX.TestStudioFramework.Model.UserConfigModel UserConfigModel { get; set; } = new VELNEVIO.TALRIMEX.TestStudioFramework.Model.UserConfigModel();

        /// <summary>
        /// 用户手动选择的全部测试单元
        /// </summary>
        public List<BaseTestUnit> UserSelectedTestUnits { get; set; } = new List<BaseTestUnit>();

        /// <summary>
        /// 执行列表
        /// </summary>
        public CustomModel.TestUnitSource UpgradeTestUnits { get; set; } = new CustomModel.TestUnitSource();
        /// <summary>
        /// 执行列表
        /// </summary>
        public CustomModel.TestUnitSource TestUnits { get; set; } = new CustomModel.TestUnitSource();

        /// <summary>
        /// Loop任务参数
        /// </summary>
        public int iLoopTestNum = 3;

        /// <summary>
        /// PC IP
        /// </summary>
        public string PCIP { get; set; } = "192.168.1.2";

        /// <summary>
        /// 上传自定义文件总容量
        /// </summary>
        public long CustomFileTotalSpace;

        /// <summary>
        /// 设备的Logo，Alarm audio,image,Customized文件夹的容量
        /// </summary>
        public long DevFreeSpace;

        /// <summary>
        /// 新OIO任务单号
        /// </summary>
        public string TaskCode = string.Empty;

        /// <summary>
        /// ODM版本信息
        /// </summary>
        public ODMVersionModel ODMVersionModel { get; set; } = new ODMVersionModel() { LogoVer = "0", CustomizedVer = "0", AlarmAudioVer = "0", ImageVer = "0" };
        /// <summary>
        /// 各测试视图的result数据（用于生成ContainerView）
        /// </summary>
        public List<CommonInputResult> ResultList;

        /// <summary>
        /// The magnet argument becomes MagnetID. It should match the key this instance is
        /// registered under, so TestUnit lookups find it.
        /// </summary>
        public Global(string magnet)
        {
            this.MagnetID = magnet;
        }

        /// <summary>
        /// Reset has an empty body, so calling it leaves every field and list as it was.
        /// </summary>
        public void Reset()
        {

        }
        /// <summary>
        /// These members have no initializer, so they start as null, 0 or false until set.
        /// </summary>
        public IspImageCheckInfo IspImageCheckInfo { get; set; }
        public int DeviceNumber { get; set; }
        public int SearchTime { get; set; }
        public ISDKControl ISdkControl { get; set; }
        public string SoftWarePath { get; set; }
        public bool IsUpgradeUboot { get; set; }
        /// <summary>
        /// IPC软件版本号
        /// </summary>
        public string SoftWareVersion { get; set; }
        /// <summary>
        /// 检查软件版本号
        /// </summary>
        public bool IsCheckSoftwareVersion { get; set; }

        /// <summary>
        /// IsUpdate and IsUpgradeUboot both start as false and are only true once a caller sets
        /// them.
        /// </summary>
        public bool IsUpdate { get; set; }
        /// <summary>
        /// 自定义选项
        /// </summary>
        public bool IsCustomized { get; set; }
        /// <summary>
        /// 导入自定义文件
        /// </summary>
        public bool IsImportCustomFile { get; set; }
        /// <summary>
        /// 自定义基本信息
        /// </summary>
        public bool IsCustomBasicInfo { get; set; }
        /// <summary>
        /// 自定义功能信息
        /// </summary>
        public bool IsCustomFuntionInfo { get; set; }

        //是否是FrameTool中选择测试的类型
        public string TipStyle { get; set; }
        /// <summary>
        /// 机型名
        /// </summary>
        public string PrototypeName { get; set; }

        /// <summary>
        /// 打印
        /// </summary>
        public string Printer { get; set; }
        /// <summary>
        /// 打印模板
        /// </summary>
        public string Template { get; set; }
    }
}
