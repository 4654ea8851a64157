/*
 * Sends an ICR setting with Enable = 0 to the device's LAPI interface, using the device IP and the
 * global credentials. It reports the reply to the matching business entry, the save helper and the
 * log. A false reply marks the entry FAIL and writes the error into the device remarks.
 * TestExitFunc does nothing and always returns true.
 */
using System;
using System.Linq;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using TestResult = Torrolor.LANVATRA.Frame.PluginModels.TestResult;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits;

public class TestUnit_ICR_Night : TestUnit
{
    public TestUnit_ICR_Night()
    {
    }

    public override TestUnit Clone()
    {
        return new TestUnit_ICR_Night
        {
            UUTId = UUTId,
            MagnetID = MagnetID
        };
    }

    public override string TestName => "IRCut夜晚测试";


    public override string TestDesc => "";


    public override string Key => "TestUnit_ICR_Night";

    public override EnumTestType TestType => EnumTestType.Manual;


    protected override bool TestFunc()
    {
        var saveHelper = new SaveHelper(SaveSubItem, TestName);
        var empty = string.Empty;
        var mac = GlobalInstance.UUTIdAndMacDic[UUTId];
        var uut = FunctionHelperInstance.GetUUTControlerByMac(mac);
        var source =
            GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName));
        var testBusiness = source != null ? source.FirstOrDefault() : null;
        var str = string.Empty;
        try
        {
            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, TestName + "开启");
            str = "正在执行:" + TestName + "-开启";
            GlobalInstance.CMMessenger.Send(str, MagnetID + "AppendTestInfo");
            // A new LAPI helper is built on every run from the IP currently held by the device
            // controller.
            var ipcLapiHelper = new IPCLapiHelper(uut.IP, GlobalInstance.Username, GlobalInstance.Password);
            var icrInfo = new ICRInfo();
            icrInfo.Enable = 0;
            // Only the Result flag of the reply is checked; a false value takes the failure path
            // before any PASS is recorded.
            if (!ipcLapiHelper.SetICR(icrInfo).Result)
            {
                testBusiness.TestResultChanged(TestResult.FAIL);
                empty = "ICR切换夜晚模式失败！";
                saveHelper.SaveError(empty, null);
                uut.Remarks = empty;
                GlobalInstance.CMMessenger.Send(empty, MagnetID + "AppendTestError");
                Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, empty);
                return false;
            }

            testBusiness.TestResultChanged(TestResult.PASS);
            testBusiness.TestStatusChanged(true);
            saveHelper.SaveInfo(str);
            return true;
        }
        catch (Exception ex)
        {
            // Exceptions, including ones from the LAPI request, end the step with false without
            // changing the business entry's result.
            empty = "系统异常:" + ex;
            saveHelper.SaveError(empty, null);
            GlobalInstance.CMMessenger.Send(empty, MagnetID + "AppendTestError");
            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, empty);
            return false;
        }
    }

    /// <summary>
    /// No action is needed on exit, so the step leaves the device in the state TestFunc set.
    /// </summary>
    protected override bool TestExitFunc() { return true; }
}
