/*
 * Sets up and tears down one plugin instance of the multi-device test run. It keeps the per-device
 * controllers in step with the shared device list and builds the step summary shown to the
 * operator. The helper and Global properties are looked up again on each access, keyed by
 * MagnetID. Through them this class reads the update and customize flags and the device list, and
 * each UUTControler reads the same values. The framework calls SysInitFunc, ParrarellTestInit and
 * SysExitFunc through the base class, and MyParrarellTestInit lets outside code run the parallel
 * setup again.
 */
using DevExpress.Mvvm;
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Linq;
using System.Windows;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using FunctionHelper = NVRModuleCustomTool.Plugin.MergeTest.Functions.FunctionHelper;

namespace NVRModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// 全局测试单元
    /// </summary>
    public class GlobalUnit : GlobalFunction<UUTControler>
    {
        /// <summary>
        /// Nothing is cached here, so every unit that resolves with the same MagnetID gets the same
        /// FunctionHelper and Global objects.
        /// </summary>
        public FunctionHelper FunctionHelperInstance => InjectHelper.GetInstance<FunctionHelper>(this.MagnetID);

        public Global GlobalInstance => InjectHelper.GetInstance<Global>(this.MagnetID);

        public ManuinfoModel ManuinfoModel { get; } = new ManuinfoModel();

        public GlobalUnit(string MagnetId)
            : base(MagnetId)
        {
            this.TPSName = "NVRModuleCustomTool.Plugin.MergeTest"; //必须是插件全名
            this.TaskCode = "";
        }

        /// <summary>
        /// 并行测试初始化
        /// </summary>
        protected override bool ParrarellTestInit()
        {
            int controlersCount = base.UUTControlersCount;
            for (int index = 1; index <= controlersCount; index++)
                base.RemoveControlerById(index);
            // Board ids run from 1 to DeviceList.Count. The result handler is found by Id, but IP,
            // Mac and Sn are read by position uutId-1, so the list must be ordered with Id equal
            // to position plus one; for example, uutId 2 reads DeviceList[1].
            for (int uutId = 1; uutId <= GlobalInstance.DeviceList.Count; uutId++)
            {
                var uutControler = base.GetUUTControlerById(uutId);
                // Each controller's result events go to the handler of the device with the same
                // Id.
                uutControler.TestResultChanged += this.GlobalInstance.DeviceList.ToList().Where(x => x.Id==uutId).FirstOrDefault().UutControler_TestResultChanged;
                uutControler.TestBoard.VariableInit();
                // Every board gets its IPC object from DeviceController through the SDKV3 API,
                // with the same fixed arguments for all boards.
                uutControler.TestBoard.IPC = GlobalInstance.DeviceController.GetIPCDevice(Torrolor.LANVATRA.DeviceCommunication.Model.ApiType.SDKV3, 0, null);
                uutControler.TestBoard.IPAddress = GlobalInstance.DeviceList[uutId-1].IP;
                uutControler.TestBoard.MAC = GlobalInstance.DeviceList[uutId - 1].Mac;
                // The device Sn set here becomes the controller's SerialNumber when its test
                // exits.
                uutControler.TestBoard.FullBarcode = GlobalInstance.DeviceList[uutId - 1].Sn;
            }
            return true;
        }

        /// <summary>
        /// 系统退出
        /// </summary>
        protected override bool SysExitFunc()
        {
            // The named helper processes are found and ended when the system exits.
            string[] processesNameArray = new string[] { "tftpd32", "OpenDHCPServer" };
            Singleton<ToolkitsHelper>.Instance.FindAndTerminate(processesNameArray);
            return true;
        }

        /// <summary>
        /// 系统初始化        
        /// </summary>
        /// <returns></returns>
        protected override bool SysInitFunc()
        {
            #region 并行数

            int controlersCount = base.UUTControlersCount;
            for (int index = 1; index <= controlersCount; index++)
                base.RemoveControlerById(index);
            #endregion

            // Makes sure the local temp folder exists before any step writes to it.
            var directoryInfo = new System.IO.DirectoryInfo(GlobalInstance.LocalTempPath);
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }

            string desc = string.Empty;
            if (GlobalInstance.IsCustomized)
            {
                desc += ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ExecuteStep") + "：" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Customized") + "\n";
                // The scheme name is TargetFileName up to its first dot, so "planA.cfg" shows as
                // "planA".
                desc += ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.CustomizedScheme") + "：" + GlobalInstance.TargetFileName.Split('.')[0] + "\n";
            }
            if (GlobalInstance.IsUpdate)
            {
                GlobalInstance.SoftWareVersion = "-";
                desc += ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ExecuteStep") + "：" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SoftWareUpdate") + "\n";//升级
            }
            else
            {
                GlobalInstance.SoftWareVersion = "-";
            }
            // When both flags are set, the lines built above are thrown away and replaced by one
            // combined update-and-customize step line. When neither flag is set, desc stays empty
            // and an empty string is still sent.
            if (GlobalInstance.IsUpdate && GlobalInstance.IsCustomized)
            {
                desc = string.Empty;
                desc += ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ExecuteStep") + "：" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Update") + "&" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Customized") + "\n";
                desc += ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.CustomizedScheme") + "：" + GlobalInstance.TargetFileName.Split('.')[0];
            }
            // The summary goes out with the token MagnetID + "_InfoShow", so only receivers
            // registered for this instance's token get it.
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send<string>(desc, base.MagnetID + "_InfoShow");

            return true;
        }


        /// <summary>
        /// Makes the protected parallel setup callable from outside the framework's own call order.
        /// </summary>
        public bool MyParrarellTestInit()
        {
            return ParrarellTestInit();
        }
    }
}
