/*
 * Runs a manual video check on one camera: the operator watches the stream, drives the device with
 * buttons or hot keys, then ends the step with OK or Fail. The buttons are built on the UI thread,
 * and FnStart blocks the test worker polling UserButtonResult until OK or Fail sets it.
 * FnFinishTest then records the outcome. Every control command is enabled only while TestResult is
 * UserChoose and ExcuteNow is false. The audio and IR-cut pairs also use local flags, so only one
 * button of each pair is enabled at a time.
 */
using DevExpress.Mvvm;
using System.Windows.Input;
using System.Windows;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using WinTestResult = Torrolor.LANVATRA.Frame.PluginModels.TestResult;

namespace CommonModuleCustomTool.Plugin.VideoStudio.TestUnits
{
    public class TestUnit_IPC_VideoPlayer_Common : Model.TestUnit
    {
        /// <summary>
        /// Set once by the constructor, returned by TestName and passed on by Clone.
        /// </summary>
        private string _TestName = string.Empty;
        private DateTime Time = DateTime.Now;

        /// <summary>
        /// Start talk is enabled only while this is false and Stop only while it is true. It is set
        /// before the background device call, so it follows the last button pressed, not the
        /// device's reply.
        /// </summary>
        bool audioTesting = false;
        /// <summary>
        /// Starts true, so at first only the IR-cut night button is enabled; each IR-cut button
        /// flips it to enable the other.
        /// </summary>
        bool isircutDay = true;
        public int ICRCount = 2;
        public bool IsColorCard;
        private bool isAudioOpen;
        private bool isAudioStop;

        /// <summary>
        /// The standard collection is stored by reference, not copied.
        /// </summary>
        public TestUnit_IPC_VideoPlayer_Common(string testname, ObservableCollection<KeyValueModel> teststandard, bool isneedsnap = false)
        {
            _TestName = testname;
            IsNeedSnap = isneedsnap;
            TestStandard = teststandard;
        }

        /// <summary>
        /// Passes the same TestStandard collection, so the clone and this unit share one list.
        /// </summary>
        public override VideoPlayerBaseTestUnit Clone()
        {
            return new TestUnit_IPC_VideoPlayer_Common(_TestName, TestStandard, IsNeedSnap);
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_IPC_VideoPlayer_Common"; }
        }

        public override string TestName
        {
            get
            {
                return _TestName;
            }
        }

