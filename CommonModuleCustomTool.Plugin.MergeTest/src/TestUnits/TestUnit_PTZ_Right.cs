/*
 * Defines the manual test step that issues one pan-tilt command, code 1282, to the camera under
 * test and records whether the camera accepted it. The controller is reached through the unit's
 * MAC, and the button through the TestBusiness whose TestName matches. The command goes over
 * IPCLapiHelper with the camera IP and stored credentials. A refused command marks the button red,
 * saves an error and writes it to the controller's Remarks. An accepted one turns the button green
 * with ChangedName. An exception is saved, logged and posted, but the button keeps its colour.
 */
using System;
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using DevExpress.Mvvm;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    public class TestUnit_PTZ_Right : TestUnit
    {
        public TestUnit_PTZ_Right()
        {
        }

        /// <summary>
        /// Copies just UUTId and MagnetID into a fresh instance; this type holds no other state.
        /// </summary>
        public override TestUnit Clone()
        {
            TestUnit testUnit = new TestUnit_PTZ_Right();
            testUnit.UUTId = this.UUTId;
            testUnit.MagnetID = this.MagnetID;
            return testUnit;
        }

        /// <summary>
        /// Compared for equality against TestBusiness and sequence names, so any change here must
        /// be made in those lists too.
        /// </summary>
        public override string TestName
        {
            get
            {
                return "云台测试-向右";
            }
        }

        public override string TestDesc
        {
            get
            {
                return "";
            }
        }

        public override string Key
        {
            get
            {
                return "TestUnit_PTZ_Right";
            }
        }

        /// <summary>
        /// Manual, so it belongs with the units TestBusiness searches in TestUnits_Manual.
        /// </summary>
        public override EnumTestType TestType
        {
            get
            {
                return EnumTestType.Manual;
            }
        }

        protected override bool TestFunc()
        {
            SaveHelper saveHelper = new SaveHelper(this.SaveSubItem, this.TestName);
            string resultString;
            string errorString = string.Empty;

            // UUTId is mapped to a MAC, which in turn finds the controller whose Remarks take a
            // failure note.
            string uutMac = GlobalInstance.UUTIdAndMacDic[UUTId];
            UUTControler uutControler = new UUTControler();
            uutControler = FunctionHelperInstance.GetUUTControlerByMac(uutMac);

            // The button owner is the first TestBusiness named like this step.
            var tb_business = this.GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(this.TestName)).FirstOrDefault();

            string singelStr = string.Empty;
            try
            {
                CommonFunctionHelper.Instance.Output2Log(base.MagnetID, this.TestName + "开启", false);

                singelStr = "正在执行:" + this.TestName + "-开启";
                this.GlobalInstance.CMMessenger.Send(singelStr, this.MagnetID + "AppendTestInfo");

                IPCLapiHelper control = new IPCLapiHelper(this.GlobalInstance.IPCControler.IP, this.GlobalInstance.Username, this.GlobalInstance.Password);

                PTZCommandInfo ptz = new PTZCommandInfo();
                // Code and parameters go to PTZCtrl unchanged. Only the code differs from the
                // left-hand step's 1284.
                ptz.PTZCmd = 1282;
                ptz.Para1 = 4;
                ptz.Para2 = 4;
                ptz.Para3 = 0;

                // .Result waits for PTZCtrl to complete; a false reply is the only failure apart
                // from an exception.
                if (!control.PTZCtrl(ptz).Result)
                {
                    tb_business.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAILED);
                    resultString = this.TestName + "失败！";
                    saveHelper.SaveError(resultString);
                    uutControler.Remarks = (resultString) ?? "" ;
                    this.GlobalInstance.CMMessenger.Send(resultString, this.MagnetID + "AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(base.MagnetID, resultString, false);
                    return false;
                }

                // Green with ChangedName, which TestStatusChanged(true) sets once more. The start
                // message is what gets saved as info.
                tb_business.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.PASSED);
                tb_business.TestStatusChanged(true);
                saveHelper.SaveInfo(singelStr);
                return true;
            }
            catch(Exception ex)
            {
                // Saves and posts ex.ToString(), including the stack trace. The controller's
                // Remarks and the button stay as they were.
                errorString = "系统异常:" + ex.ToString();
                saveHelper.SaveError(errorString);
                this.GlobalInstance.CMMessenger.Send(errorString, this.MagnetID + "AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(base.MagnetID, errorString, false);
                return false;
            }
        }

        /// <summary>
        /// No clean-up is needed after the command, so exit always succeeds.
        /// </summary>
        protected override bool TestExitFunc()
        {
            return true;
        }
    }
}
