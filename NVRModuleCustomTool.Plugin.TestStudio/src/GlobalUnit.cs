/*
 * Handles station-level setup and teardown for a multi-unit run, looking up the shared
 * FunctionHelper and Global objects by MagnetID through InjectHelper on every access. SysInitFunc
 * runs the operator dialogs. It removes existing controllers, asks for a selection, then,
 * depending on the flags, loads a customization config from the user settings folder and prepares
 * a software upgrade. It ends by sending a summary string to the info display. ParrarellTestInit
 * builds one UUTControler per entry of GlobalInstance.DeviceList and copies that device's IP, MAC
 * and serial onto the controller's board. SysExitFunc terminates two named helper processes.
 */
using DevExpress.Mvvm;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Remoting;
using System.Windows;
using VELNEVIO.ATSProject.Common.Port;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCenter;
using FunctionHelper = NVRModuleCustomTool.Plugin.TestStudio.Functions.FunctionHelper;
using System.Net.NetworkInformation;
using NVRModuleCustomTool.Plugin.TestStudio.Model;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.ATSProject.Common;
using Torrolor.LANVATRA.Frame.UserControls;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;

namespace NVRModuleCustomTool.Plugin.TestStudio
{
    /// <summary>
    /// 流程的基本驱动
    /// 所有逻辑操作前后
    /// </summary>
    public class GlobalUnit : GlobalFunction<UUTControler>
    {



