/*
 * Holds the per-magnet state shared by FunctionHelper, test units and device models: the
 * discovered device list, two lock objects, login credentials, paths, and the values collected by
 * the setup dialogs. Instances are fetched from InjectHelper by magnet id. Every component asking
 * with the same id therefore shares one object and sees the same list and settings.
 */
using CommonModuleCustomTool.Plugin.Ageing.Model;
using DevExpress.Mvvm.Native;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Cache;
using System.Threading;
using System.Timers;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.Ageing.Functions
{
    public class Global
    {
        public List<CommonInputResult> ResultList;
        public string MagnetID = string.Empty;
        public int iLoopTestNum = 3;

        public string TaskCode = string.Empty;
        /// <summary>
        /// Filled by FunctionHelper.DiscoveryCallBack through the UI dispatcher and read by
        /// DeviceCheck. Each entry's Id is the list count plus one at the moment it was added.
        /// </summary>
        public ObservableCollection<DeviceModel> DeviceList { get; set; } = new ObservableCollection<DeviceModel>();
        /// <summary>
        /// 设备升级中互斥量-用于控制同时下发升级的设备数目
        /// </summary>
        public Mutex DHCPLock { get; set; } = new Mutex(); 
        /// <summary>
        /// 设备搜索互斥量-用于控制向列表添加数据互斥
        /// </summary>
        public Mutex SearchLock { get; set; } = new Mutex();
        /// <summary>
        /// 账号名
        /// </summary>
        public string Username {  get; set; } = "admin";
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; } = "123456";
        /// <summary>
        /// 固件本地存储路径
        /// </summary>
        public string LocalTempPath { get; set; } = PathConstants.UserDataPath + @"Temp\";

        /// <summary>
        /// Only the magnet id is taken here; every other member starts from its initializer.
        /// DeviceNumber, SearchTime and ExceptionTime therefore hold 0, 0 and null until the
        /// dialogs fill them.
        /// </summary>
        public Global(string magnet)
        {
            MagnetID = magnet;
        }
        /// <summary>
        /// 升级设备控制实例
        /// </summary>
        public DeviceController DeviceController { get; set; } = new DeviceController();
        /// <summary>
        /// 测试程序文件保存路径 
        /// </summary>
        public string TargetFileName { get; set; } = string.Empty;
        public UserConfigModel UserConfigModel { get; set; }=new UserConfigModel();
        /// <summary>
        /// 本机PC的IP
        /// </summary>
        public string PCIP { get; set; } = "192.168.1.2";
        public LensBasicInfos LensBasicInfos { get; set; } = new LensBasicInfos();
        
        /// <summary>
        /// Starts null, unlike the neighbouring models, which are created by their initializers.
        /// </summary>
        public IspImageCheckInfo IspImageCheckInfo { get; set; }

        /// <summary>
        /// 目标设备数量
        /// </summary>
        public int DeviceNumber { get; set; } 

        /// <summary>
        /// 设备搜索时间
        /// </summary>
        public int SearchTime { get; set; }
        public ISDKControl ISdkControl { get; set; }
        /// <summary>
        /// 是否导入了自定义文件夹（存放设备固件文件）
        /// </summary>
        public bool IsImportCustomFile { get; set; } = false;
        /// <summary>
        /// Set by FunctionHelper.ConfigDialog on OK and by the start/search commands from the saved config.
        /// </summary>
        public string ExceptionTime { get; set; } 

    }
}
