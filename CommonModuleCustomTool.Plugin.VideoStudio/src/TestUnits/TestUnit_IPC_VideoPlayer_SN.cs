/*
 * Checks that one camera's serial number matches the expected BOM code. Each instance has an
 * Index, and FnStart waits until the globally selected UUT is this one, then reads the serial
 * number from that slot of VideoControlModelList. A match sets the window title and passes. A
 * mismatch or a missing number shows an error on the UI thread and fails.
 */
using Torrolor.LANVATRA.Frame.PluginModels;
using System.Collections.ObjectModel;
using System;
using System.Threading;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using System.Windows;
using Torrolor.LANVATRA.Frame.UserControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace CommonModuleCustomTool.Plugin.VideoStudio.TestUnits
{
    public class TestUnit_IPC_VideoPlayer_SN : Model.TestUnit
    {
        private string _TestName = string.Empty;

        public TestUnit_IPC_VideoPlayer_SN(string testname, ObservableCollection<KeyValueModel> teststandard, bool isneedsnap = false)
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
            get { return "TestUnit_IPC_VideoPlayer_SN"; }
        }

        public override VideoPlayerBaseTestUnit Clone()
        {
            return new TestUnit_IPC_VideoPlayer_SN(_TestName, TestStandard, IsNeedSnap);
        }

        protected override bool FnBeginTest()
        {
            return true;
        }

        /// <summary>
        /// Returns true whatever the result, so this unit records nothing on finish.
        /// </summary>
        protected override bool FnFinishTest(bool result)
        {
            return true;
        }

        /// <summary>
        /// Index is zero-based and UUTID is one-based: the instance with Index 0 waits for UUTID 1.
        /// Polling every 500 ms has no time limit, so the worker waits until that UUT is selected.
        /// </summary>
        protected override bool FnStart()
        {
            Buttons.Clear();
            while (true)
            {
                if (Global.Instance.VideoControlModelSource.UUTID == Index + 1)
                {
                    break;
                }
                Thread.Sleep(500);
            }

            // IsGetSerialNumber false means no number was read, which fails the step with its own
            // message.
            if (Global.Instance.VideoControlModelList[this.Index].VideoPlayerBL.IsGetSerialNumber)
            {
                if (Global.Instance.VideoControlModelList[this.Index].VideoPlayerBL.SerialNumber.Contains(Global.Instance.SysInfoModel.Bom))
                {
                    // The title uses the serial number of VideoControlModelSource, the UUT
                    // selected when the wait ended.
                    Global.Instance.FileName = "图像测试终端——条码：" + Global.Instance.VideoControlModelSource.VideoPlayerBL.SerialNumber;
                    return true;
                }
                else
                {
                    string SN = Global.Instance.VideoControlModelList[this.Index].VideoPlayerBL.SerialNumber;
                    // Overwrites the stored number with the global validation-failure value, so
                    // later code reading it no longer sees the mismatched number. The original is
                    // kept in SN only for the message.
                    Global.Instance.VideoControlModelList[this.Index].VideoPlayerBL.SerialNumber = Global.Instance.BarcodeVaildationFail;
                    // FnStart runs off the UI thread, so the dialog is shown through the
                    // application dispatcher, and Invoke blocks until the operator closes it.
                    Application.Current.Dispatcher.Invoke(() => MessageLightDialog.ShowError
                        (string.Format("UUT{0}获取的条码\n{1}\n与编码[{2}]不匹配！", Index + 1, SN, Global.Instance.SysInfoModel.Bom), "提示", MessageBoxButton.OK, false));
                    return false;
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => MessageLightDialog.ShowError(string.Format("UUT{0}条码获取失败！", Index + 1), "提示", MessageBoxButton.OK, false));
                return false;
            }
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

        protected override void InitTestButtons()
        {
            TestButtons.Clear();
        }


    }
}
