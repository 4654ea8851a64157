/*
 * Test unit that checks the board under test is reachable before other units run. It pings the
 * board until four replies in a row succeed. It then rejects barcodes that do not start with "18"
 * by showing a dialog. Finally it retries GetDeviceInfo up to five times. Any stage that fails
 * ends the unit with false; reaching the end saves a passing sub-item.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using System;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using NVRModuleCustomTool.Plugin.TestStudio.Model;

namespace NVRModuleCustomTool.Plugin.TestStudio.TestUnits
{
    public class TestUnit_Init : TestUnit
    {
        public TestUnit_Init()
            : base()
        {
        }

        #region 重写基类的成员
        public override BaseTestUnit Clone()
        {
            return new TestUnit_Init();
        }
        public override string TestName
        {
            get { return "初始化"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_Init"; }
        }
        #endregion

        #region 执行函数
        protected override bool TestFunc()
        {
            UUTBoard testBoard = this.FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            string ItemTitle = TestName;
            string SubItemKeyPing = string.Empty;
            string SubItemKeyTest = string.Empty;
            string SubItemMacTest = string.Empty;
            int TestOkValue = 0;
            Ping LocPing = new Ping();

            // ArpDelete runs once here before the first ping, and again inside the loop whenever i
            // is a multiple of 10.
            Singleton<ToolkitsHelper>.Instance.ArpDelete();
            try
            {
                TestOkValue = 0;
                SubItemKeyPing = "Ping Device Test";
                // There are up to 80 tries, each sleeping 100 ms before pinging. Any failed ping
                // resets the count, so only four consecutive successes pass: for example, ok, ok,
                // fail, ok, ok, ok, ok passes on the seventh try.
                for (int i = 0; i < 80; i++)
                {
                    Thread.Sleep(100);
                    var success = PingHelper.PingTest(testBoard.IPAddress, 500);
                    if (success)
                    {
                        TestOkValue = TestOkValue + 1;
                        if (TestOkValue == 4)
                        {
                            SubItemMacTest = testBoard.IPAddress;
                            // Setting i to 999 ends the loop after this pass and stops the i == 79
                            // check below from firing, even when the fourth success lands on the
                            // last try.
                            i = 999;
                        }
                    }
                    else
                        TestOkValue = 0;

                    if (i % 10 == 0)
                    {
                        Singleton<ToolkitsHelper>.Instance.ArpDelete();
                    }
                    if (i == 79)
                    {
                        SaveSubItem(ItemTitle,
                               (int)ResultType.Error, "Ping " + testBoard.IPAddress + " Error", SubItemTestResult.FAIL);
                        this.PlatFunctions.OutputToRun("设备Ping不通!");
                        testBoard.TestFailReason = "设备Ping不通";
                        testBoard.TestResult = false;
                        return testBoard.TestResult;
                    }
                }

                //设备类型校验
                if (!testBoard.FullBarcode.StartsWith("18"))
                {
                    // Barcodes not starting with "18" are rejected only after the ping stage has
                    // passed. The tip goes through the dispatcher because it is UI work, and the
                    // unit returns false without saving a sub-item.
                    this.WPFDispatcherInvoke(() =>
                    {
                        MessageLightDialog.ShowTip("条码" + testBoard.FullBarcode + "不支持定制",
                        "提示", MessageBoxButton.OK, false);
                    });

                    return false;
                }


                var uniTest = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                int loopTime = 0;
                // The sleep sits in the increment clause, so a failed try waits 5 s before the
                // next one, and a success breaks out without sleeping. A break leaves loopTime
                // below 5, while five failures leave it at exactly 5 after about 25 s of sleeps.
                // Each failed try saves its own FAIL sub-item with its attempt number.
                for (loopTime = 0; loopTime < 5; Thread.Sleep(5000), loopTime++)
                {
                    var resultInfo = uniTest.GetDeviceInfo();
                    if (!resultInfo.Result)
                    {
                        SaveSubItem("初始化", (int)ResultType.Error, $"第{loopTime + 1}次尝试连接设备失败:{resultInfo.Message}", SubItemTestResult.FAIL);
                        continue;
                    }

                    break;
                }

                if (loopTime == 5)
                {
                    SaveSubItem("初始化", (int)ResultType.Error, "设备连接失败", SubItemTestResult.FAIL);
                    return false;
                }



                SaveSubItem(TestName, 0, "", "ok", 0);
                return true;
            }
            catch (Exception ex)
            {
                this.PlatFunctions.OutputToSystem("系统异常！", OutputColorType.Red);
                SaveSubItem(ItemTitle,
                                (int)ResultType.Error, "System Exception:" + ex.ToString(), SubItemTestResult.FAIL);
                return false;
            }

        }
        #endregion
    }
}
