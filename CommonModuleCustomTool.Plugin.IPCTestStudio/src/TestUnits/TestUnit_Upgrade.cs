/*
 * Upgrades the device firmware when the board's IsNeedUpdate flag is set, then waits for the
 * device to drop off the network. The sequence is fixed: find the device entry in
 * GlobalInstance.DeviceList by MAC, send the uboot upgrade setting, send a preparation Upgrade
 * request, pause, upload the firmware file from the local temp folder, then poll UpgradeStatus for
 * up to 180 seconds. While polling, progress is shown in the device's Remarks through the WPF
 * dispatcher. Any failed call or non-success terminal status marks the board failed, and a board
 * with IsNeedUpdate false just records the step as ok.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using CommonModuleCustomTool.Plugin.IPCTestStudio;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using System.Net.NetworkInformation;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits
{
    public class TestUnit_Upgrade : TestUnit
    {
        public TestUnit_Upgrade() : base()
        {
        }
        public override BaseTestUnit Clone()
        {
            return new TestUnit_Upgrade();
        }

        public override string TestName
        {
            get { return "软件升级"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_Upgrade"; }
        }
        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            bool upResult = true;
            try
            {
                // IsNeedUpdate is set by the version-check unit. When it is false, none of the
                // device calls below run.
                if (testBoard.IsNeedUpdate)
                {
                    // The matching DeviceModel is needed so its Remarks can show upgrade progress.
                    // The MAC comparison is exact and case-sensitive, and the first match wins.
                    DeviceModel device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                    if (device == null)
                    {
                        SaveSubItem(TestName, 1, "找不到当前设备，SN:" + testBoard.FullBarcode + "|MAC:" + testBoard.MAC, "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }
                    IPCLapiHelper helper = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                    UpgradeUbootInfo uboot = new UpgradeUbootInfo();
                    //如果定制升级是否升级uboot
                    uboot.Enable = GlobalInstance.IsUpgradeUboot ? 1 : 0;
                    // The uboot request is sent whether Enable is 1 or 0. A failure ends the unit
                    // before any firmware is sent.
                    var ubootResult = helper.UpgradeUboot(uboot);
                    if (!ubootResult.Result)
                    {
                        SaveSubItem(TestName, 1, "UpgradeUboot:" + ubootResult.Message, "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }

                    UpgradeInfo upgrade = new UpgradeInfo();
                    // A request with UpgradeType 3 and an empty file path must succeed before the
                    // firmware is uploaded.
                    upgrade.UpgradeType = 3;
                    upgrade.FilePath = string.Empty;
                    var preUpgradeResult = helper.Upgrade(upgrade);
                    if (!preUpgradeResult.Result)
                    {
                        SaveSubItem(TestName, 1, "准备升级:" + preUpgradeResult.Message, "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }

                    //calculate the soft file full path
                    var file = Path.Combine(GlobalInstance.LocalTempPath, Path.GetFileName(GlobalInstance.SoftWarePath));
                    // The firmware path takes only the file name of SoftWarePath and places it
                    // under LocalTempPath, so the file must already be in the temp folder. The
                    // unit then pauses 5 seconds after the preparation request before uploading.
                    Thread.Sleep(5000);
                    var updateResult = helper.UploadFirmware(file);
                    if (!updateResult.Result)
                    {
                        SaveSubItem(TestName, 1, "上传软件:" + updateResult.Message, "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }

                    #region 获取软件升级状态

                    string msg = string.Empty;
                    // m cycles from 0 to 4 and sets how many extra dots are added to in-progress
                    // messages, so the shown text grows and then resets every five polls.
                    int m = 0;
                    DateTime timestart = DateTime.Now;
                    // Polls status for at most 180 seconds; only an upgrade-success status passes,
                    // so a timeout fails the step.
                    upResult = false;
                    while ((DateTime.Now - timestart).TotalSeconds < 180)
                    {
                        ResultModel<UpgradeStatus> reStatus = helper.UpgradeStatus();
                        // A failed query with null Data is ignored and polled again at once, with
                        // no sleep. A failed query that still carries Data ends the loop as a
                        // failure.
                        if (reStatus.Result)
                        {
                            if (reStatus.Data != null)
                            {
                                switch (reStatus.Data.Status)
                                {
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeInject:
                                        msg = "初始化中.";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeQuery:
                                        msg = "查询中.";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeDownload:
                                        msg = "下载中.";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeTransfor:
                                        msg = "传输中.";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeUpgrade:
                                        msg = "升级中.";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeUpgradeError:
                                        msg = "升级出错！";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeUpgradeAlreadyNew:
                                        msg = "已是最新版本！";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeUpgradeHighVer:
                                        msg = "有更高版本！";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeUpgradeSuccess:
                                        msg = "升级成功！";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeGetUpgradeProgressFail:
                                        msg = "获取升级进度失败！";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeFirmNoMatch:
                                        msg = "版本不匹配！";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeMultiTask:
                                        msg = "不能同时加载多个升级进程！";
                                        break;
                                    case (int)FirmwareUpgradeStatusType.UpgradeStatusTypeGetStatusOutTime:
                                        msg = "获取升级进度超时！";
                                        break;
                                }
                                this.WPFDispatcherInvoke(() =>
                                {
                                    // Only the in-progress texts contain a plain ".", so only they
                                    // are animated. With m at 2, one dot becomes three and m moves
                                    // to 3. Because msg is captured, the added dots stay in msg
                                    // for later messages.
                                    if (msg.Contains("."))
                                    {
                                        for (int i = 0; i < m; i++)
                                        {
                                            msg = msg + ".";
                                        }
                                        m++;
                                        if (m == 5)
                                        {
                                            m = 0;
                                        }
                                    }
                                    device.Remarks = "升级状态：" + msg;
                                });

                                // Success is checked before the range test, because the loop
                                // relies on the enum's numeric order: every status value at or
                                // above UpgradeStatusTypeUpgradeError, other than success, is
                                // treated as a terminal failure.
                                if (reStatus.Data.Status == (int)FirmwareUpgradeStatusType.UpgradeStatusTypeUpgradeSuccess)
                                {
                                    SaveSubItem(TestName, 0, msg, "SUCCESS");
                                    upResult = true;
                                    break;
                                }
                                else if (reStatus.Data.Status >= (int)FirmwareUpgradeStatusType.UpgradeStatusTypeUpgradeError)
                                {
                                    SaveSubItem(TestName, 1, msg, "FAIL");
                                    upResult = false;
                                    break;
                                }

                                // In-progress statuses wait 100 milliseconds before the next
                                // query.
                                Thread.Sleep(100);
                            }
                        }
                        else
                        {
                            if (reStatus.Data != null)
                            {
                                SaveSubItem(TestName, 1, "升级状态查询失败:" + reStatus.Message, "FAIL");
                                this.WPFDispatcherInvoke(() => { device.Remarks = "升级状态:升级失败！"; });
                                upResult = false;
                                break;
                            }
                        }
                    }
                    if (!upResult)
                    {
                        // The timeout entry is added only when the 180-second limit was actually
                        // reached. The break paths have already recorded their own FAIL entry.
                        if ((DateTime.Now - timestart).TotalSeconds >= 180)
                        {
                            SaveSubItem(TestName, 1, "升级超时！" + msg, "FAIL");
                        }
                        testBoard.TestResult = false;
                        return false;
                    }
                    Ping ping = new Ping();
                    // After success, the unit waits for the device to go offline. It pings every
                    // 10 seconds for up to iLoopTestNum * 2 rounds and stops at the first ping
                    // that does not succeed. A ping that throws is swallowed, followed by another
                    // 500 millisecond sleep. The outcome of this wait never changes the result.
                    for (int i = 0; i < GlobalInstance.iLoopTestNum * 2; i++)
                    {
                        Thread.Sleep(10 * 1000);
                        try
                        {
                            var reping = ping.Send(testBoard.IPAddress, 1000);
                            if (reping.Status != IPStatus.Success)
                            {
                                break;
                            }
                        }
                        catch
                        {
                            Thread.Sleep(500);
                        }
                    }
                    #endregion
                }

                // This is reached both after a finished upgrade and when no upgrade was needed, so
                // the summary line is the same in both cases.
                SaveSubItem("Item", 0, "Software Upgrade", "ok");
                return true;
            }
            catch (Exception e)
            {
                SaveSubItem(TestName, 1, "System Exception:" + e.ToString(), "FAIL");
                testBoard.TestResult = false;
                return testBoard.DealAfterFail(Torrolor.LANVATRA.Frame.Utility.Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }
        }

    }
}
