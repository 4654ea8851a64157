using System;
using System.Threading;
using Torrolor.LANVATRA.Frame.Utility;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// 带名称的定时线程：ReStart 后每隔 interval 毫秒执行一次动作，Abort 后结束，Wait 等待线程结束
    /// </summary>
    public class TimerThreadPlus
    {
        /// <summary>
        /// A separate field so that Abort, called from any thread, can signal the loop without
        /// touching the thread itself.
        /// </summary>
        private readonly string name;
        private readonly int interval;
        private readonly Action action;
        private readonly ApartmentState apartmentState;
        private ManualResetEvent stopEvent = new ManualResetEvent(false);
        private Thread thread;

        public TimerThreadPlus(string name, int interval, Action action, ApartmentState apartmentState)
        {
            this.name = name;
            this.interval = interval;
            this.action = action;
            this.apartmentState = apartmentState;
        }

        public bool IsRunning => thread != null && thread.IsAlive;

        /// <summary>
        /// 结束正在运行的线程（等其结束）后重新启动
        /// </summary>
        public void ReStart()
        {
            Abort();
            Wait();
            // Each run gets a new event captured in myStop. If ReStart is called from inside the
            // action, Wait skips the join, and the old loop still sees its own set event and exits
            // after the current action.
            stopEvent = new ManualResetEvent(false);
            ManualResetEvent myStop = stopEvent;
            thread = new Thread(() => Run(myStop)) { IsBackground = true, Name = name };
            thread.SetApartmentState(apartmentState);
            thread.Start();
        }

        /// <summary>
        /// 通知线程结束（当前这次动作执行完后）
        /// </summary>
        public void Abort()
        {
            stopEvent.Set();
        }

        /// <summary>
        /// 等待线程结束
        /// </summary>
        public void Wait()
        {
            Thread running = thread;
            // Joining the current thread would never return, so a call from inside the action does
            // not wait.
            if (running != null && running != Thread.CurrentThread)
                running.Join();
        }

        private void Run(ManualResetEvent myStop)
        {
            // The action runs once straight away. The interval is the gap after each action ends:
            // a 300 ms action with interval 1000 repeats every 1300 ms.
            do
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    // A throwing action is logged and the loop keeps running.
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            }
            while (!myStop.WaitOne(interval));
        }
    }
}
