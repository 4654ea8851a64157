/*
 * Starts two-way audio through the shared IPC controller in GlobalInstance in TestFunc, and stops
 * it in TestExitFunc. Both methods find the first business entry whose TestName matches this
 * unit's name, post a progress line to the messenger channel keyed by MagnetID, and then report
 * the outcome. They report it to that entry, to the save helper and to the log. An exception
 * thrown inside the try block becomes a false result, and the full exception text is recorded.
 */
using System;
using System.Linq;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using TestResult = Torrolor.LANVATRA.Frame.PluginModels.TestResult;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits;

public class TestUnit_Audio_TwoWay : TestUnit
{
    public TestUnit_Audio_TwoWay()
    {
    }

    /// <summary>
    /// The clone copies only UUTId and MagnetID, so any other state on the copy starts fresh.
    /// </summary>
    public override TestUnit Clone()
    {
        return new TestUnit_Audio_TwoWay
        {
            UUTId = UUTId,
            MagnetID = MagnetID
        };
    }

    public override string TestName => "语音对讲";


    public override string TestDesc => "";


    public override string Key => "TestUnit_Audio_TwoWay";

    public override EnumTestType TestType => EnumTestType.Manual_ON_OFF;


    protected override bool TestFunc()
    {
        var saveHelper = new SaveHelper(SaveSubItem, TestName);
        var empty = string.Empty;
        var mac = GlobalInstance.UUTIdAndMacDic[UUTId];
        var uut = FunctionHelperInstance.GetUUTControlerByMac(mac);
        // The entry is matched by display name, so results go to the first entry named exactly
        // like TestName.
        var source =
            GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName));
        var testBusiness = source != null ? source.FirstOrDefault() : null;
        var str = string.Empty;
        try
        {
            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, TestName + "开启");
            str = "正在执行:" + TestName + "-开启";
            GlobalInstance.CMMessenger.Send(str, MagnetID + "AppendTestInfo");
            // A false return from the controller marks the entry FAIL and copies the message into
            // the device remarks, which only the start path does. It then sends the message to the
            // error channel and stops.
            if (!GlobalInstance.IPCControler.StartTwoWayAudio())
            {
                testBusiness.TestResultChanged(TestResult.FAIL);
                empty = "开启" + TestName + "失败";
                saveHelper.SaveError(empty, null);
                uut.Remarks = empty;
                GlobalInstance.CMMessenger.Send(empty, MagnetID + "AppendTestError");
                Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, empty);
                return false;
            }

            testBusiness.TestResultChanged(TestResult.PASS);
            // Status true marks audio as switched on; TestExitFunc sets it back to false after a
            // successful stop.
            testBusiness.TestStatusChanged(true);
            // On success the "running" progress text itself is saved as the info record.
            saveHelper.SaveInfo(str);
            return true;
        }
        catch (Exception ex)
        {
            // This path reports to the save helper, the error channel and the log, but not to the
            // business entry, which keeps whatever result it had.
            empty = "系统异常:" + ex;
            saveHelper.SaveError(empty, null);
            GlobalInstance.CMMessenger.Send(empty, MagnetID + "AppendTestError");
            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, empty);
            return false;
        }
    }

    protected override bool TestExitFunc()
    {
        var saveHelper = new SaveHelper(SaveSubItem, TestName);
        var empty = string.Empty;
        var mac = GlobalInstance.UUTIdAndMacDic[UUTId];
        FunctionHelperInstance.GetUUTControlerByMac(mac);
        var source =
            GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName));
        var testBusiness = source != null ? source.FirstOrDefault() : null;
        var str = string.Empty;
        try
        {
            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, TestName + "关闭");
            str = "正在执行:" + TestName + "-关闭";
            GlobalInstance.CMMessenger.Send(str, MagnetID + "AppendTestInfo");
            // A failed stop records FAIL and an error like the start path, but leaves the device
            // remarks untouched.
            if (!GlobalInstance.IPCControler.StopTwoWayAudio())
            {
                testBusiness.TestResultChanged(TestResult.FAIL);
                empty = "关闭" + TestName + "失败";
                saveHelper.SaveError(empty, null);
                GlobalInstance.CMMessenger.Send(empty, MagnetID + "AppendTestError");
                Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, empty);
                return false;
            }

            testBusiness.TestResultChanged(TestResult.PASS);
            testBusiness.TestStatusChanged(false);
            saveHelper.SaveInfo(str);
            return true;
        }
        catch (Exception ex)
        {
            empty = "系统异常:" + ex;
            saveHelper.SaveError(empty, null);
            GlobalInstance.CMMessenger.Send(empty, MagnetID + "AppendTestError");
            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, empty);
            return false;
        }
    }
}
