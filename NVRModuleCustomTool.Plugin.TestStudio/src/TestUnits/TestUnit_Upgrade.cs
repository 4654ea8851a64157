/*
 * Test unit that upgrades the board's firmware in stages and then waits for it to drop off the
 * network. When testBoard.IsNeedSoftwareUpdate is set, it requests an upgrade task and uploads
 * Temp\Program.bin under UserDataPath into that task. It then polls the status until it reaches
 * 100 % and pings until the board stops answering. Each stage writes progress or errors into the
 * board's DeviceList entry on the UI thread. When the flag is false, the unit passes at once;
 * otherwise any failed stage saves a FAIL sub-item and returns false.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using NVRModuleCustomTool.Plugin.TestStudio.Model;

namespace NVRModuleCustomTool.Plugin.TestStudio.TestUnits
{
    public class TestUnit_Upgrade : TestUnit
    {
        public TestUnit_Upgrade()
            : base()
        {
        }

        /// <summary>
        /// 升级状态轮询超时（秒）
        /// </summary>
        public int UpgradeTimeout { get; set; } = 180;

        #region 重写基类的成员
        public override BaseTestUnit Clone()
        {
            // Clone returns a fresh instance, so an UpgradeTimeout set on the original is not
            // carried over and the copy starts at 180.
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
        #endregion

        #region 执行函数
        protected override bool TestFunc()
        {
            UUTBoard testBoard = this.FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            int moduleNum = 0;
            List<string> moduleList = new List<string>();
            try
            {
                if (testBoard.IsNeedSoftwareUpdate)
                {
                    // The list and moduleNum stay in step: "program" alone gives 1, and
                    // IsUpgradeUboot adds "u-boot" for 2.
                    moduleList.Add("program");    //默认硬件版本是固定的

                    if (GlobalInstance.IsUpgradeUboot)
                    {
                        moduleNum = 2;
                        moduleList.Add("u-boot");
                    }
                    else
                    {
                        moduleNum = 1;
                    }

                    // The DeviceList entry is required before anything is sent, because every
                    // later stage writes its Remarks; matching uses exact MAC equality and takes
                    // the first hit.
                    var device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                    if (device == null)
                    {
                        SaveSubItem(TestName, (int)ResultType.Error, "找不到当前设备，SN:" + testBoard.FullBarcode + "|MAC:" + testBoard.MAC, SubItemTestResult.FAIL);
                        return false;
                    }

                    string filepath = PathConstants.UserDataPath + @"Temp\Program.bin";
                    NVRLapiHelper uniTest = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                    UpgradeInfo upgdareInfo = new UpgradeInfo()
                    {
                        UpgradeType = 3,
                        UpgradeModuleNum = moduleNum,
                        UpgradeModuleList = moduleList
                    };
                    // The task ID in the returned data ties the upload below to this request, so
                    // this call must succeed first.
                    var taskResult = uniTest.PrivateUpgrade(upgdareInfo);
                    if (!taskResult.Result)
                    {
                        SaveSubItem(TestName, (int)ResultType.Error, "准备升级:" + taskResult.Message, SubItemTestResult.FAIL);
                        return false;
                    }
                    SaveSubItem(TestName, (int)ResultType.Normal, "升级准备");

                    // A successful upload leads into polling; a failed upload goes to the
                    // error-code mapping in the else branch.
                    var uploadResult = uniTest.PrivateUploadFirmware(filepath, taskResult.Data.UpgradeTaskID);
                    if (uploadResult.Result)
                    {
                        // Polls progress once a second for up to UpgradeTimeout s. Only exactly
                        // 100 % breaks out early; a failed status query or the timeout fails the unit.
                        bool upgraded = false;
                        for (DateTime useTime = System.DateTime.Now; (System.DateTime.Now - useTime).TotalSeconds < UpgradeTimeout;)
                        {
                            var upgradeStatus = uniTest.UpgradeStatus();
                            if(upgradeStatus.Result)
                            {
                                // Each successful poll shows its percent in the entry's Remarks;
                                // for example, 37 becomes "升级进度：37%".
                                this.WPFDispatcherInvoke(() =>
                                {
                                    device.Remarks = $"升级进度：{upgradeStatus.Data.Percent}%";
                                });

                                if(upgradeStatus.Data.Percent == 100)
                                {
                                    this.WPFDispatcherInvoke(() =>
                                    {
                                        device.Remarks = "升级成功！";
                                    });
                                    upgraded = true;
                                    break;
                                }
                                Thread.Sleep(1000);
                            }
                            else
                            {
                                SaveSubItem(TestName, (int)ResultType.Error, "升级状态查询失败:" + upgradeStatus.Message, SubItemTestResult.FAIL);
                                return false;
                            }
                        }
                        if (!upgraded)
                        {
                            SaveSubItem(TestName, (int)ResultType.Error, "升级状态查询超时", SubItemTestResult.FAIL);
                            return false;
                        }

                        SaveSubItem(TestName, (int)ResultType.Normal, "软件上传");
                    }
                    else
                    {
                        string msg = string.Empty;
                        // Convert.ToInt32 turns a null Data into 0 and throws on text that is not
                        // a number, which the outer catch turns into a failure. Only the three
                        // listed codes get a message. Any other code leaves msg empty, so Remarks
                        // is cleared and the sub-item has no text.
                        switch (Convert.ToInt32(uploadResult.Data))
                        {
                            case 50221:
                                msg = "设备升级失败，版本号不匹配。当前版本已为最新版本或高于目标版本！";
                                break;

                            case 50222:
                                msg = "设备升级失败，设备类型不匹配";
                                break;

                            case 50223:
                                msg = "设备升级失败，可能申请内存或者其他原因失败";
                                break;

                            default:
                                break;
                        }

                        this.WPFDispatcherInvoke(() =>
                        {
                            device.Remarks = msg;
                        });

                        SaveSubItem(TestName, (int)ResultType.Error, msg, SubItemTestResult.FAIL);
                        return false;
                    }


                    //等待设备重启
                    Ping p = new Ping();
                    // Each pass sleeps 10 s, then pings with a 1000 ms timeout and stops at the
                    // first reply that is not Success. If the board keeps answering, the loop ends
                    // after iLoopTestNum * 2 passes; for example, 6 gives 12 passes and at least
                    // 120 s. Either way the unit goes on to pass, and TestUnit_InitAfterUpgrade
                    // checks that the board answers again.
                    for (int i = 0; i < GlobalInstance.iLoopTestNum * 2; i++)
                    {
                        Thread.Sleep(10000);
                        try
                        {
                            PingReply pr = p.Send(testBoard.IPAddress, 1000);
                            if (pr.Status != IPStatus.Success) break;
                        }
                        catch
                        {
                            // A ping that throws counts as neither up nor down; the pass waits
                            // another 500 ms and the loop goes on.
                            Thread.Sleep(500);
                            continue;
                        }
                    }
                }

                SaveSubItem(TestName, 0, "", "ok", 0);
                return true;
            }
            catch (Exception ex)
            {
                this.PlatFunctions.OutputToSystem("系统异常！", OutputColorType.Red);
                SaveSubItem(TestName, (int)ResultType.Error, "System Exception:" + ex.ToString(), SubItemTestResult.FAIL);
                return false;
            }
        }
        #endregion
    }
}
