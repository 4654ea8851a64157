/*
 * Runs one manual test step that asks the IPC controller held in GlobalInstance to apply the
 * globally configured WiFi SSID and key, and turns the boolean reply into a pass or fail. TestFunc
 * resolves the unit's MAC, UUTControler and matching TestBusiness entry, then posts a start
 * message and calls the configuration. It reports the outcome to the TestBusiness entry, the
 * SaveHelper, Remarks, the log and the messenger. On success it also posts and saves a success
 * message.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using DevExpress.Mvvm;
using System;
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    public class TestUnit_WiFi : TestUnit
    {
        public TestUnit_WiFi()
            : base()
        {
            
        }

        /// <summary>
        /// Only UUTId and MagnetID are copied to the new instance.
        /// </summary>
        public override TestUnit Clone()
        {
            return new TestUnit_WiFi
            {
                UUTId = this.UUTId,
                MagnetID = MagnetID,
            };
        }

        public override string TestName
        {
            get { return "WiFi测试"; }
        }



        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            // Derived from the class name via nameof.
            get { return nameof(TestUnit_WiFi); }
        }

        public override Model.EnumTestType TestType
        {
            get { return Model.EnumTestType.Manual; }
        }

        protected override bool TestFunc()
        {
            Functions.SaveHelper saveHelper = new Functions.SaveHelper(SaveSubItem, TestName);
            var detailInfo = string.Empty;
            // Evaluated before the try, so exceptions from these lookups reach the caller instead
            // of the catch.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            var uUTControler = new UUTControler();
            uUTControler = FunctionHelperInstance.GetUUTControlerByMac(mac);
            // Null if no TestBusiness entry has this TestName, in which case the first call on it
            // throws into the catch.
            var testBusiness = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName)).FirstOrDefault();
            var messageTag = string.Empty;
            try
            {

                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestName + "开启");
                messageTag = $"正在执行:{TestName}-开启";
                GlobalInstance.CMMessenger.Send(messageTag, $"{this.MagnetID}AppendTestInfo");

                // Both values come from GlobalInstance, so every unit gets the same SSID and key;
                // only the boolean reply is checked.
                var result1 = GlobalInstance.IPCControler.WiFiConfig(GlobalInstance.WiFi_SSID,GlobalInstance.WiFi_Key);
                if (!result1)
                {
                    testBusiness.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.Fail);
                    detailInfo = TestName + "失败！";
                    saveHelper.SaveError(detailInfo);
                    uUTControler.Remarks = detailInfo;
                    GlobalInstance.CMMessenger.Send(detailInfo, $"{this.MagnetID}AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, detailInfo);

                    return false;
                }
                testBusiness.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.Pass);
               
                testBusiness.TestStatusChanged(true);
                // Replaces the start tag with a success tag, which is both posted and saved as
                // info.
                messageTag = $"正在执行:{TestName}-成功";
                GlobalInstance.CMMessenger.Send(messageTag, $"{this.MagnetID}AppendTestInfo");
                saveHelper.SaveInfo(messageTag, null);
                return true;
            }
            catch (Exception ex)
            {
                // No TestResultChanged call or Remarks update happens on this path; only the
                // exception text is recorded.
                detailInfo = "系统异常:" + ex.ToString();
                saveHelper.SaveError(detailInfo);
                GlobalInstance.CMMessenger.Send(detailInfo, $"{this.MagnetID}AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(MagnetID, detailInfo);

                return false;
            }
        }

        protected override bool TestExitFunc()
        {
            return true;
        }
    }
}
