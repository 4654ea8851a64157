/*
 * Upgrades the firmware of the device under test, then waits until the device is reachable on the
 * network again. TestFunc first filters by serial number and optional version match. It then makes
 * a chain of LAPI calls: uboot upgrade, upgrade preparation, firmware upload and status polling.
 * Any call whose Result is false ends the step. After the reboot status, it waits for the device
 * to stop answering pings, then rediscovers it by MAC until its IP answers. Progress goes to the
 * device remarks through the WPF dispatcher, and every failure is saved through the save helper
 * and returns false.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.IO;
using System.Threading;
using System.Windows;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using static Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using TestResult = Torrolor.LANVATRA.Frame.PluginModels.TestResult;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits;

public class TestUnit_Update : TestUnit
{
    public override TestUnit Clone()
    {
        return new TestUnit_Update
        {
            UUTId = UUTId,
            MagnetID = MagnetID
        };
    }

    public override string TestName => "软件升级";


    public override string TestDesc => "";


    public override string Key => "TestUnit_Update";

    public override EnumTestType TestType => EnumTestType.Auto;


    protected override bool TestFunc()
    {
        // Global and FunctionHelper are resolved for this MagnetID through InjectHelper instead of
        // the GlobalInstance used by the other units.
        var global = InjectHelper.GetInstance<global::CommonModuleCustomTool.Plugin.MergeTest.Functions.Global>(MagnetID);
        var functionHelper = InjectHelper.GetInstance<FunctionHelper>(MagnetID);
        string msg = string.Empty;
        int iDotIndex = 0;
        bool result = true;
        var mac = global.UUTIdAndMacDic[UUTId];
        var uut = functionHelper.GetUUTControlerByMac(mac);
        var helper = new SaveHelper(SaveSubItem, TestName);
        try
        {
            var uutIP = uut.IP;
            string serialNumber = uut.SerialNumber;
            // Only serial numbers starting with "18" continue; any other serial is written to the
            // remarks and fails before the device is contacted.
            if (!serialNumber.StartsWith("18"))
            {
                msg = "当前设备不允许升级-" + serialNumber;
                uut.Remarks = msg;
                helper.SaveError(msg);
                return false;
            }
            // With IsCheckVersion on, a case-insensitive match such as "v1.2" against "V1.2"
            // counts as a pass and nothing is sent to the device.
            if (global.SystemConfigModel.IsCheckVersion && global.SystemConfigModel.Version.Equals(uut.CurrentVersion, StringComparison.InvariantCultureIgnoreCase))
            {
                helper.SaveInfo("当前设备版本为" + uut.CurrentVersion + "，无需升级");
                return true;
            }
            IPCLapiHelper lapiHelper = new IPCLapiHelper(uutIP, global.Username, global.Password);
            UpgradeUbootInfo uboot = new UpgradeUbootInfo()
            {
                Enable = 1
            };
            // Each LAPI reply carries Result and Message; the saved error prefixes Message with
            // the stage that failed.
            var ubootR = lapiHelper.UpgradeUboot(uboot);
            if (!ubootR.Result)
            {
                msg = "UpgradeUboot:" + ubootR.Message;
                helper.SaveError(msg);
                return false;
            }
            UpgradeInfo upgrade = new UpgradeInfo()
            {
                UpgradeType = 3,
                FilePath = string.Empty
            };
            var upgradeR = lapiHelper.Upgrade(upgrade);
            if (!upgradeR.Result)
            {
                msg = "准备升级:" + upgradeR.Message;
                helper.SaveError(msg);
                return false;
            }
            // The upload reads the file from LocalTempPath under the file name of
            // CurrentSoftwarePath, not from CurrentSoftwarePath itself.
            string uploadFile = Path.Combine(global.LocalTempPath, Path.GetFileName(global.CurrentSoftwarePath));
            // A fixed five-second pause separates preparing the upgrade from uploading the
            // firmware.
            Thread.Sleep(5000);
            var uploadR = lapiHelper.UploadFirmware(uploadFile);
            if (!uploadR.Result)
            {
                msg = "上传软件:" + uploadR.Message;
                helper.SaveError(msg);
                return false;
            }
            msg = string.Empty;
            DateTime startTime = DateTime.Now;
            // Status is polled every 100 s for at most 180 s. If the time runs out without a final
            // status, result stays false and the step fails.
            result = false;
            while ((DateTime.Now - startTime).TotalSeconds < 180)
            {
                var statusR = lapiHelper.UpgradeStatus();
                if (statusR.Result)
                {
                    if (statusR.Data != null)
                    {
                        // Statuses 0 to 4 are in-progress stages whose texts end with a dot, and 5
                        // to 12 have their own final texts. Any other value leaves msg as it was.
                        switch (statusR.Data.Status)
                        {
                            case 0:
                                msg = "初始化中.";
                                break;
                            case 1:
                                msg = "查询中.";
                                break;
                            case 2:
                                msg = "下载中.";
                                break;
                            case 3:
                                msg = "传输中.";
                                break;
                            case 4:
                                msg = "升级中.";
                                break;
                            case 5:
                                msg = "升级出错！";
                                break;
                            case 6:
                                msg = "已是最新版本！";
                                break;
                            case 7:
                                msg = "有更高版本！";
                                break;
                            case 8:
                                msg = "升级成功重启中";
                                break;
                            case 9:
                                msg = "获取升级进度失败！";
                                break;
                            case 10:
                                msg = "版本不匹配！";
                                break;
                            case 11:
                                msg = "不能同时加载多个升级进程！";
                                break;
                            case 12:
                                msg = "获取升级进度超时！";
                                break;
                        }
                        // Dotted texts get iDotIndex extra dots, and the counter cycles 0, 1, 2,
                        // 3, 4, 0. For example, with the counter at 2, "X." shows as "X...".
                        this.WPFDispatcherInvoke(() =>
                        {
                            if (msg.Contains("."))
                            {
                                for (int j = 0; j < iDotIndex; j++)
                                {
                                    msg += ".";
                                }
                                if (++iDotIndex == 5)
                                {
                                    iDotIndex = 0;
                                }
                            }
                            uut.Remarks = "升级状态：" + msg;
                        });
                        // Status 8 is the only success, and any status of 5 or higher other than 8
                        // stops polling as a failure.
                        if (statusR.Data.Status == 8)
                        {
                            result = true;
                            break;
                        }
                        else if (statusR.Data.Status >= 5)
                        {
                            result = false;
                            break;
                        }
                        else
                        {
                            // In-progress statuses wait 100 milliseconds before the next query.
                            Thread.Sleep(100);
                        }
                    }
                }
                else if (statusR.Data != null)
                {
                    // A failed query that still returns data ends the upgrade as failed, while one
                    // with no data is simply retried until the 180-second limit.
                    msg = "升级状态查询失败:" + statusR.Message;
                    this.WPFDispatcherInvoke(() =>
                    {
                        uut.Remarks = $"升级状态:升级失败！";
                    });
                    result = false;
                    break;
                }
            }
            // The saved error is msg: the last status text, the query failure, or empty if no
            // status arrived before the time limit.
            if (!result)
            {
                helper.SaveError(msg);
                return false;
            }
            // Each round waits 10 seconds and then pings, stopping once the device no longer
            // answers. With iLoopTestNum = 3 that is at most 6 rounds, about 60 seconds, after
            // which the code moves on anyway.
            for (int i = 0; i < global.iLoopTestNum * 2; i++)
            {
                Thread.Sleep(10000);
                try
                {
                    if (!PingHelper.PingTest(uutIP, 1000))
                    {
                        this.WPFDispatcherInvoke(() =>
                                    {
                                        uut.Remarks = $"升级后重启";
                                    });
                        break;
                    }
                }
                catch
                {
                    // A ping exception is ignored after a half-second pause, and the next round
                    // runs.
                    Thread.Sleep(500);
                }
            }

            #region 等设备搜索到
            // The device is searched for again until its IP answers a ping, giving up after 180
            // seconds.
            IIPCDevice deviceController = null;
            // endTime marks the start of the 180-second search window, not its end.
            DateTime endTime = DateTime.Now;
            NETDEV_DISCOVERY_CALLBACK_PF callBackPF = DeviceHelperInstance.DiscoveryCallBack_Manual;
            BussinessLogicFunc func = null;
            while (true)
            {
                try
                {
                    var totalSeconds = DateTime.Now - endTime;
                    if (totalSeconds.TotalSeconds > 180)
                    {
                        msg = "升级后无法搜索到设备";
                        helper.SaveError(msg);
                        return false;
                    }
                    if (deviceController == null)
                    {
                        // The device controller is created once and reused; only the business
                        // logic wrapper is rebuilt on each pass.
                        deviceController = new DeviceController(ApiType.DSDK).GetIPCDevice();
                    }
                    func = new BussinessLogicFunc(deviceController);
                    // A discovery with the manual callback is started only when AutoTest is off;
                    // otherwise each pass just waits and re-reads the IP.
                    if (!global.AutoTest)
                    {
                        var r1 = func.DiscoveryDevice("0.0.0.0", "0.0.0.0", callBackPF);
                        if (!r1.Result && !string.IsNullOrEmpty(r1.Message))
                        {
                            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "搜索设备失败-" + r1.Message);
                        }
                    }
                    Thread.Sleep(1000);//防止快速触发新设备连接
                                       //更新IP
                    uut = functionHelper.GetUUTControlerByMac(mac);
                    // The controller is fetched again by MAC on each pass because the upgrade may
                    // leave the device on a new IP.
                    uutIP = uut.IP;
                    if (PingHelper.PingTest(uutIP, 1000))
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during the search ends the step at once, unlike the earlier
                    // ping loop, which keeps going.
                    msg = ex.ToString();
                    LoggerHelper.DefaultLogger.Error(msg);
                    helper.SaveError(msg);
                    return false;
                }
            }
            callBackPF = null;
            #endregion

            func = null;
            // After a successful upgrade, the remarks are reset to the waiting text.
            this.WPFDispatcherInvoke(() =>
            {
                uut.Remarks = "等待测试";
            });
            helper.SaveInfo(TestName + "成功");
            return true;
        }
        catch (Exception ex)
        {
            // Exceptions from the filters, LAPI calls or polling land here, and the full exception
            // text is logged and saved.
            msg = ex.ToString();
            LoggerHelper.DefaultLogger.Error(msg);
            helper.SaveError(msg);
            return false;
        }
    }

    /// <summary>
    /// No exit action is needed, so the step always returns true.
    /// </summary>
    protected override bool TestExitFunc() { return true; }
}
