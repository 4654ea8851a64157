/*
 * Test unit that waits for the board to answer again after the upgrade unit and refreshes its
 * shown firmware version. All of its work is gated by testBoard.IsNeedSoftwareUpdate, which
 * TestUnit_VersionBeforeUpgrade sets; when the flag is false, the unit records a Normal sub-item
 * and passes without pinging. Otherwise it pings until four consecutive replies succeed, then
 * retries GetDeviceInfo up to five times. On success it writes the reported firmware version into
 * the matching DeviceList entry.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using NVRModuleCustomTool.Plugin.TestStudio.Model;

namespace NVRModuleCustomTool.Plugin.TestStudio.TestUnits
{
    public class TestUnit_InitAfterUpgrade : TestUnit
    {
        public TestUnit_InitAfterUpgrade()
            : base()
        {
        }

        #region 重写基类的成员
        public override BaseTestUnit Clone()
        {
            return new TestUnit_InitAfterUpgrade();
        }
        public override string TestName
        {
            get { return "升级后初始化"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_InitAfterUpgrade"; }
        }
        #endregion

        #region 执行函数
        protected override bool TestFunc()
        {
            UUTBoard testBoard = this.FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            string ItemTitle = string.Empty;
            string SubItemKeyPing = string.Empty;
            string SubItemMacTest = string.Empty;
            int TestOkValue = 0;
            // This runs even when no upgrade is needed, because it comes before the flag is
            // checked.
            Singleton<ToolkitsHelper>.Instance.ArpDelete();
            try
            {
                if (testBoard.IsNeedSoftwareUpdate)
                {
                    TestOkValue = 0;
                    ItemTitle = "Ping Device Test";
                    // This loop allows twice the attempts of TestUnit_Init: 160 tries, each with a
                    // 100 ms sleep. The four-in-a-row rule, the i = 999 exit and the ArpDelete on
                    // every tenth try work the same way, and only the i == 159 pass can fail the
                    // loop.
                    for (int i = 0; i < 160; i++)
                    {
                        Thread.Sleep(100);
                        var success = PingHelper.PingTest(testBoard.IPAddress, 500);
                        if (success)
                        {
                            TestOkValue = TestOkValue + 1;
                            if (TestOkValue == 4)
                            {
                                SubItemMacTest = testBoard.IPAddress;
                                i = 999;
                            }
                        }
                        else
                            TestOkValue = 0;

                        if (i % 10 == 0)
                        {
                            Singleton<ToolkitsHelper>.Instance.ArpDelete();
                        }
                        if (i == 159)
                        {
                            SaveSubItem(testBoard.TestName,
                                   (int)ResultType.Error, "Ping " + testBoard.IPAddress + " Error", SubItemTestResult.FAIL);
                            this.PlatFunctions.OutputToRun("设备Ping不通!");
                            testBoard.TestFailReason = "设备Ping不通";
                            testBoard.TestResult = false;
                            return testBoard.TestResult;
                        }
                    }

                    var uniTest = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                    int loopTime = 0;
                    // Same retry shape as in TestUnit_Init: a 5 s sleep in the increment clause,
                    // loopTime == 5 only after five failures, and one FAIL sub-item per failed
                    // try.
                    for (loopTime = 0; loopTime < 5; Thread.Sleep(5000), loopTime++)
                    {
                        var resultInfo = uniTest.GetDeviceInfo();
                        if (!resultInfo.Result)
                        {
                            SaveSubItem("初始化", (int)ResultType.Error, $"第{loopTime + 1}次尝试连接设备失败:{resultInfo.Message}", SubItemTestResult.FAIL);
                            continue;
                        }

                        // The match uses exact, case-sensitive MAC equality. If no entry matches,
                        // the version update is skipped and the unit still passes. An entry whose
                        // Mac is null makes Equals throw, and the outer catch then fails the unit.
                        var device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                        if (device != null)
                        {
                            // The assignment goes through the dispatcher because DeviceList is the
                            // collection MainPanel handed to DeviceListControl.
                            // TestUnit_VersionBeforeUpgrade compares against this CurrentVersion.
                            this.WPFDispatcherInvoke(() =>
                            {
                                device.CurrentVersion = resultInfo.Data.FirmwareVersion;
                            });
                        }

                        break;
                    }

                    if (loopTime == 5)
                    {
                        SaveSubItem("初始化", (int)ResultType.Error, "设备连接失败", SubItemTestResult.FAIL);

                        return false;
                    }
                }


                SaveSubItem(TestName, (int)ResultType.Normal, "");
                return true;
            }
            catch (Exception ex)
            {
                this.PlatFunctions.OutputToSystem("系统异常！", OutputColorType.Red);
                SaveSubItem(testBoard.TestName,
                                (int)ResultType.Error, "System Exception:" + ex.ToString(), SubItemTestResult.FAIL);
                return false;
            }

        }
        #endregion
    }
}
