/*
 * Starts and stops the plugin's background work through state shared on the object resolved from
 * MagnetID. StartThread clears CanStop and, in auto-test mode, launches the device-finding and
 * auto-video-player loops owned by DeviceHelper once each. StopThread sets CanStop, drops both
 * loop references and aborts every per-device thread. DeleteThread aborts and removes the single
 * per-device thread whose controller IP matches.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public class ThreadHelper
    {
        #region Property
        public ThreadHelper(string magnetId)
        {
            MagnetID = magnetId;
        }
        /// <summary>
        /// 全局Function
        /// </summary>
        public GlobalUnit GlobalFunction => MagnetID.GetInstance<GlobalUnit>();
        /// <summary>
        /// 全局数据实例
        /// </summary>
        public Global GlobalInstance => MagnetID.GetInstance<Global>();
        /// <summary>
        /// FunctionHelper
        /// </summary>
        public FunctionHelper FunctionHelperInstance => MagnetID.GetInstance<FunctionHelper>();
        /// <summary>
        /// CustomHelper
        /// </summary>
        public CustomHelper CustomHelperInstance => MagnetID.GetInstance<CustomHelper>();
        /// <summary>
        /// DeviceHelper
        /// </summary>
        public DeviceHelper DeviceHelperInstance => MagnetID.GetInstance<DeviceHelper>();
        /// <summary>
        /// MagnetId
        /// </summary>
        public string MagnetID { get; private set; }
        /// <summary>
        /// PlatFunctions
        /// </summary>
        public LocalPlatUIFunctions PlatFunctions => GlobalFunction.PlatFunctions;
        #endregion Property

        #region Func
        /// <summary>
        /// 启动线程
        /// </summary>
        public void StartThread()
        {
            // CanStop is cleared before any thread starts, so newly started loops see it as false.
            GlobalInstance.CanStop = false;
            if (GlobalInstance.AutoTest)
            {
                // A non-null slot means a loop is already recorded, so repeated calls do not start
                // duplicates until StopThread clears the slot.
                if (GlobalInstance.findDeviceThread == null)
                {
                    // The second argument caps the new thread's stack at 1024 bytes. IsBackground
                    // lets the process exit without waiting for the thread.
                    this.GlobalInstance.findDeviceThread = new Thread(new ThreadStart(DeviceHelperInstance.FindDevice), 1024);
                    this.GlobalInstance.findDeviceThread.IsBackground = true;
                    this.GlobalInstance.findDeviceThread.Start();
                }

                if (GlobalInstance.AutoVideoPlayerThread == null)
                {
                    this.GlobalInstance.AutoVideoPlayerThread = new Thread(new ThreadStart(DeviceHelperInstance.AutoVideoPlayer), 1024);
                    this.GlobalInstance.AutoVideoPlayerThread.IsBackground = true;
                    this.GlobalInstance.AutoVideoPlayerThread.Start();
                }
            }
        }
        /// <summary>
        /// 终结所有线程
        /// </summary>
        public void StopThread()
        {
            GlobalInstance.CanStop = true;
            // These two threads are not aborted here; only their references are cleared, so the
            // next StartThread creates fresh ones.
            this.GlobalInstance.findDeviceThread = null;
            this.GlobalInstance.AutoVideoPlayerThread = null;
            // Each per-device thread is aborted, null values are skipped, and the dictionary
            // entries themselves stay in place.
            foreach (var item in GlobalInstance.DeviceModelThread)
            {
                item.Value?.Abort();
            }
        }
        /// <summary>
        /// 删除线程
        /// </summary>
        /// <param name="currentDeviceIP">要删除的目标线程的ip</param>
        public void DeleteThread(string currentDeviceIP)
        {
            try
            {
                var tmp = new UUTControler();
                // Only the first controller whose IP equals the argument is handled. The loop
                // breaks right after the abort, and removal happens after the foreach because
                // changing a dictionary while enumerating it throws.
                foreach (var item in GlobalInstance.DeviceModelThread)
                {
                    if (item.Key.IP == currentDeviceIP)
                    {
                        item.Value?.Abort();
                        tmp = item.Key;
                        break;
                    }
                }
                // When no key matched, Remove receives the placeholder controller created above.
                GlobalInstance.DeviceModelThread.Remove(tmp);
            }
            catch (Exception ex)
            {
                // Failures, such as an exception from Abort, are logged and not rethrown, so
                // callers never see them.
                LoggerHelper.DefaultLogger.Error(ex.ToString());
            }
        }
        #endregion Func
    }
}
