/*
 * An initialisation step. When the board is flagged for update, it waits for the device to answer
 * four pings in a row and then checks that it can read the device's basic information. It clears
 * the ARP cache before and during the wait. On every pass it refreshes the board's IP from the
 * device list by matching MAC, so an address change in the list is picked up. A barcode without
 * the "18" prefix stops the step with a dialog. Each failure path saves a FAIL sub-item and
 * returns false; a board without the flag goes straight to the ok record.
 */
using CommonModuleCustomTool.Plugin.Ageing.Model;
using System;
using System.Linq;
using System.Threading;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using System.Windows;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.Ageing.TestUnits
{
    public class TestUnit_Init : Functions.TestUnit
    {
        public TestUnit_Init() : base() { }
        public override Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation.BaseTestUnit Clone()
        {
            return new TestUnit_Init();
        }

        public override string TestName
        {
            get
            {
                return "初始化";
            }
        }

        public override string TestDesc
        {
            get
            {
                return "";
            }
        }

        public override string Key
        {
            get
            {
                return "TestUnit_Init";
            }
        }

        protected override bool TestFunc()
        {
            var testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            int count = 0;
            // Clearing the ARP cache drops any stale address-to-MAC entry before the first ping.
            Singleton<ToolkitsHelper>.Instance.ArpDelete();
            try
            {
                // UUTControler.TestInitFunc sets this flag to true.
                if (testBoard.IsNeedSoftwareUpdate)
                {
                    #region 阻塞式Ping
                    count = 0;
                    // There are up to 120 passes, each sleeping 100 ms and pinging with a 500 ms
                    // timeout. Four successes in a row set pos to 999, which ends the loop, and a
                    // failed ping resets the count. Example: successes on passes 10 to 13 exit
                    // after pass 13.
                    for (int pos = 0; pos < 120; pos++)
                    {
                        Thread.Sleep(100);
                        var device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                        if (null != device)
                        {
                            testBoard.IPAddress = device.IP;
                        }
                        // This check does not depend on the loop, so a wrong prefix fails on the
                        // first pass.
                        if (!testBoard.FullBarcode.StartsWith("18"))
                        {
                            this.WPFDispatcherInvoke(() =>
                            {
                                MessageLightDialog.ShowTip(String.Format("设备{0}(条码:{1})不支持定制！", UUTId, testBoard.FullBarcode), "提示", MessageBoxButton.OK, false);
                            });
                            this.SaveSubItem("Item", 1, "Initialization", "FAIL");
                            return false;
                        }
                        if (PingHelper.PingTest(testBoard.IPAddress, 500))
                        {
                            count++;
                            if (count == 4)
                            {
                                pos = 999;
                            }
                        }
                        else
                        {
                            count = 0;
                        }
                        // The ARP cache is cleared again on passes 0, 10, 20 and so on.
                        if (pos % 10 == 0)
                        {
                            Singleton<ToolkitsHelper>.Instance.ArpDelete();
                        }
                        // Reaching pass 119 without four successes in a row fails the step. A
                        // fourth success on pass 119 sets pos to 999 first, so that case still
                        // passes.
                        if (pos == 119)
                        {
                            SaveSubItem("Item", 1, "Ping " + testBoard.IPAddress + " Error", "FAIL");
                            PlatFunctions.OutputToRun("设备Ping不通!");
                            testBoard.TestFailReason = "设备Ping不通";
                            return false;
                        }
                    }

                    #endregion
                    #region 连接设备
                    var ipcLapi = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                    int i = 0;
                    // There are up to five connection tries, 5 s apart, and each failure is
                    // recorded with its 1-based attempt number. break leaves i at the successful
                    // index, so i equals 5 only when all five tries failed.
                    for (i = 0; i < 5; i++)
                    {
                        var result = ipcLapi.GetDeviceBasicInfo();
                        if (result.Result)
                        {
                            break;
                        }
                        else
                        {
                            this.SaveSubItem("初始化", 1, string.Format("第{0}次尝试连接设备失败:{1}", i + 1, result.Message), "FAIL");
                        }
                        // The wait also runs after the fifth failure, before the step gives up.
                        Thread.Sleep(5000);
                    }
                    if (i == 5)
                    {
                        this.SaveSubItem("初始化", 1, "设备连接失败", "FAIL");
                        return false;
                    }
                    #endregion
                }
                SaveSubItem(TestName, 0, "", "ok");
                System.Threading.Thread.Sleep(500);
                return true;
            }
            catch (Exception ex)
            {
                SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");

                return testBoard.DealAfterFail(Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }
        }
    }
}
