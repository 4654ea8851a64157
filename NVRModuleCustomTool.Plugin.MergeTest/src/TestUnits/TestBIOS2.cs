/*
 * Four test steps act on one unit under test, which they get from
 * FunctionHelperInstance.GetMyTestBoard. Each reports through SaveSubItem, with code 0 and "ok" on
 * success or code 1 and "FAIL" on failure. The two init steps wait for four consecutive ping
 * replies and then request device info through NVRLapiHelper up to five times. The after-upgrade
 * step can also find the board again by MAC on the PC's subnet. The custom step uploads a
 * customization package, and the reset step sends a factory-reset request. Exceptions inside each
 * step are logged and recorded as failures.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR;
using Torrolor.LANVATRA.DeviceCommunication.API;
using static Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.UserControls;
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using NVRModuleCustomTool.Plugin.MergeTest.Model;

namespace NVRModuleCustomTool.Plugin.MergeTest.TestUnits
{
    #region init
    /// <summary>
    /// Brings a board back online after a firmware update, but only when IsNeedSoftwareUpdate is
    /// set; otherwise it records success at once.
    /// </summary>
    public class TestUnit_InitAfterUpgrade : TestUnit
    {
        
        /// <summary>
        /// Held in a field so the discovery delegate stays referenced by this unit after
        /// DiscoveryDevice returns, not only during the call.
        /// </summary>
        private NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;
        public TestUnit_InitAfterUpgrade()
        {
        }

        /// <summary>
        /// Returns a fresh instance with none of this one's state, including the discovery
        /// callback.
        /// </summary>
        public override BaseTestUnit Clone()
        {
            return new TestUnit_InitAfterUpgrade();
        }

        public override string TestName
        {
            get { return ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_InitAfterUpgrade"); }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_InitAfterUpgrade"; }
        }

        

        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            var markCode = string.Empty;
            var deviceId = string.Empty;
            var stackIndex = string.Empty;
            int tryIp = 0;

            // ArpDelete runs before the first ping and again on every tenth pass of the wait
            // below.
            Singleton<ToolkitsHelper>.Instance.ArpDelete();

            try
            {
                if (testBoard.IsNeedSoftwareUpdate)
                {
                    tryIp = 0;
                    // Up to 160 passes, each a 100 ms sleep plus a ping with a 500 ms timeout, so
                    // the wait lasts roughly 16 to 96 seconds. tryIp counts consecutive replies
                    // and resets on any miss. The fourth reply in a row sets j to 999, which
                    // matches none of the checks below (999 % 10 is 9) and ends the loop on the
                    // next increment. Example: replies on passes 10 to 13 end the wait at pass 13.
                    for (int j = 0; j < 160; j++)
                    {
                        Thread.Sleep(100);
                        if (PingHelper.PingTest(testBoard.IPAddress, 500))
                        {
                            tryIp++;
                            if (tryIp == 4)
                            {
                                var ping = testBoard.IPAddress;
                                j = 999;
                            }
                        }
                        else
                        {
                            tryIp = 0;
                        }
                        // Passes 0, 10, 20 and so on up to 150 call ArpDelete again.
                        if (j % 10 == 0)
                        {
                            Singleton<ToolkitsHelper>.Instance.ArpDelete();
                        }
                        //判断IP是否已修改
                        if (j == 158)
                        {
                            // On pass 158 the board may have moved to a new address. Discovery
                            // scans the PC's subnet, found devices are read from
                            // GlobalInstance.DeviceListNew, and the first entry whose MAC matches
                            // replaces testBoard.IPAddress.
                            discoveryCallBack = this.FunctionHelperInstance.DiscoveryCallBack2;
                            var bussinessLogicFuncBase = new BussinessLogicFunc(testBoard.IPC);
                            // Keeps PCIP up to and including its last dot. For a PC at a.b.c.d,
                            // the scan runs from a.b.c.1 to a.b.c.255. A PCIP with no dot gives an
                            // empty prefix, because LastIndexOf returns -1 and Substring(0, 0) is
                            // empty.
                            var str = this.GlobalInstance.PCIP.Substring(0, this.GlobalInstance.PCIP.LastIndexOf(".") + 1);
                            bussinessLogicFuncBase.DiscoveryDevice(str + "1", str + "255", discoveryCallBack);

                            foreach (var entry in GlobalInstance.DeviceListNew)
                            {
                                if (entry.Mac == testBoard.MAC)
                                {
                                    testBoard.IPAddress = entry.IP;
                                    // Sends three pings to the new address. Any reply sets j to
                                    // 999 and ends the outer wait, but all three pings are still
                                    // sent. If none answers, pass 159 pings once more and fails
                                    // unless it completes four consecutive replies.
                                    for (int k = 0; k < 3; k++)
                                    {
                                        Thread.Sleep(100);
                                        if (PingHelper.PingTest(testBoard.IPAddress, 500))
                                        {
                                            var ping = testBoard.IPAddress;
                                            j = 999;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        // Reaching 159 means neither four consecutive replies nor the rediscovered
                        // address answered. The failure reason is stored on the board as well as
                        // in the sub-item.
                        if (j == 159)
                        {
                            SaveSubItem(testBoard.TestName, 1, "Ping " + testBoard.IPAddress + " Error", "FAIL");
                            PlatFunctions.OutputToRun(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.Common.ExceptionEnum.PING_FAIL"));
                            testBoard.TestFailReason = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.Common.ExceptionEnum.PING_FAIL");
                            testBoard.TestResult = false;
                            return testBoard.TestResult;
                        }
                    }
                    // Uses testBoard.IPAddress, which the discovery step may have rewritten.
                    var manager = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                    int i;
                    // Up to five GetDeviceInfo calls with a 5 s pause after each failure, about 25
                    // s of waiting at most plus call time. Each failed attempt is recorded as its
                    // own FAIL sub-item, numbered from 1.
                    for (i = 0; i < 5; i++)
                    {
                        // 获取设备信息
                        var resultModel = manager.GetDeviceInfo();
                        if (resultModel.Result)
                        {
                            // Finds the board by MAC in GlobalInstance.DeviceList. With no match
                            // the version is not stored, and the step still passes.
                            var device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                            if (device == null)
                            {
                                break;
                            }
                            // DeviceList is the collection the main panel hands to
                            // DeviceListControl, so the version is written through the WPF
                            // dispatcher.
                            this.WPFDispatcherInvoke(() =>
                            {
                                device.CurrentVersion = resultModel.Data.FirmwareVersion;
                            });
                            break;
                        }
                        else
                        {
                            SaveSubItem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_Init"), 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TryPing") + string.Format("{0}:{1}", i + 1, resultModel.Message), "FAIL");

                            Thread.Sleep(1000 * 5);
                        }
                    }
                    // i is 5 only when the loop ran out without a break, meaning all five calls
                    // failed.
                    if (i == 5)
                    {
                        SaveSubItem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_Init"), 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.PingFail"), "FAIL");
                        return false;
                    }
                }



                // Also reached directly when IsNeedSoftwareUpdate is false.
                SaveSubItem(TestName, 0, "", "ok");
                return true;

            }
            catch (Exception ex)
            {
                // An exception thrown inside the try is logged to the system output and recorded
                // with its full text, and the step fails.
                PlatFunctions.OutputToSystem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Common.SystemException"), OutputColorType.Error);
                SaveSubItem(testBoard.TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
                return false;
            }
        }

        
    }
    #endregion

    #region testunit init
    /// <summary>
    /// Checks that the barcode is a supported customization, then waits for the board to answer
    /// pings and device-info requests. Unlike the after-upgrade step, it always runs and never
    /// rediscovers the address.
    /// </summary>
    public class TestUnit_Init : TestUnit
    {
        public TestUnit_Init()
        {
        }

        public override BaseTestUnit Clone()
        {
            return new TestUnit_Init();
        }

        public override string TestName
        {
            get { return ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_Init"); }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_Init"; }
        }

        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            var testItemName = this.TestName;
            var markCode = string.Empty;
            var deviceId = string.Empty;
            var stackIndex = string.Empty;
            int tryIp = 0;
            var objPing = new Ping();

            Singleton<ToolkitsHelper>.Instance.ArpDelete();
            try
            {

                tryIp = 0;
                //客户化项检查
                if (!testBoard.FullBarcode.StartsWith("18"))
                {
                    // Barcodes starting with "18" skip both customization checks. Any other
                    // barcode must start with one of the six listed prefixes. Otherwise a tip
                    // dialog is shown on the UI thread and the step fails before any network
                    // traffic.
                    if (!testBoard.FullBarcode.StartsWith("210235TMSJ") && !testBoard.FullBarcode.StartsWith("210235TMWY") && !testBoard.FullBarcode.StartsWith("210235TCEV") && !testBoard.FullBarcode.StartsWith("210235U0GP") && !testBoard.FullBarcode.StartsWith("210235U0G3") && !testBoard.FullBarcode.StartsWith("210235U683"))
                    {
                        this.WPFDispatcherInvoke(() =>
                        {
                            MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DeviceNotCustom") + string.Format(":{0},SN:{1}", testBoard.UUTId, testBoard.FullBarcode));
                        });
                        SaveSubItem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_Init"), 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DeviceNotCustom") + string.Format(":{0},SN:{1}", testBoard.UUTId, testBoard.FullBarcode), "FAIL");
                        return false;
                    }
                    // A non-empty OtherLanguage in FunctionHelperInstance.ManuinfoModel also fails
                    // the step, again only for barcodes not starting with "18".
                    if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.OtherLanguage))
                    {
                        var errorInfo = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.LanguageCustomizationNotSupported") + string.Format(":{0},SN:{1}", testBoard.UUTId, testBoard.FullBarcode);
                        this.WPFDispatcherInvoke(() =>
                        {
                            MessageLightDialog.ShowTip(errorInfo);
                        });
                        SaveSubItem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_Init"), 1, errorInfo, "FAIL");
                        return false;
                    }
                }

                // The same consecutive-ping wait as after an upgrade, but capped at 80 passes
                // (about 8 to 48 seconds) and with no rediscovery. Pass 79 fails unless it
                // completes four replies in a row.
                for (int j = 0; j < 80; j++)
                {
                    Thread.Sleep(100);
                    if (PingHelper.PingTest(testBoard.IPAddress, 500))
                    {
                        tryIp++;
                        if (tryIp == 4)
                        {
                            var ping = testBoard.IPAddress;
                            j = 999;
                        }
                    }
                    else
                    {
                        tryIp = 0;
                    }
                    if (j % 10 == 0)
                    {
                        Singleton<ToolkitsHelper>.Instance.ArpDelete();
                    }
                    if (j == 79)
                    {
                        SaveSubItem(testItemName, 1, "Ping " + testBoard.IPAddress + " Error", "FAIL");
                        PlatFunctions.OutputToRun("设备Ping不通!");
                        testBoard.TestFailReason = "设备Ping不通";
                        testBoard.TestResult = false;
                        return testBoard.TestResult;
                    }
                }
                var manager = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                int i;
                // Up to five device-info attempts, 5 s apart. Only success or failure counts here,
                // and none of the returned data is kept.
                for (i = 0; i < 5; i++)
                {
                    // 获取设备信息
                    var resultModel = manager.GetDeviceInfo();
                    if (resultModel.Result)
                    {
                        break;
                    }
                    else
                    {
                        SaveSubItem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_Init"), 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TryPing") + string.Format("{0}:{1}", i + 1, resultModel.Message), "FAIL");

                        Thread.Sleep(1000 * 5);
                    }
                }
                // Five means every attempt failed.
                if (i == 5)
                {
                    SaveSubItem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_Init"), 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.PingFail"), "FAIL");
                    return false;
                }

                SaveSubItem(TestName, 0, "", "ok");
                return true;

            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToSystem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Common.SystemException"), OutputColorType.Error);
                SaveSubItem(testItemName, 1, "System Exception:" + ex.ToString(), "FAIL");

                return false;
            }
        }

        
        
    }
    #endregion

    #region testunit custom
    /// <summary>
    /// Uploads a customization package to the board in one request and passes or fails on that
    /// result.
    /// </summary>
    public class TestUnit_Custom : TestUnit
    {
        public TestUnit_Custom()
        {
        }

        public override BaseTestUnit Clone()
        {
            return new TestUnit_Custom();
        }

        public override string TestName
        {
            get { return ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_Custom"); }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_Custom"; }
        }

        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            try
            {
                #region//客户化升级
                // The package path is fixed under the user data folder's Temp subfolder, and
                // nothing in this step writes the file.
                string uploadFile = PathConstants.UserDataPath + "Temp\\CustomFile.zip";
                var manager = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                //客户化升级
                var resultMode = manager.CustomizeCfg(uploadFile, testBoard.FullBarcode);
                if (!resultMode.Result)
                {
                    // The manager's message becomes the sub-item's detail. There is no retry.
                    SaveSubItem(TestName, 1, resultMode.Message, "FAIL");
                    return false;
                }

                //记录测试项
                SaveSubItem(TestName, 0, "", "ok");
                return true;

                #endregion              
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToSystem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Common.SystemException"), OutputColorType.Error);
                SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
                return false;
            }
        }
    }
    #endregion


    #region testunit factory reset
    /// <summary>
    /// Sends one factory-reset request to the board and passes or fails on its result.
    /// </summary>
    public class TestUnit_FactoryReset : TestUnit
    {
        public TestUnit_FactoryReset()
        {
        }

        public override BaseTestUnit Clone()
        {
            return new TestUnit_FactoryReset();
        }

        public override string TestName
        {
            get { return ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_FactoryReset"); }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_FactoryReset"; }
        }

        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            try
            {
                #region//恢复出厂

                // Mode 1 and Reboot 0 are passed unchanged to NVRLapiHelper.FactoryReset.
                var resetParam = new FactoryResetInfo()
                {
                    Mode = 1,
                    Reboot = 0
                };
                var manager = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                //恢复出厂
                var resultMode = manager.FactoryReset(resetParam);
                // A false Result fails the step with the returned message. There is no retry.
                if (!resultMode.Result)
                {
                    SaveSubItem(TestName, 1, resultMode.Message, "FAIL");
                    return false;
                }

                //记录测试项
                SaveSubItem(TestName, 0, "", "ok");
                return true;

                #endregion              
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToSystem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Common.SystemException"), OutputColorType.Error);
                SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
                return false;
            }
        }
    }
    #endregion
}
