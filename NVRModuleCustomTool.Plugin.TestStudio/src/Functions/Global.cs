/*
 * Holds the settings and shared objects of one test session in Global, and gives test units a way
 * to reach them. Each Global keeps the MagnetID passed to its constructor, and TestUnit fetches
 * both its Global and its FunctionHelper from InjectHelper using its own MagnetID as the key, so
 * units with the same MagnetID look up the same entries. In debug mode the FunctionHelper is
 * fetched under a fixed key instead, while Global is still fetched by MagnetID.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using NVRModuleCustomTool.Plugin.TestStudio.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.PluginModels;

namespace NVRModuleCustomTool.Plugin.TestStudio.Functions
{
    public class Global
    {
        public ObservableCollection<DeviceModel> DeviceList { get; set; } = new ObservableCollection<DeviceModel>();
        public Mutex SearchLock { get; set; } = new Mutex();

        public string Username { get; set; } = "admin";

        public string Password { get; set; } = "123456";

        /// <summary>
        /// Plain string concatenation, so PathConstants.UserDataPath must end with a separator for
        /// Temp to become a subfolder.
        /// </summary>
        public string LocalTempPath { get; set; } = PathConstants.UserDataPath + @"Temp\";

        public DeviceController DeviceController { get; set; } = new DeviceController();
        public ISDKControl ISdkControl { get; set; } = null;
      

        /// <summary>
        /// Unlike the other collections this field has no initializer and stays null until
        /// something assigns it.
        /// </summary>
        public List<CommonInputResult> ResultList;

        public List<string> Devicelist { get; set; } = new List<string>();

        public string TargetFileName { get; set; } = string.Empty;
        public UserConfigModel UserConfigModel { get; set; } = new UserConfigModel();
        public string MagnetID = string.Empty;
        public int iLoopTestNum = 3;
        public string TaskCode = string.Empty;

        #region  多通道测试台参数
        /// <summary>
        /// PC的IP地址
        /// </summary>
        public string PCIP { get; set; } = @"192.168.1.2";
        #endregion

        #region 新流程参数

        public int DeviceNumber { get; set; }
        public int SearchTime { get; set; }
        public string SoftWarePath { get; set; }
        public bool IsUpgradeUboot { get; set; }
        public string SoftWareType { get; set; }
        public bool IsNeedSetZone { get; set; }
        public string SoftWareVersion { get; set; }
        public bool IsCheckSoftwareVersion { get; set; }
        public bool IsUpdate { get; set; }
        public bool IsCustomized { get; set; }
        public string TipStyle { get; set; }
        public string Printer { get; set; }
        public string Template { get; set; }
        #endregion
        /// <summary>
        /// The magnet value passed here is the key that ties this instance to the test units
        /// looking it up.
        /// </summary>
        public Global(string magnet)
        {
            MagnetID = magnet;
        }

        public void Reset()
        {

        }
    }

    public abstract class TestUnit : Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation.BaseTestUnit
    {
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                // Only the FunctionHelper lookup switches to the debug key; GlobalInstance below
                // never does.
                if (ResourceHelper.DebugMode)
                    return InjectHelper.GetInstance<FunctionHelper>("JustDebugModeGuid");
                return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }
        public Global GlobalInstance
        {
            get
            {
                // Each read performs a new lookup, since this property keeps no reference of its
                // own.
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

        /// <summary>
        /// Anything that displays a unit through ToString shows its TestName.
        /// </summary>
        public override string ToString()
        {
            return TestName;
        }
    }


}
