/*
 * Drives one camera under test. FindDevice, run by the TimerThreadPlus built in the constructor,
 * is one step of a loop that pings the device, logs in, starts live video into a picture box, then
 * watches reachability until it is lost or a reset is requested. Subclasses hook each stage
 * through the abstract After methods. IsRealPlay holds whether video is live; its changes keep
 * Global.Instance.RealPlayCount in step, are announced through RealPlayStatusChanged, and go with
 * starting or aborting the test on the matching VideoControlModel.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.WinFormControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.VideoStudio
{
    public abstract class VideoPlayerBL
    {
        public IPCControler IPCControler { get; private set; }

        public string MagnetId { get; private set; }

        public int UUTID { get; private set; }
        private bool _IsRealPlay =false;
        public bool IsRealPlay
        {
            get { return _IsRealPlay; }
            private set
            {
                // Only a real change moves the global count, so setting false twice, as Wait after
                // a disconnect does, decrements once.
                if (value != _IsRealPlay)
                {
                    if (value)
                    {
                        Global.Instance.RealPlayCount++;
                    }
                    else
                    {
                        Global.Instance.RealPlayCount--;
                    }
                }
                _IsRealPlay = value;
            }
        }

        private bool resetFlag = false;

        public void Reset()
        {
            // Handled on the next FindDevice call and only while video is live; otherwise that
            // call drops the request.
            resetFlag = true;
        }

        //false 未连接  true已连接
        public event EventHandler<bool> RealPlayStatusChanged;

        public string SerialNumber { get; set; }

        public bool IsGetSerialNumber { get; set; } = true;
        public VideoPlayerBL(IPCControler controler, string magnetId, int uutid, WinformPictureBox realPlay)
        {
            UUTID = uutid;
            IPCControler = controler;
            MagnetId = magnetId;
            realPlayControl = realPlay;
            mainThread = new TimerThreadPlus("FindDevice", 10, FindDevice, ApartmentState.MTA);
        }

        private int pingError = 0;

        private int pingSuccess = 0;

        protected abstract bool AfterConnecting();
        protected abstract bool AfterDisconnected();

        protected abstract bool AfterLoginOK();
        protected abstract bool AfterLoginFail();

        protected abstract bool AfterRealPlayOK();
        protected abstract bool AfterRealPlayFail();

        private WinformPictureBox realPlayControl = null;

        private TimerThreadPlus mainThread;


        /// <summary>
        /// 输出控件，用来输出ATS输入与输出
        /// </summary>
        /// <param name="name">输出窗口的名字</param>
        /// <param name="msg">输出信息</param>
        /// <param name="isError">输出信息颜色，红色 错误，黑色正确</param>
        public void Output2Log(string name, string msg, bool isError = false)
        {
            AtsOutputModel atsOutputModel = new AtsOutputModel();
            atsOutputModel.WindowsName = name;
            // Each line is prefixed with local time, for example "14:05:09:Ping:...", and routed
            // to the output window belonging to MagnetId.
            atsOutputModel.Message = DateTime.Now.ToString("HH:mm:ss") + ":" + msg;
            atsOutputModel.OutputColor = isError ? OutputColorType.Red : OutputColorType.Black;
            Singleton<MessengerHelper>.Instance.OutputToWindow(MagnetId, atsOutputModel);
        }

        public void ReStart()
        {
            mainThread.ReStart();
        }

        public void Abort()
        {
            mainThread?.Abort();
        }

        public void Wait()
        {
            mainThread.Wait();
            // After the loop thread has finished, the player is forced to not-playing, so
            // RealPlayCount drops if video was live. Listeners are told false even if it already
            // was.
            IsRealPlay = false;
            RealPlayStatusChanged?.Invoke(this, IsRealPlay);
        }

        private void FindDevice()
        {
            if (resetFlag && IsRealPlay)
            {
                // UUTID is 1-based, so UUT 2 aborts the test on VideoControlModelList[1]. The test
                // is aborted before the stream stops and the state flips.
                Global.Instance.VideoControlModelList[UUTID - 1].AbortTest();
                IPCControler.StopRealPlay();
                IsRealPlay = false;
                RealPlayStatusChanged?.Invoke(this, IsRealPlay);
                AfterDisconnected();
                resetFlag = false;
            }
            resetFlag = false;
            if (IsRealPlay)
            {
                int pingsuccess = 0;
                // Two pings with a 300 ms timeout each. One reply is enough to keep the device
                // counted as present, so a single lost packet does not end the session.
                for (int i = 0; i < 2; i++)
                {
                    if (PingHelper.PingTest(IPCControler.IP, 300))
                    {
                        pingsuccess++;
                    }
                }
                if (pingsuccess == 0)
                {
                    Output2Log($"UUT{UUTID}", "Ping:" + IPCControler.IP + "....................Fail", true);
                    Global.Instance.VideoControlModelList[UUTID - 1].AbortTest();
                    IsRealPlay = false;
                    RealPlayStatusChanged?.Invoke(this, IsRealPlay);
                    AfterDisconnected();
                    // The one-second pause spaces out the next call, which takes the not-playing
                    // branch and counts pings from scratch.
                    Thread.Sleep(1000);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(IPCControler.IP))
                {
                    return;
                }
                if (PingHelper.PingTest(IPCControler.IP, 500))
                {
                    Output2Log($"UUT{UUTID}", "Ping:" + IPCControler.IP + "....................Success");
                    pingSuccess++;
                    // pingSuccess was zeroed when the last login attempt began, so every attempt,
                    // a retry after a failed login included, waits for its own run of successful
                    // pings.
                    if (pingSuccess <= 3)
                    {
                        return;
                    }
                    pingSuccess = 0;
                    AfterConnecting();
                    Task<bool> loginTask = Task.Run(() => IPCControler.Login(Global.Instance.Username, Global.Instance.Password));
                    // Login runs on a pool thread while this thread polls every 500 ms and logs a
                    // progress line each time. Result is read only after completion, so it does
                    // not block.
                    while (!loginTask.IsCompleted)
                    {
                        Thread.Sleep(500);
                        Output2Log($"UUT{UUTID}", "正在登陆设备...请稍后...");
                    }

                    if (!loginTask.Result)
                    {
                        AfterLoginFail();
                        Thread.Sleep(2000);
                        return;
                    }
                    AfterLoginOK();
                    loginTask = Task.Run(() => IPCControler.StartRealPlay(realPlayControl.PictureBoxHandle));
                    while (!loginTask.IsCompleted)
                    {
                        Thread.Sleep(500);
                        Output2Log($"UUT{UUTID}", "正在启动视频...请稍后...");
                    }
                    if (loginTask.Result)
                    {
                        // If the subclass rejects the started stream, IsRealPlay stays false, so
                        // the following calls repeat the whole ping and login sequence.
                        if (!AfterRealPlayOK())
                        {
                            return;
                        }
                        Global.Instance.VideoControlModelList[UUTID - 1].StartTest();
                        // StartTest runs before IsRealPlay turns true, and the event fires last,
                        // so listeners see the count and the test already updated.
                        IsRealPlay = true;
                        RealPlayStatusChanged?.Invoke(this, IsRealPlay);
                    }
                    else
                    {
                        AfterRealPlayFail();
                        Thread.Sleep(2000);
                        return;
                    }

                }
                else
                {
                    Output2Log($"UUT{UUTID}", "Ping:" + IPCControler.IP + "....................Fail", true);
                    // A failed ping breaks the run, so login again needs four successes in a row.
                    pingSuccess = 0;

                    // Failures are counted since the last cleanup, and a successful ping does not
                    // clear them. The fourth one (counter 0, 1, 2, then 3) triggers the device
                    // reset and ARP cleanup, after which counting restarts at 0.
                    if (pingError >= 3)
                    {
                        // IsRealPlay is already false on this branch, so RealPlayCount is
                        // unchanged; only the event repeats the disconnected state.
                        IsRealPlay = false;
                        RealPlayStatusChanged?.Invoke(this, IsRealPlay);
                        Global.Instance.deviceManagement.Reset(UUTID);
                        PingHelper.ArpClean(IPCControler.IP);
                        Output2Log($"UUT{UUTID}", "Arp:Clean" + IPCControler.IP + "....................Success");
                        Thread.Sleep(500);
                        pingError = 0;
                    }
                    else
                    {
                        pingError++;
                    }
                }
            }
        }
    }
}
