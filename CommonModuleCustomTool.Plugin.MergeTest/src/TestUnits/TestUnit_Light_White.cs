/*
 * Runs a manual on/off white-light check whose opening step depends on the camera's reported light
 * mode. TestFunc reads that mode from an LedTypeCaps initialized with the shared controller's IP.
 * Mode 1 opens the IR lamp; any other value opens the white lamp. On success it marks the
 * TestBusinessList entry PASS with status true. TestExitFunc always closes with CloseLamp and sets
 * status false. Errors go to the MagnetID-keyed messenger and a SaveHelper. The opening failure
 * paths skip the log call that the other paths make.
 */
using System;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    /// <summary>
    /// 白光灯测试
    /// </summary>
    public class TestUnit_Light_White : TestUnit
    {
        public TestUnit_Light_White()
        {

        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public override TestUnit Clone()
        {
            // Only UUTId and MagnetID are carried into the copy.
            TestUnit_Light_White result = new TestUnit_Light_White()
            {
                UUTId = this.UUTId,
                MagnetID = this.MagnetID
            };
            return result;
        }

        public override string TestName
        {
            get { return "白光灯测试"; }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_Light_White"; }
        }

        /// <summary>
        /// 测试类型
        /// </summary>
        public override CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType TestType
        {
            // Manual_ON_OFF pairs the opening TestFunc with the closing TestExitFunc.
            get { return CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType.Manual_ON_OFF; }
        }

        protected override bool TestFunc()
        {
            SaveHelper save = new SaveHelper(SaveSubItem, this.TestName);
            string TestInfo = string.Empty;
            string TestError = string.Empty;
            // These lookups run before the try; exceptions from them reach the caller rather than
            // the system-error branch.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            UUTControler uutControll = new UUTControler();
            uutControll = FunctionHelperInstance.GetUUTControlerByMac(mac);
            var test = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(this.TestName)).FirstOrDefault();
            string TestResult = string.Empty;
            try
            {
                CommonFunctionHelper.Instance.Output2Log(MagnetID, this.TestName + "开启");
                TestResult = "正在执行:" + this.TestName + "-开启";
                GlobalInstance.CMMessenger.Send<string>(TestResult, MagnetID + "AppendTestInfo");

                LedTypeCaps ledTypeCaps = new LedTypeCaps();
                // The capability source is the shared controller's IP, not uutControll.IP.
                ledTypeCaps.InitSource(GlobalInstance.IPCControler.IP);

                // Only a mode value of exactly 1 takes the IR branch. For example, mode 1 calls
                // OpenLamp_IR, while mode 0 or 2 calls OpenLamp_WH.
                if (1 == ledTypeCaps.GetLightMode())
                {
                    //补光模式为1时控制红外灯
                    var resultIR = GlobalInstance.IPCControler.OpenLamp_IR();
                    if (!resultIR.Item1)
                    {
                        test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL);
                        // The error still names this test even though the IR lamp was the one
                        // opened; Item2 supplies the device detail.
                        TestError = "开启" + this.TestName + "失败-" + resultIR.Item2;
                        save.SaveError(TestError);
                        uutControll.Remarks = TestError == null ? "" : TestError;
                        GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                        // These opening failure returns send the error to the messenger and
                        // SaveHelper only, with no Output2Log call.
                        return false;
                    }
                }
                else
                {
                    //控制白光灯
                    var rsult = GlobalInstance.IPCControler.OpenLamp_WH();
                    if (!rsult.Item1)
                    {
                        test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL);
                        TestError = "开启" + this.TestName + "失败-" + rsult.Item2;
                        save.SaveError(TestError);
                        uutControll.Remarks = TestError == null ? "" : TestError;
                        GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                        return false;
                    }
                }
                // Both branches converge here, so PASS and status true are recorded regardless of
                // which lamp was opened.
                test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.PASS);
                test.TestStatusChanged(true);
                save.SaveInfo(TestResult);
                return true;
            }
            catch (Exception e1)
            {
                // On an exception while opening, the controller's NextUnitIndex is stepped back by
                // one before the error is reported, and the entry is not marked FAIL.
                uutControll.NextUnitIndex--;
                TestError = "系统异常:" + e1.ToString();
                save.SaveError(TestError);
                GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                return false;
            }
        }

        /// <summary>
        /// Closing does not check the light mode. The same CloseLamp call runs whichever lamp
        /// TestFunc opened.
        /// </summary>
        protected override bool TestExitFunc()
        {
            string InfoStr = string.Empty;
            string ErrorStr = string.Empty;
            //日志工具
            SaveHelper save = new SaveHelper(SaveSubItem, this.TestName);

            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            UUTControler uutControll = new UUTControler();
            uutControll = FunctionHelperInstance.GetUUTControlerByMac(mac);
            var test = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(this.TestName)).FirstOrDefault();
            string TestResult = string.Empty;
            try
            {
                CommonFunctionHelper.Instance.Output2Log(MagnetID, this.TestName + "关闭");
                TestResult = "正在执行:" + this.TestName + "-关闭";
                GlobalInstance.CMMessenger.Send<string>(TestResult, MagnetID + "AppendTestInfo");
                // Item1 decides the outcome. Item2 is not included in this close error, unlike the
                // opening messages.
                var rsult = GlobalInstance.IPCControler.CloseLamp();
                if (!rsult.Item1)
                {
                    test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL);
                    ErrorStr = "关闭" + this.TestName + "失败";
                    save.SaveError(ErrorStr);
                    GlobalInstance.CMMessenger.Send<string>(ErrorStr, MagnetID + "AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, ErrorStr);
                    return false;
                }
                test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.PASS);
                // A successful close resets status to false, pairing with the true set by
                // TestFunc.
                test.TestStatusChanged(false);
                save.SaveInfo(TestResult);
                return true;
            }
            catch (Exception e1)
            {
                ErrorStr = "系统异常:" + e1.ToString();
                save.SaveError(ErrorStr);
                GlobalInstance.CMMessenger.Send<string>(ErrorStr, MagnetID + "AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(MagnetID, ErrorStr);
                // Unlike the opening catch, the closing catch also writes the error to the log and
                // leaves NextUnitIndex unchanged.
                return false;
            }
        }

    }
}
