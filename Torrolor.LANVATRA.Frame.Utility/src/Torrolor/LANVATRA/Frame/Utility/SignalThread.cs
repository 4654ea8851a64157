using System;
using System.Threading;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 后台线程：创建即启动，把自己的挂起信号交给工作方法；SetResetEvent 唤醒它
    /// </summary>
    public class SignalThread
    {
        private readonly AutoResetEvent resetEvent = new AutoResetEvent(false);
        private readonly Thread thread;

        public SignalThread(Action<AutoResetEvent> work)
        {
            // Background, so a work method still blocked on the event does not keep the process
            // from exiting.
            thread = new Thread(() =>
            {
                // An exception from the work method is logged here and ends the thread instead of
                // escaping it.
                try
                {
                    work(resetEvent);
                }
                catch (Exception ex)
                {
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            })
            { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// 唤醒等待中的线程
        /// </summary>
        public void SetResetEvent()
        {
            resetEvent.Set();
        }
    }
}
