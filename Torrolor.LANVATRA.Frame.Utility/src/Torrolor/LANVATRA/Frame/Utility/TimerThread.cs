using System;
using System.Threading;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 定时线程：Start 后每隔 interval 毫秒执行一次动作，直到 Stop
    /// </summary>
    public class TimerThread
    {
        private readonly int interval;
        private readonly Action action;
        private readonly ApartmentState apartmentState;
        private ManualResetEvent stopEvent = new ManualResetEvent(false);
        private Thread thread;

        public TimerThread(int interval, Action action, ApartmentState apartmentState)
        {
            this.interval = interval;
            this.action = action;
            this.apartmentState = apartmentState;
        }

        /// <summary>
        /// 是否在运行
        /// </summary>
        public bool IsRunning => thread != null && thread.IsAlive;

        /// <summary>
        /// 启动（已在运行时不重复启动；已 Stop 但本次动作未完时另起新线程）
        /// </summary>
        public void Start()
        {
            if (IsRunning && !stopEvent.WaitOne(0))
            {
                return;
            }
            stopEvent = new ManualResetEvent(false);
            ManualResetEvent myStop = stopEvent;
            thread = new Thread(() => Run(myStop)) { IsBackground = true };
            thread.SetApartmentState(apartmentState);
            thread.Start();
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            stopEvent.Set();
        }

        private void Run(ManualResetEvent myStop)
        {
            do
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            }
            while (!myStop.WaitOne(interval));
        }
    }
}