        /// <summary>
        /// 功能助手实例
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                // The instance is looked up by MagnetID on every access and never cached here, so
                // every caller keyed by the same MagnetID goes through the same lookup.
                return InjectHelper.GetInstance<FunctionHelper>(this.MagnetID);
            }
        }

        /// <summary>
        /// Global实例
        /// </summary>
        public Functions.Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Functions.Global>(this.MagnetID);
            }
        }

        /// <summary>
        /// Created once per GlobalUnit; SysInitFunc reads its Language to decide whether a time
        /// zone step is needed.
        /// </summary>
        public ManuinfoModel ManuinfoModel { get; } = new ManuinfoModel();

        /// <summary>
        /// 构造函数，初始化工站名称
        /// </summary>
        public GlobalUnit(string MagnetId)
            : base(MagnetId)
        {
            // TPSName is set to the plugin's namespace string, and TaskCode starts empty.
            TPSName = "NVRModuleCustomTool.Plugin.TestStudio";
            TaskCode = "";
        }

        protected override bool ParrarellTestInit()
        {
            // The count is captured once, so the loop bound stays fixed even if removing a
            // controller changes UUTControlersCount.
            int tempCount = this.UUTControlersCount;
            for (int i = 1; i <= tempCount; i++)
            {
                this.RemoveControlerById(i);
            }
            // Controller ids are 1-based while DeviceList is 0-based, so three devices give
            // controllers 1, 2 and 3 reading DeviceList[0], [1] and [2].
            for (int uutId = 1; uutId <= GlobalInstance.DeviceList.Count; uutId++)
            {
                UUTControler controler = GetUUTControlerById(uutId);
                // The handler is found by matching device Id to uutId, whereas the board fields
                // below are read by list position uutId - 1.
                controler.TestResultChanged += GlobalInstance.DeviceList.Where(x => x.Id == uutId).ToList().FirstOrDefault().UutControler_TestResultChanged;
                // VariableInit runs before the IP, MAC and barcode assignments below.
                controler.TestBoard.VariableInit();
                // Each board gets an IPC device from the shared DeviceController with the SDKV3
                // API type.
                controler.TestBoard.IPC =GlobalInstance.DeviceController.GetIPCDevice(ApiType.SDKV3);
                controler.TestBoard.IPAddress = GlobalInstance.DeviceList[uutId - 1].IP;
                controler.TestBoard.MAC = GlobalInstance.DeviceList[uutId - 1].Mac;
                controler.TestBoard.FullBarcode = GlobalInstance.DeviceList[uutId - 1].Sn;
            }

            return true;
        }

       

        /// <summary>
        /// 结束工站初始化函数
        /// </summary>
        /// <returns>初始化成功或失败</returns>
        protected override bool SysExitFunc()
        {
            // FindAndTerminate receives these process names when the station shuts down.
            string[] tftpAppNameArray = { "tftpd32", "OpenDHCPServer" };
            Singleton<ToolkitsHelper>.Instance.FindAndTerminate(tftpAppNameArray);
            return true;
        }


        /// <summary>
        /// 工站初始化函数
        /// </summary>
        /// <returns>初始化成功或失败</returns>
        protected override bool SysInitFunc()
        {
            // Existing controllers are cleared with the same 1-based loop as ParrarellTestInit,
            // before any dialog is shown.
            int tempCount = this.UUTControlersCount;

            for (int i = 1; i <= tempCount; i++)
            {
                this.RemoveControlerById(i);
            }
            // Item1 false from the selection dialog aborts init before any folder or file work is
            // done.
            if (!FunctionHelperInstance.UserSelectDialog().Item1)
                return false;

            // The local temp folder is created if it is missing, so later copy and compress steps
            // have a target.
            DirectoryInfo directoryInfo = new DirectoryInfo(GlobalInstance.LocalTempPath);
            if (!directoryInfo.Exists)
                directoryInfo.Create();

            // Collects the step summary that is sent to the info display at the end.
            string pludesInfo = string.Empty;
            if(GlobalInstance.IsCustomized)
            {
                 // Each subfolder name under UserSetting becomes one entry of
                 // GlobalInstance.Devicelist (a different member from DeviceList), refilled before
                 // the name input dialog runs.
                 string stanrdOperationfolder = PathConstants.UserDataPath + @"\UserSetting\";
                GlobalInstance.Devicelist.Clear();
                Directory.GetDirectories(stanrdOperationfolder).ToList().ForEach(x =>
                {
                    GlobalInstance.Devicelist.Add(Path.GetFileName(x));
                });
                var result = FunctionHelperInstance.CustomizedNameInputDialog();
                if (!result.Item1)
                    return false;

                // The folder name is the text before the first dot of TargetFileName, so "A.json"
                // resolves to UserSetting\A\A.json and "A.v2.json" to UserSetting\A\A.v2.json.
                var filepath = stanrdOperationfolder + GlobalInstance.TargetFileName.Split('.')[0] + @"\" + GlobalInstance.TargetFileName;
                if(!File.Exists(filepath))
                {
                    MessageLightDialog.ShowTip("配置文件"+GlobalInstance.TargetFileName+"不存在！", "提示");
                    return false;
                }
                // Item1 is the success flag and Item2 the loaded model; only a successful load
                // replaces GlobalInstance.UserConfigModel.
                var tempconfig = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<VELNEVIO.TALRIMEX.TestStudioFramework.Model.UserConfigModel>(filepath);
                if(tempconfig.Item1)
                {
                    GlobalInstance.UserConfigModel= tempconfig.Item2;
                }
                else
                {
                    MessageLightDialog.ShowError("配置文件不兼容！", "提示");
                    return false;
                }
                // LoadConfig is called only after the model has been stored in GlobalInstance.
                FunctionHelperInstance.LoadConfig( GlobalInstance.UserConfigModel);

                // A failed compression of the custom files aborts station init.
                if (!FunctionHelperInstance.CustomFileCompress())
                {
                    return false;
                }
                pludesInfo += "执行步骤：定制\n";
                pludesInfo += "定制方案：" + GlobalInstance.TargetFileName.Split('.')[0] + "\n";
            }
            if (GlobalInstance.IsUpdate)
            {
                // A time zone step is needed unless the run is customized and
                // ManuinfoModel.Language is non-empty; for example, customized with Language "en"
                // gives false, and not customized gives true.
                if (!GlobalInstance.IsCustomized || string.IsNullOrEmpty(ManuinfoModel.Language))
                    GlobalInstance.IsNeedSetZone = true;
                else
                    GlobalInstance.IsNeedSetZone = false;
               
                // The software path must be chosen and the copy must succeed, or init fails.
                if (!FunctionHelperInstance.SoftWarePathSelectDialog().Item1)
                    return false;
                if (!FunctionHelperInstance.SoftwareCopy())
                    return false;
                if(GlobalInstance.IsNeedSetZone)
                {
                    // Time zone files are compressed only when IsNeedSetZone was set just above.
                    if (!FunctionHelperInstance.TimeZoneFileCompress())
                    {
                        return false;
                    }
                }
                // SoftWareVersion is set to "-" in both branches.
                GlobalInstance.SoftWareVersion = "-";
                pludesInfo += "执行步骤：软件升级\n";
            }
            else
            {
                GlobalInstance.SoftWareVersion = "-";
            }
            // When both update and customization are chosen, the summary is rebuilt as one
            // combined step line plus the scheme name, with no trailing newline.
            if (GlobalInstance.IsUpdate && GlobalInstance.IsCustomized)
            {
                pludesInfo = string.Empty;
                pludesInfo += "执行步骤：升级&定制\n";
                pludesInfo += "定制方案：" + GlobalInstance.TargetFileName.Split('.')[0];
            }
            // The summary goes out with the token MagnetID + "_InfoShow"; when neither flag is
            // set, it is an empty string.
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(pludesInfo, this.MagnetID + "_InfoShow");
            return true; ;
        }

    }
}