        private bool SnapAndSave()
        {
            //截取当前图片
            string saveLocalPath = @"D:\ImaTestStudioRecord\" + Global.Instance.TPSName + @"\Record\" + testBoardModel.Id + @"\";
            if (!System.IO.Directory.Exists(saveLocalPath))
            { System.IO.Directory.CreateDirectory(saveLocalPath); }

            if (IsNeedSnap)
            {
                LocalSnapPath = saveLocalPath;
                PictureGuid = System.Guid.NewGuid().ToString();
                if (!Global.Instance.VideoControlModelSource.IPCControler.SnapPicture(saveLocalPath + PictureGuid, false))
                {
                    PlatFunctions.ShowError("截图失败！", "提示",
                        MessageBoxButton.OK, false);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clearing first keeps repeated calls from stacking duplicate buttons; the order of the
        /// Adds is the order shown to the operator.
        /// </summary>
        protected override void InitButtons()
        {
            var rightMargin = new Thickness(10, 0, 0, 0);
            // ExcuteTest runs on the test worker; the buttons are made on the UI thread.
            this.WPFDispatcherInvoke(() =>
            {
                Buttons.Clear();
                Buttons.Add(CreateButton("Color.png", "彩色", CommandColor, rightMargin));
                Buttons.Add(CreateButton("BlackWhite.png", "黑白", CommandWhite, rightMargin));
                Buttons.Add(CreateButton("TalkStart.png", "开启对讲", StartTwoWayAudioCommand, rightMargin));
                Buttons.Add(CreateButton("TalkStop.png", "关闭对讲", StopTwoWayAudioCommand, rightMargin));
                Buttons.Add(CreateButton("IRCutDay.png", "IRCut白天", IRCutDayCommand, rightMargin));
                Buttons.Add(CreateButton("IRCutNight.png", "IRCut夜晚", IRCutNightCommand, rightMargin));
                Buttons.Add(CreateButton("WiFiFT.png", "WiFi产测", WiFiFTCommand, rightMargin));
                Buttons.Add(CreateButton("WiFiSignal.png", "WiFi信号", WiFiSignalCommand, rightMargin));
                Buttons.Add(CreateButton("PTZUp.png", "云台向上", PTZUpCommand, rightMargin));
                Buttons.Add(CreateButton("PTZDown.png", "云台向下", PTZDownCommand, rightMargin));
                Buttons.Add(CreateButton("PTZLeft.png", "云台向左", PTZLeftCommand, rightMargin));
                Buttons.Add(CreateButton("PTZRight.png", "云台向右", PTZRightCommand, rightMargin));
            });
        }

        /// <summary>
        /// These two buttons are the only way this step can end, since FnStart waits on their
        /// result.
        /// </summary>
        protected override void InitTestButtons()
        {
            var rightMargin = new Thickness(10, 0, 0, 0);
            // OK and Fail set UserButtonResult, which FnStart waits for.
            this.WPFDispatcherInvoke(() =>
            {
                TestButtons.Clear();
                TestButtons.Add(CreateButton("FlagOk.png", "成功", CommondOK, rightMargin));
                TestButtons.Add(CreateButton("Fail.png", "失败", CommondFail, rightMargin));
            });
        }

        /// <summary>
        /// The image is loaded through a pack URI into this plugin's own Resources folder, so
        /// imageName must name a resource compiled into this assembly.
        /// </summary>
        private static PictrueButton CreateButton(string imageName, string content, ICommand command, Thickness margin)
        {
            PictrueButton button = new PictrueButton();
            button.ImagePath = "/CommonModuleCustomTool.Plugin.VideoStudio;component/Resources/" + imageName;
            button.Content = content;
            button.Command = command;
            button.Margin = margin;
            return button;
        }

        /// <summary>
        /// A pass is stored with code 0 and a fail with code 1, each under the unit's test name.
        /// </summary>
        protected override void TestUnitRecordSave(bool result)
        {
            if (result)
            {
                SaveSubItem(TestName, 0, "VideoPlayer Test Pass", "ok");
            }
            else
            {
                SaveSubItem(TestName, 1, "VideoPlayer Test Fail", "fail");
            }
        }

        /// <summary>
        /// Returns true when the operator presses OK and false when the operator presses Fail.
        /// While the result is still Normal, it sleeps 50 ms between checks, so the worker thread
        /// stays parked until the operator decides.
        /// </summary>
        protected override bool FnStart()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
            });

            while (true)
            {
                // Normal means no choice has been made yet.
                if (UserButtonResult == WinTestResult.Normal)
                {
                    Thread.Sleep(50);
                    continue;
                }
                if (UserButtonResult == WinTestResult.Fail) return false;
                if (UserButtonResult == WinTestResult.Pass) break;
            }
            return true;
        }


        /// <summary>
        /// Needs no setup before FnStart.
        /// </summary>
        protected override bool FnBeginTest()
        {
            return true;
        }

        /// <summary>
        /// Records the result first, then hands it back unchanged, so the record and the step
        /// outcome always agree.
        /// </summary>
        protected override bool FnFinishTest(bool result)
        {
            TestUnitRecordSave(result);
            return result;
        }

        /// <summary>
        /// Maps PTZ names and the Q, W, E and R keys to the same commands the buttons use. Any
        /// other key is ignored. Each getter builds a new command, so each key press runs a fresh
        /// instance.
        /// </summary>
        protected override void UserHotKeyDown(string hotKeyEvent)
        {

            switch (hotKeyEvent)
            {
                case "PTZUp":
                    PTZUpCommand.Execute(null);
                    break;
                case "PTZDown":
                    PTZDownCommand.Execute(null);
                    break;
                case "PTZLeft":
                    PTZLeftCommand.Execute(null);
                    break;
                case "PTZRight":
                    PTZRightCommand.Execute(null);
                    break;

                case "Q":
                    StartTwoWayAudioCommand.Execute(null);
                    break;
                case "W":
                    StopTwoWayAudioCommand.Execute(null);
                    break;
                case "E":
                    IRCutDayCommand.Execute(null);
                    break;
                case "R":
                    IRCutNightCommand.Execute(null);
                    break;
            }
        }
        /// <summary>
        /// Key releases need no handling here and always report true.
        /// </summary>
        protected override bool UserHotKeyUp(string hotKeyEvent)
        {
            return true;
        }

