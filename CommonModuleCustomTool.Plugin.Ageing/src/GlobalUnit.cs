/*
 * Builds one test controller per device in the shared device list and clears and sets up state
 * around a run. SysInitFunc removes existing controllers, makes sure the local temp folder exists
 * and sends a message on the panel's info channel. ParrarellTestInit removes the controllers again
 * and then wires one per device: it copies the address, MAC and serial number onto its board and
 * hooks its result event to the matching device. SysExitFunc terminates helper processes by name.
 * Helpers and shared state are looked up per MagnetID, so each panel has its own set.
 */
using CommonModuleCustomTool.Plugin.Ageing.Functions;
using FunctionHelper = CommonModuleCustomTool.Plugin.Ageing.Functions.FunctionHelper;
using CommonModuleCustomTool.Plugin.Ageing.Model;
using DevExpress.Mvvm;
using System;
using System.IO;
using System.Linq;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.Ageing
{
    public class GlobalUnit : GlobalFunction<UUTControler>
    {
        /// <summary>
        /// The instance is resolved on every access rather than cached, so it returns whatever the
        /// panel injected under this MagnetID.
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }

        public Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

        public GlobalUnit(string MagnetId)
            : base(MagnetId)
        {
            TPSName = "CommonModuleCustomTool.Plugin.Ageing";
            TaskCode = "";
        }

        protected override bool ParrarellTestInit()
        {
            // Controller ids are 1-based; every id from 1 to the count read here is removed before
            // any are set up.
            int nowCount = UUTControlersCount;
            for (int tmpUutId = 1; tmpUutId <= nowCount; tmpUutId++)
            {
                RemoveControlerById(tmpUutId);
            }

            #region 增加的UUT
            // Controller ids map to list positions: uut 1 uses DeviceList[0] and uut 2 uses
            // DeviceList[1]. The result event instead goes to the device whose Id equals uutId.
            int uutId = 1;
            while (uutId <= GlobalInstance.DeviceList.Count)
            {
                var controler = GetUUTControlerById(uutId);
                controler.TestResultChanged += GlobalInstance.DeviceList.ToList().Where(x => x.Id == uutId).FirstOrDefault().UutControler_TestResultChanged;
                controler.TestBoard.VariableInit();
                controler.TestBoard.IPC = GlobalInstance.DeviceController.GetIPCDevice(ApiType.LAPI_V3);
                controler.TestBoard.IPAddress = GlobalInstance.DeviceList[uutId - 1].IP;
                controler.TestBoard.MAC = GlobalInstance.DeviceList[uutId - 1].Mac;
                controler.TestBoard.FullBarcode = GlobalInstance.DeviceList[uutId - 1].Sn;
                uutId++;
            }
            #endregion

            return true;
        }

        protected override bool SysExitFunc()
        {
            // Processes with these names are found and terminated when the system exits.
            var names = new string[] { "tftpd32", "OpenDHCPServer" };

            Singleton<ToolkitsHelper>.Instance.FindAndTerminate(names);
            return true;
        }

        protected override bool SysInitFunc()
        {
            #region 减少的UUT
            int nowCount = UUTControlersCount;
            for (int tmpUutId = 1; tmpUutId <= nowCount; tmpUutId++)
            {
                RemoveControlerById(tmpUutId);
            }
            #endregion

            var dir = new DirectoryInfo(GlobalInstance.LocalTempPath);
            if (!dir.Exists)
            {
                dir.Create();
            }
            var msg = string.Empty;
            // Sends on the MagnetID + "_InfoShow" channel that MainPanel registers UpdateString
            // on; the message carries no text here.
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send<string>(msg, this.MagnetID + "_InfoShow");
            return true;
        }
    }
}
