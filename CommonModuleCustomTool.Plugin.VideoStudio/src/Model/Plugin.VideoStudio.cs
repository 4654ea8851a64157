/*
 * Models one unit under test and drives automatic switching of the displayed video between units.
 * Each VideoControlModel owns a VideoPlayerBL and watches its stream state. When a stream stops or
 * starts, the model may pick another unit and send an AutoSwitch message carrying that unit's
 * 1-based number. Test results are written to the run output, and the test standard list is
 * rebuilt from the displayed unit's tips. The abstract TestUnit registers hot-key down and up
 * messages, and only the unit currently under test on the displayed model handles them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CommonModuleCustomTool.Plugin.VideoStudio.Functions;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Extension;
using Torrolor.LANVATRA.Frame.WinFormControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace CommonModuleCustomTool.Plugin.VideoStudio.Model
{
    public class VideoControlModel : VideoPlayeTestBasicVM
    {
        #region 属性

        public VideoPlayerBL VideoPlayerBL { get; set; }

        public CBoard testBoard = new CBoard();
        #endregion 属性

        #region 构造器
        public VideoControlModel(int id, string ip, string magnetId) : base(id, ip, magnetId)
        {
            MagnetId = magnetId;
            // The id is 1-based, so it indexes Controls at id - 1.
            Control = Global.Instance.Controls[id - 1];
            VideoPlayerBL = new VideoPlayerF14(IPCControler, MagnetId, UUTID, Control);
            // Subscribing here lets every stream start or stop feed the switching logic below.
            VideoPlayerBL.RealPlayStatusChanged += VideoPlayerBL_RealPlayStatusChanged;
        }

        public void ResetVideoPlayerBL<T> () where T : VideoPlayerBL
        {
            // T must have a constructor that takes these same four arguments in this order,
            // because reflection matches them at run time.
            VideoPlayerBL = Activator.CreateInstance(typeof(T), IPCControler, MagnetId, UUTID, Control) as T;
            VideoPlayerBL.RealPlayStatusChanged += VideoPlayerBL_RealPlayStatusChanged;
        }

        #endregion 构造器
        #region 方法

        /// <summary>
        /// Holds the last reported stream state so the handler can tell a rising edge from a
        /// falling one.
        /// </summary>
        public bool IsRealPlay { get; private set; }

        private void VideoPlayerBL_RealPlayStatusChanged(object sender, bool newRealPlayState)
        {
            // Falling edge: the stream stopped. The picture box is renewed and the ARP entry for
            // the camera IP is cleared. If this unit is the one on screen, another unit is
            // searched for.
            if (IsRealPlay && !newRealPlayState)//true false
            {
                Control.ReNewPictureBox();
                PingHelper.ArpClean(IPCControler.IP);
                if (Global.Instance.VideoControlModelSource.UUTID == UUTID)
                {
                    FindNextUUTAndChanged($"【视频切换】UUT{UUTID}码流终止，原【{Global.Instance.VideoControlModelSource.UUTID}】切换至UUT{UUTID}");
                }
            }
            else if (!IsRealPlay && newRealPlayState)//false true
            {
                // Rising edge: switch to this unit when the displayed unit finished without PASS
                // or is not streaming, unless it is already this unit.
                if ((Global.Instance.VideoControlModelSource.IsTestFinished && Global.Instance.VideoControlModelSource.TestResult != VELNEVIO.TALRIMEX.TestStudioFramework.Model.TestStep.Status.PASS) || Global.Instance.VideoControlModelSource.IsRealPlay == false)
                {
                    if (Global.Instance.VideoControlModelSource.UUTID != UUTID)
                    {
                        LoggerHelper.DefaultLogger.Debug($"【视频切换】UUT{UUTID}码流启动，原【{Global.Instance.VideoControlModelSource.UUTID}】切换至UUT{UUTID}");
                        Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(UUTID, string.Format("AutoSwitch{0}", Singleton<DataContext>.Instance.FocusWindow));
                    }
                }
            }
            // Updated only after the comparison, so the next event is compared with this one.
            IsRealPlay = newRealPlayState;
        }

        public override bool TestFinishFunc(bool result, TestBoardModel testBoardModel)
        {
            // Invoke runs the body on the UI thread and waits for it. The message uses the serial
            // number of the displayed model, and a false result is shown as an error.
            Application.Current.Dispatcher.Invoke(() =>
            {
                testBoardModel.Result = result;
                Singleton<TestBoardManager>.Instance.RemoveBoardModel(testBoardModel.Id);
                if (result)
                {
                    Output2Run(Global.Instance.VideoControlModelSource.VideoPlayerBL.SerialNumber + "测试成功", !result);
                }
                else
                {
                    Output2Run(Global.Instance.VideoControlModelSource.VideoPlayerBL.SerialNumber + "测试失败", !result);
                }
            });

            return result;
        }

        public void FindNextUUTAndChanged(string log, bool isNullThenNext = true)
        {
            // Runs on a background task after a one-second wait, so the caller returns at once.
            Task.Factory.StartNew(() =>
            {
                string tmpLog = log;
                Thread.Sleep(1000);
                int findNextUUT = -1;
                // The loop starts at the current UUTID and mod = i % UUTNumber, so the scan begins
                // after the current unit. For example, with 4 units and current UUTID 2, mod takes
                // the values 2, 3, 0, 1, which are units 3, 4, 1, 2. The current unit is skipped,
                // and the first unit that is streaming and not finished wins.
                for (int i = Global.Instance.VideoControlModelSource.UUTID; i < Global.Instance.VideoControlModelSource.UUTID + Global.Instance.UUTNumber; i++)
                {
                    int mod = i % Global.Instance.UUTNumber;
                    if (Global.Instance.VideoControlModelList[mod].VideoPlayerBL.IsRealPlay)
                    {
                        if (mod + 1 != Global.Instance.VideoControlModelSource.UUTID)
                        {
                            if (!Global.Instance.VideoControlModelList[mod].IsTestFinished)
                            {
                                findNextUUT = mod;
                                break;
                            }
                        }
                    }
                }
                // The second pass drops the streaming requirement and takes any other unfinished
                // unit.
                if (findNextUUT == -1 & isNullThenNext)
                {
                    for (int i = Global.Instance.VideoControlModelSource.UUTID; i < Global.Instance.VideoControlModelSource.UUTID + Global.Instance.UUTNumber; i++)
                    {
                        int mod = i % Global.Instance.UUTNumber;
                        if (mod + 1 != Global.Instance.VideoControlModelSource.UUTID)
                        {
                            if (!Global.Instance.VideoControlModelList[mod].IsTestFinished)
                            {
                                findNextUUT = mod;
                                break;
                            }
                        }
                    }
                }
                if (findNextUUT != -1)
                {
                    // The index is converted back to a 1-based unit number. The log appends that
                    // number to the caller's message.
                    Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(findNextUUT + 1, string.Format("AutoSwitch{0}", Singleton<DataContext>.Instance.FocusWindow));
                    LoggerHelper.DefaultLogger.Debug(tmpLog + (findNextUUT + 1));
                }
            });
        }

        public override void UpdateTestStandard()
        {
            // Rebuilt on the UI thread from the tips of the displayed unit, at index UUTID - 1.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Global.Instance.TestStandardList.Clear();
                foreach (KeyValueModel item in Global.Instance.TipsList[Global.Instance.VideoControlModelSource.UUTID - 1])
                {
                    Global.Instance.TestStandardList.Add(item);
                }
            });
        }

        private void Output2Run(string msg, bool isError = false)
        {
            AtsOutputModel output = new AtsOutputModel();
            // Each message gets an HH:mm:ss prefix and is routed by MagnetId.
            output.Message = DateTime.Now.ToString("HH:mm:ss") + ":" + msg;
            output.OutputColor = isError ? Torrolor.LANVATRA.Frame.Models.OutputColorType.OC_Error : Torrolor.LANVATRA.Frame.Models.OutputColorType.OC_Normal;
            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetId, output);
        }

        public override void AfterTestPass()
        {
            // isNullThenNext keeps its default of true, so a unit that is not streaming can still
            // be chosen.
            FindNextUUTAndChanged($"【视频切换】UUT{UUTID}测试成功，原【{Global.Instance.VideoControlModelSource.UUTID}】切换至UUT{UUTID}");
        }
        #endregion 方法
    }
    public abstract class TestUnit : VideoPlayerBaseTestUnit//这个类是所有测试项的父类，在处理其他工装时可以修改这个类的部分功能以适应生产要求
    {
        protected abstract void UserHotKeyDown(string hotKeyEvent);

        protected abstract bool UserHotKeyUp(string hotKeyEvent);

        /// <summary>
        /// Remembers the key from the last accepted down event, so only the matching up event is
        /// handled.
        /// </summary>
        string hotKeyDown;

        public TestUnit() : base(Global.Instance.MagnetID)
        {
            // Registering in the constructor means every instance listens from the moment it is
            // created.
            RegistHotkey();
        }

        void RegistHotkey()
        {
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(this, $"HotKeyDownEventToken_{MagnetID}", (result) =>
            {
                // Down events are ignored unless this unit is the current one, is not already
                // executing, and has no result yet.
                if (Global.Instance.VideoControlModelSource.NowTestUnit != this || ExcuteNow || TestResult != VELNEVIO.TALRIMEX.TestStudioFramework.Model.TestStep.Status.NULL)
                    return;
                hotKeyDown = result;
                if (result == "Success")
                {
                    // "Success" also runs the OK command before the subclass hook.
                    CommondOK.Execute(null);
                }
                UserHotKeyDown(result);
                // Setting this blocks further down events until a matching up event clears it.
                ExcuteNow = true;
            });
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(this, $"HotKeyUpEventToken_{MagnetID}", (result) =>
            {
                if (Global.Instance.VideoControlModelSource.NowTestUnit != this || TestResult != VELNEVIO.TALRIMEX.TestStudioFramework.Model.TestStep.Status.NULL)
                    return;
                if (ExcuteNow && result.Equals(hotKeyDown))
                {
                    // ExcuteNow is cleared only when the subclass returns true. Otherwise later
                    // down events stay blocked.
                    if (UserHotKeyUp(result))
                    {
                        ExcuteNow = false;
                    }
                }
            });
        }
    }
}