        /// <summary>
        /// Switches the camera to colour mode by calling ControlICRMode(true) directly on the
        /// calling thread. Each read of this property creates a new command.
        /// </summary>
        public DelegateCommand CommandColor
        {
            get
            {
                Action action = () =>
                {
                    Global.Instance.VideoControlModelSource.IPCControler.ControlICRMode(true);

                };

                return new DelegateCommand(action, () => TestResult == WinTestResult.UserChoose && ExcuteNow == false);
            }
        }

        /// <summary>
        /// Same gating as CommandColor, but passes false to switch the camera to black-and-white
        /// mode.
        /// </summary>
        public DelegateCommand CommandWhite
        {
            get
            {
                Action action = () =>
                {
                    Global.Instance.VideoControlModelSource.IPCControler.ControlICRMode(false);

                };

                return new DelegateCommand(action, () => TestResult == WinTestResult.UserChoose && ExcuteNow == false);
            }
        }

        /// <summary>
        /// The device call runs on a pool task, so a slow camera does not freeze the UI thread
        /// while talk starts.
        /// </summary>
        public DelegateCommand StartTwoWayAudioCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    audioTesting = true;
                    Task.Factory.StartNew(() =>
                    {
                        Global.Instance.VideoControlModelSource.IPCControler.StartTwoWayAudio();
                    });
                },
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false && audioTesting == false);
            }
        }


        /// <summary>
        /// Clears the flag first so Start is enabled again, then stops talk on a pool task.
        /// </summary>
        public DelegateCommand StopTwoWayAudioCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    audioTesting = false;
                    Task.Factory.StartNew(() =>
                    {
                        Global.Instance.VideoControlModelSource.IPCControler.StopTwoWayAudio();
                    });
                },
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false && audioTesting == true);
            }
        }

        /// <summary>
        /// Sends ICR Enable = 0 through a new IPCLapiHelper built from the controller IP and the
        /// global credentials. Reading Result waits on the pool task, not the UI. A refused call
        /// only writes a log line with the UUT number; the flag stays switched.
        /// </summary>
        public DelegateCommand IRCutNightCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    isircutDay = false;
                    Task.Factory.StartNew(() =>
                    {
                        IPCLapiHelper helper = new IPCLapiHelper(Global.Instance.VideoControlModelSource.IPCControler.IP, Global.Instance.Username, Global.Instance.Password);
                        VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.ICRInfo info = new ICRInfo() { Enable = 0 };
                        if (!helper.SetICR(info).Result)
                        {
                            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, string.Format("UUT{0} ICR切换夜晚模式失败！", Global.Instance.VideoControlModelSource.UUTID), true);
                        }

                    });
                },
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false && isircutDay == true);
            }
        }

        /// <summary>
        /// Mirror of IRCutNightCommand: sends ICR Enable = 1 and enables the night button again.
        /// </summary>
        public DelegateCommand IRCutDayCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    isircutDay = true;
                    Task.Factory.StartNew(() =>
                    {

                        IPCLapiHelper helper = new IPCLapiHelper(Global.Instance.VideoControlModelSource.IPCControler.IP, Global.Instance.Username, Global.Instance.Password);
                        VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.ICRInfo info = new ICRInfo() { Enable = 1 };
                        if (!helper.SetICR(info).Result)
                        {
                            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, string.Format("UUT{0} ICR切换白天模式失败！", Global.Instance.VideoControlModelSource.UUTID), true);
                        }
                    });
                },
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false && isircutDay == false);
            }
        }

        public DelegateCommand WiFiFTCommand
        {
            get
            {
                Action action = () =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        IPCLapiHelper ipchelper = new IPCLapiHelper(Global.Instance.VideoControlModelSource.IPCControler.IP, Global.Instance.Username, Global.Instance.Password);
                    });
                };

                return new DelegateCommand(action,
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false);
            }
        }

        /// <summary>
        /// Queries the camera's WiFi link status on a pool task. A failed query writes a log line
        /// tagged with the UUT number and stops.
        /// </summary>
        public DelegateCommand WiFiSignalCommand
        {
            get
            {
                Action action = () =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        IPCLapiHelper ipchelper = new IPCLapiHelper(Global.Instance.VideoControlModelSource.IPCControler.IP, Global.Instance.Username, Global.Instance.Password);
                        ResultModel<WiFiLinkStatus> result = ipchelper.GetWiFiLinkStatus();
                        if (!result.Result)
                        {
                            //此处打印log，获取WiFi状态失败
                            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, string.Format("UUT{0}获取WiFi连接状态！", Global.Instance.VideoControlModelSource.UUTID), true);
                            return;
                        }
                    });
                };

                return new DelegateCommand(action,
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false);

            }
        }

        /// <summary>
        /// Sends a move-up PTZ command from a pool task with speed parameters 4 and 4. A refused
        /// command writes a log line tagged with the UUT number.
        /// </summary>
        public DelegateCommand PTZUpCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        IPCLapiHelper ipchelper = new IPCLapiHelper(Global.Instance.VideoControlModelSource.IPCControler.IP, Global.Instance.Username, Global.Instance.Password);
                        VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.PTZCommandInfo ptzinfo = new PTZCommandInfo() { PTZCmd = 1026, Para1 = 4, Para2 = 4, Para3 = 0 };//1026 向上 1028向下 1282向右 1284 左
                        if (!ipchelper.PTZCtrl(ptzinfo).Result)
                        {
                            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, string.Format("UUT{0}向上转动失败！", Global.Instance.VideoControlModelSource.UUTID), true);
                            return;
                        }
                    });
                },
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false);

            }
        }

        /// <summary>
        /// Unlike PTZUpCommand, the request runs on the thread that executes the command, so that
        /// caller waits for the device reply.
        /// </summary>
        public DelegateCommand PTZDownCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    IPCLapiHelper ipchelper = new IPCLapiHelper(Global.Instance.VideoControlModelSource.IPCControler.IP, Global.Instance.Username, Global.Instance.Password);
                    VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.PTZCommandInfo ptzinfo = new PTZCommandInfo() { PTZCmd = 1028, Para1 = 4, Para2 = 4, Para3 = 0 };//1026 向上 1028向下 1282向右 1284 左
                    if (!ipchelper.PTZCtrl(ptzinfo).Result)
                    {
                        Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, string.Format("UUT{0}向下转动失败！", Global.Instance.VideoControlModelSource.UUTID), true);
                        return;
                    }

                },
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false);

            }
        }

        /// <summary>
        /// Sends the left PTZ code with the same parameters as the other PTZ commands, on the
        /// calling thread.
        /// </summary>
        public DelegateCommand PTZLeftCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    IPCLapiHelper ipchelper = new IPCLapiHelper(Global.Instance.VideoControlModelSource.IPCControler.IP, Global.Instance.Username, Global.Instance.Password);
                    VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.PTZCommandInfo ptzinfo = new PTZCommandInfo() { PTZCmd = 1284, Para1 = 4, Para2 = 4, Para3 = 0 };//1026 向上 1028向下 1282向右 1284 左
                    if (!ipchelper.PTZCtrl(ptzinfo).Result)
                    {
                        Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, string.Format("UUT{0}向左转动失败！", Global.Instance.VideoControlModelSource.UUTID), true);
                        return;
                    }
                },
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false);

            }
        }

        /// <summary>
        /// Sends the right PTZ code on the calling thread; a refused command is only logged.
        /// </summary>
        public DelegateCommand PTZRightCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {

                    IPCLapiHelper ipchelper = new IPCLapiHelper(Global.Instance.VideoControlModelSource.IPCControler.IP, Global.Instance.Username, Global.Instance.Password);
                    VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.PTZCommandInfo ptzinfo = new PTZCommandInfo() { PTZCmd = 1282, Para1 = 4, Para2 = 4, Para3 = 0 };//1026 向上 1028向下 1282向右 1284 左
                    if (!ipchelper.PTZCtrl(ptzinfo).Result)
                    {
                        Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, string.Format("UUT{0}向右转动失败！", Global.Instance.VideoControlModelSource.UUTID), true);
                        return;
                    }


                },
                    () => TestResult == WinTestResult.UserChoose && ExcuteNow == false);

            }
        }
    }
}
