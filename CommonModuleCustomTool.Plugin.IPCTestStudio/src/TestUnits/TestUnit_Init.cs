/*
 * Waits for the board to become reachable and answer a basic-info request before later steps run,
 * but only when IsNeedUpdate is set; otherwise it passes at once. Each poll looks the board up by
 * MAC in the shared device list to pick up its current IP. It also updates that device's online
 * status on the UI and clears ARP entries periodically. After four pings in a row succeed, it asks
 * the device for basic info up to five times.
 */
using System;
using System.Linq;
using System.Threading;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits;

public class TestUnit_Init : TestUnit
{
    public TestUnit_Init()
    {
    }

    public override BaseTestUnit Clone() => new TestUnit_Init();

    public override string TestName => "初始化";

    public override string TestDesc => "";

    public override string Key => "TestUnit_Init";

    protected override bool TestFunc()
    {
        UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
        int onlineCount = 0;
        // ARP entries are cleared before polling and again at polls 0, 10, 20 and so on up to 110.
        Singleton<ToolkitsHelper>.Instance.ArpDelete();
        try
        {
            if (testBoard.IsNeedUpdate)
            {
                onlineCount = 0;
                // Allows up to 120 polls, each a 100 sleep plus a ping given 500. The loop ends
                // early only through a return or by jumping i to 999.
                for (int i = 0; i < 120; i++)
                {
                    Thread.Sleep(100);
                    DeviceModel device = Enumerable.FirstOrDefault(Enumerable.Where(GlobalInstance.DeviceList, (DeviceModel x) => x.Mac.Equals(testBoard.MAC)));
                    if (device != null)
                    {
                        // If no listed device matches the MAC, the board keeps the IP it already
                        // had.
                        testBoard.IPAddress = device.IP;
                    }

                    // The barcode check sits inside the loop but fails on the first pass, so a
                    // board whose FullBarcode does not start with "18" is rejected before any
                    // ping.
                    if (!testBoard.FullBarcode.StartsWith("18"))
                    {
                        this.WPFDispatcherInvoke(delegate
                        {
                            testBoard.TestResult = false;
                            MessageLightDialog.ShowTip(string.Format("设备{0}(条码:{1})不支持定制！", base.UUTId, testBoard.FullBarcode), "提示", System.Windows.MessageBoxButton.OK, false);
                        });
                        SaveSubItem("Item", 1, "Initialization", "FAIL");
                        return false;
                    }

                    if (PingHelper.PingTest(testBoard.IPAddress, 500))
                    {
                        this.WPFDispatcherBeginInvoke(delegate
                        {
                            if (device != null)
                            {
                                device.Status = "在线";
                            }
                        });
                        onlineCount++;
                        // On the fourth consecutive success, i becomes 999, which skips the i ==
                        // 119 check and ends the loop after i++. So a run of four that completes
                        // at poll 119 still passes.
                        if (onlineCount == 4)
                        {
                            i = 999;
                        }
                    }
                    else
                    {
                        this.WPFDispatcherBeginInvoke(delegate
                        {
                            if (device != null)
                            {
                                device.Status = "离线";
                            }
                        });
                        // A failed ping resets the count, so the four successes must come in a
                        // row.
                        onlineCount = 0;
                    }

                    if (i % 10 == 0)
                    {
                        Singleton<ToolkitsHelper>.Instance.ArpDelete();
                    }

                    // Reached only when poll 119 did not complete a run of four successes.
                    if (i == 119)
                    {
                        SaveSubItem("Item", 1, "Ping " + testBoard.IPAddress + " Error", "FAIL");
                        base.PlatFunctions.OutputToRun("设备Ping不通!");
                        testBoard.TestFailReason = "设备Ping不通";
                        testBoard.TestResult = false;
                        return false;
                    }
                }

                IPCLapiHelper lapiHelper = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                int attempt = 0;
                // attempt stays below 5 only when a request succeeded and broke out. Five
                // failures, each logged and followed by a 5000 sleep, leave it at 5.
                for (attempt = 0; attempt < 5; attempt++)
                {
                    VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.DeviceBasicInfo> deviceBasicInfo = lapiHelper.GetDeviceBasicInfo();
                    if (deviceBasicInfo.Result)
                    {
                        break;
                    }

                    SaveSubItem("初始化", 1, $"第{attempt + 1}次尝试连接设备失败:{deviceBasicInfo.Message}", "FAIL");
                    Thread.Sleep(5000);
                }

                if (attempt == 5)
                {
                    SaveSubItem("初始化", 1, $"设备连接失败", "FAIL");
                    testBoard.TestResult = false;
                    return false;
                }
            }

            SaveSubItem("Item", 0, "Initialization", "ok");
            return true;
        }
        catch (Exception ex)
        {
            SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
            testBoard.TestResult = false;
            return testBoard.DealAfterFail(Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
        }
    }
}
