/*
 * Reads the camera's device details, shows them in the test standard list and then asks the camera
 * to restore factory settings. FnStart does all the work and its return value is the step result.
 * There are no control or OK/Fail buttons, and FnFinishTest ignores the result.
 */
using Torrolor.LANVATRA.Frame.PluginModels;
using System.Collections.ObjectModel;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using System.Windows.Controls;
using System.Windows;

namespace CommonModuleCustomTool.Plugin.VideoStudio.TestUnits
{
    public class TestUnit_IPC_VideoPlayer_FactoryReset : Model.TestUnit
    {
        private string _TestName = string.Empty;

        public TestUnit_IPC_VideoPlayer_FactoryReset(string testname, ObservableCollection<KeyValueModel> teststandard, bool isneedsnap = false)
        {
            _TestName = testname;
            IsNeedSnap = isneedsnap;
            TestStandard = teststandard;
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string TestName
        {
            get
            {
                return _TestName;
            }
        }

        public override string Key
        {
            get { return "TestUnit_IPC_VideoPlayer_FactoryReset"; }
        }

        /// <summary>
        /// Shares TestStandard with the clone, so FnStart's rewrite of the list is seen by both.
        /// </summary>
        public override VideoPlayerBaseTestUnit Clone()
        {
            return new TestUnit_IPC_VideoPlayer_FactoryReset(_TestName, TestStandard, IsNeedSnap);
        }

        protected override bool FnBeginTest()
        {
            return true;
        }

        /// <summary>
        /// Returns true whatever result is passed in, and nothing is recorded here.
        /// </summary>
        protected override bool FnFinishTest(bool result)
        {
            return true;
        }

        protected override void InitButtons()
        {
            Buttons.Clear();
        }

        protected override void UserHotKeyDown(string hotKeyEvent)
        {
        }

        protected override bool UserHotKeyUp(string hotKeyEvent)
        {
            return true;
        }

        /// <summary>
        /// Device info that cannot be read, a refused reset or any exception fails the step instead
        /// of crashing it.
        /// </summary>
        protected override bool FnStart()
        {
            try
            {
                // The details query and the IP shown use IPAdress, while the reset request below
                // is sent to IPCControler.IP.
                string ip = Global.Instance.VideoControlModelSource.IPAdress;

                //获取业务板序列号
                VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.IPCLapiHelper helper = new VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.IPCLapiHelper(ip, Global.Instance.Username, Global.Instance.Password);
                ResultModel<VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.DeviceInfo> result = helper.GetDeviceInfo();
                // Device details that cannot be read fail the step before anything is shown or reset.
                if (!result.Result)
                {
                    return false;
                }
                // Replaces the configured standard entries with the device's IP, model, firmware
                // and serial number, so the operator sees which unit is being reset.
                TestStandard.Clear();
                TestStandard.Add(new KeyValueModel("IP：", ip));
                TestStandard.Add(new KeyValueModel("型号：", result.Data.DeviceName));
                TestStandard.Add(new KeyValueModel("软件：", result.Data.FirmwareVersion));
                TestStandard.Add(new KeyValueModel("序列号：", result.Data.SerialNumber));
                Buttons.Clear();

                VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.FactoryResetInfo info = new FactoryResetInfo() { Mode = 2 };
                ResultModel<object> reset = new VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.IPCLapiHelper(Global.Instance.VideoControlModelSource.IPCControler.IP, Global.Instance.Username, Global.Instance.Password).FactoryReset(info);
                // A refused reset fails the step, but the device details shown above stay in the
                // list.
                if (!reset.Result)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// With no OK or Fail buttons, nothing waits on the operator; the step ends when FnStart
        /// returns.
        /// </summary>
        protected override void InitTestButtons()
        {
            TestButtons.Clear();
        }
    }
}
