/*
 * Runs the firmware upgrade step for one board through NVRLapiHelper in a fixed order: request an
 * upgrade task, upload the package into that task, poll status until it reaches 100 percent or
 * times out, then ping the board in a timed loop. The step acts only when the board's
 * IsNeedSoftwareUpdate flag is true, and TestUnit_VersionBeforeUpgrade sets that flag; otherwise
 * the step records a pass. Progress and errors are shown on the matching entry of
 * GlobalInstance.DeviceList. Each outcome is written as a sub-item, and exceptions become a FAIL.
 */
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels.Models;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR;

namespace NVRModuleCustomTool.Plugin.MergeTest.TestUnits
{
    /// <summary>
    /// 测试软件升级
    /// </summary>
    public class TestUnit_Upgrade : TestUnit
    {
        public TestUnit_Upgrade() : base() { }

        /// <summary>
        /// 升级状态轮询超时（秒）
        /// </summary>
        public int UpgradeTimeout { get; set; } = 180;

        #region 基础属性

        /// <summary>
        /// Returns a fresh instance, so a clone starts with the default UpgradeTimeout of 180
        /// seconds rather than this instance's value.
        /// </summary>
        public override BaseTestUnit Clone()
        {
            return new TestUnit_Upgrade();
        }
        public override string TestName
        {
            get
            {
                return ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Demo.TestUnit.SoftWareUpdate");
            }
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
        /// <summary>
        /// Returns true on success or when no update is needed. Each failure path saves its own
        /// FAIL sub-item first and then returns false at once.
        /// </summary>
        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            // Stamps the board with this step's resource-backed name before any sub-item is saved.
            testBoard.TestName = this.TestName;
            //执行测试方法逻辑
            int upgradeModuleNum = 0;
            List<string> upgradeModuleList = new List<string>();
            try
            {
                // When the flag is false, the whole upgrade, including the ping loop, is skipped
                // and the step still passes with an empty ok sub-item.
                if (testBoard.IsNeedSoftwareUpdate)
                {
                    // "program" is always sent, and "u-boot" is added only when
                    // GlobalInstance.IsUpgradeUboot is set; upgradeModuleNum is kept equal to the
                    // list's length, 1 or 2.
                    upgradeModuleList.Add("program");
                    if (GlobalInstance.IsUpgradeUboot)
                    {
                        upgradeModuleNum = 2;
                        upgradeModuleList.Add("u-boot");
                    }
                    else
                    {
                        upgradeModuleNum = 1;
                    }
                    //设备列表中是否有对应的
                    DeviceModel device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                    // A board whose MAC has no entry in the device list fails here, with its SN
                    // and MAC reported, before any request reaches the device.
                    if (device == null)
                    {
                        SaveSubItem(TestName, 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DeviceCheckTip") + "SN:" + testBoard.FullBarcode + "|MAC:" + testBoard.MAC, "FAIL");
                        return false;
                    }
                    else
                    {
                        // The same fixed file under the user data path is uploaded for every
                        // board.
                        string filePath = PathConstants.UserDataPath + @"Temp\Program.bin";
                        //开始升级
                        //1、升级前申请
                        NVRLapiHelper nvrHelper = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                        UpgradeInfo upgradeInfo = new UpgradeInfo() { UpgradeType = 3, UpgradeModuleNum = upgradeModuleNum, UpgradeModuleList = upgradeModuleList };
                        // The reply's UpgradeTaskID is needed by the upload call, so this request
                        // must succeed before anything is sent.
                        ResultModel<UpgradeTask> upgradeRes = nvrHelper.PrivateUpgrade(upgradeInfo);
                        // On refusal, the device's message is appended to the UpdateReady text and
                        // nothing is uploaded.
                        if (!upgradeRes.Result)
                        {
                            SaveSubItem(TestName, 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateReady") + ":" + upgradeRes.Message, "FAIL");
                            return false;
                        }
                        else
                        {
                            // The ok sub-item for the request is saved before uploading, so a
                            // later failure still leaves this entry in the results.
                            SaveSubItem(TestName, 0, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateReady"), "ok");
                            //2、上传升级包
                            ResultModel<object> uploadRes = nvrHelper.PrivateUploadFirmware(filePath, upgradeRes.Data.UpgradeTaskID);
                            // A successful upload leads to status polling. On failure,
                            // uploadRes.Data carries a numeric code that the else branch turns
                            // into a message.
                            if (uploadRes.Result)
                            {
                                //3、轮询升级状态，获取进度
                                DateTime dt = System.DateTime.Now;
                                // Polls for at most UpgradeTimeout seconds, once a second. A status
                                // failure ends the step at once, and so does running out of time
                                // without reaching 100 percent.
                                bool upgraded = false;
                                while ((System.DateTime.Now - dt).TotalSeconds < UpgradeTimeout)
                                {
                                    ResultModel<UpgradeStatus> status = nvrHelper.UpgradeStatus();
                                    if (status.Result)
                                    {
                                        // Remarks is changed through WPFDispatcherInvoke, as are
                                        // all device-list updates in this method; e.g. a reply of
                                        // 45 shows the UpdateRate text followed by "：45%".
                                        this.WPFDispatcherInvoke(() =>
                                        {
                                            device.Remarks = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateRate") + string.Format("：{0}%", status.Data.Percent);
                                        });
                                        // Any percent other than exactly 100 polls again after a
                                        // second.
                                        if (!(status.Data.Percent == 100))
                                        {
                                            Thread.Sleep(1000);
                                            continue;
                                        }
                                        // Reached only at exactly 100 percent, after which the
                                        // loop ends with upgraded set.
                                        this.WPFDispatcherInvoke(() =>
                                        {
                                            device.Remarks = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateSucceed");
                                        });
                                        upgraded = true;
                                        break;
                                    }
                                    else
                                    {
                                        SaveSubItem(TestName, 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateStatusCheckFail") + ":" + status.Message, "FAIL");
                                        return false;
                                    }
                                }
                                // Reached when the UpgradeTimeout window closed first; e.g. with
                                // the default 180 and progress stuck at 99, about 180 polls run
                                // before this timeout FAIL.
                                if (!upgraded)
                                {
                                    SaveSubItem(TestName, 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateStatusCheckFail") + ":timeout", "FAIL");
                                    return false;
                                }
                                // Recorded only once the package was uploaded and the status
                                // reached 100 percent.
                                SaveSubItem(TestName, 0, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UploadSoftware"), "ok");
                            }
                            else
                            {
                                string MsgShow = string.Empty;
                                // Only three codes map to a message. Any other code leaves MsgShow
                                // empty, and that empty text is still shown in Remarks and saved
                                // as the FAIL text.
                                switch (Convert.ToInt32(uploadRes.Data))
                                {
                                    case 50221: MsgShow = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateResultTip1"); break;
                                    case 50222: MsgShow = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateResultTip2"); break;
                                    case 50223: MsgShow = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateResultTip3"); break;
                                }
                                this.WPFDispatcherInvoke(() =>
                                {
                                    device.Remarks = MsgShow;
                                });
                                SaveSubItem(TestName, 1, MsgShow, "FAIL");
                                return false;
                            }
                        }

                        //4、轮询设备ping
                        Ping ping = new Ping();
                        // Runs at most GlobalInstance.iLoopTestNum * 2 rounds, and each round
                        // starts with a 10-second wait; e.g. an iLoopTestNum of 6 allows 12
                        // rounds, about two minutes plus ping time.
                        for (int i = 0; i < GlobalInstance.iLoopTestNum * 2; i++)
                        {
                            Thread.Sleep(10000);
                            try
                            {
                                PingReply reply = ping.Send(testBoard.IPAddress, 1000);
                                // The first reply that is not Success ends the wait early; while
                                // replies keep succeeding, the loop runs to its limit.
                                if (reply.Status != System.Net.NetworkInformation.IPStatus.Success)
                                {
                                    break;
                                }
                            }
                            catch
                            {
                                // An exception from Send does not end the loop; it adds a
                                // half-second pause and moves on to the next round.
                                Thread.Sleep(500);
                            }
                        }
                    }
                }
                // Reached both when the upgrade path finished and when no update was needed. The
                // ping loop's outcome does not change this result.
                SaveSubItem(TestName, 0, "", "ok");
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from a device call, is reported to the system
                // output and saved as a FAIL with its full text.
                this.PlatFunctions.OutputToSystem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Common.SystemException"), OutputColorType.Error);
                SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
                return false;
            }
        }
    }
}
