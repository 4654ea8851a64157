/*
 * Finds cameras on the network through SDK discovery callbacks and keeps the shared
 * UUTControlerList in step with them. Each result is filtered by the configured IP range, a ping
 * and the selected network card's prefix. A known MAC refreshes its row, while a new camera gets a
 * row and has its test started at once. FindDevice repeats discovery about once a second until
 * GlobalInstance.CanStop, and DiscoveryCallBack handles each result under SearchLock.
 * AutoVideoPlayer runs its own loop: it picks a device whose TestResult is Testing, logs in,
 * starts live video into VideoPictureBox, then drives the UI through CMMessenger messages and
 * launches the auto test items. All shared state comes from per-MagnetID instances resolved
 * through InjectHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using System.Windows.Forms;
using System.Threading;
using Zen.Barcode;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.UserControls;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    /// <summary>
    /// Bound to one MagnetID. The instance properties below call InjectHelper on every access and
    /// cache nothing, so two helpers built with the same MagnetID work on the same Global state,
    /// list and locks.
    /// </summary>
    public class DeviceHelper
    {
        /// <summary>
        /// IP of the device AutoVideoPlayer is serving. An empty value means no device has been
        /// chosen yet. AutoVideoPlayer resets it on entry.
        /// </summary>
        private string currentDeviceIP = String.Empty;
        /// <summary>
        /// Set only after Login and StartRealPlay both succeed for currentDeviceIP. It is cleared
        /// when two health pings in a row fail, which makes the next pass reconnect.
        /// </summary>
        private bool IsRealPlay = false;
        /// <summary>
        /// Rebuilt on each AutoVideoPlayer pass and used only to check whether the current device
        /// is still in the list and still Testing.
        /// </summary>
        private UUTControler currentDModel = null;
        /// <summary>
        /// Holding the discovery delegate in a field keeps it reachable for as long as this helper
        /// lives. This matters if the SDK calls it after DiscoveryDevice returns.
        /// </summary>
        private Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;
        /// <summary>
        /// Created lazily by the first FindDevice pass and reused by every later pass.
        /// </summary>
        private IIPCDevice device;

        /// <summary>
        /// MagnetID is the key for every InjectHelper lookup and for the messenger tokens built in
        /// AutoVideoPlayer. It is set only here.
        /// </summary>
        public DeviceHelper(string magnetId)
        {
            MagnetID = magnetId;
        }

        /// <summary>
        /// 插件函数
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            get { return InjectHelper.GetInstance<GlobalUnit>(MagnetID); }
        }

        /// <summary>
        /// 全局参数
        /// </summary>
        public Global GlobalInstance
        {
            get { return InjectHelper.GetInstance<Global>(MagnetID); }
        }
        /// <summary>
        /// 基础功能
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get { return InjectHelper.GetInstance<FunctionHelper>(MagnetID); }
        }

        /// <summary>
        /// 定制功能
        /// </summary>
        public CustomHelper CustomHelperInstance
        {
            get { return InjectHelper.GetInstance<CustomHelper>(MagnetID); }
        }

        /// <summary>
        /// 线程帮助类
        /// </summary>
        public ThreadHelper ThreadHelperInstance
        {
            get { return InjectHelper.GetInstance<ThreadHelper>(MagnetID); }
        }

        public string MagnetID { get; private set; }

        /// <summary>
        /// 界面层功能
        /// </summary>
        public LocalPlatUIFunctions PlatFunctions
        {
            // Goes through GlobalFunction, so it is resolved again on each access.
            get { return GlobalFunction.PlatFunctions; }
        }

        /// <summary>
        /// 发现设备回调
        /// </summary>
        /// <param name="pstDevInfo"></param>
        /// <param name="lpUserData"></param>
        public void DiscoveryCallBack(IntPtr pstDevInfo, IntPtr lpUserData)
        {
            // All filtering, duplicate checks and UUTIdIndex increments run under SearchLock, so
            // overlapping callbacks cannot both treat the same device as new.
            // DiscoveryCallBack_Manual takes the same lock.
            lock (GlobalInstance.SearchLock)
            {
                try
                {
                    // Copies the native discovery record into a managed struct. pstDevInfo must
                    // point to a valid NETDEV_DISCOVERY_DEVINFO_S for the length of this call.
                    NETDEV_DISCOVERY_DEVINFO_S stDevInfo =
                    (NETDEV_DISCOVERY_DEVINFO_S)Marshal.PtrToStructure(
                        pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S));

                    //去掉空的地址
                    if (String.IsNullOrEmpty(stDevInfo.szDevAddr))
                    {
                        return;
                    }

                    //测试IP段
                    if (GlobalInstance.SystemConfigModel.IPSegmentEnable)
                    {
                        string startIPPrefix = GlobalInstance.SystemConfigModel.StartIP.Substring(0, GlobalInstance.SystemConfigModel.StartIP.LastIndexOf('.') + 1);
                        //判断前缀是否正常
                        if (!stDevInfo.szDevAddr.StartsWith(startIPPrefix))
                        {
                            return;
                        }

                        // Only the last octets are compared. With StartIP .10 and EndIP .50, a
                        // device at .30 passes, while .5 or .60 return early. A non-numeric octet
                        // makes Convert.ToInt32 throw FormatException, which is logged by the
                        // catch below.
                        int startip = Convert.ToInt32(GlobalInstance.SystemConfigModel.StartIP.Substring(GlobalInstance.SystemConfigModel.StartIP.LastIndexOf('.') + 1));
                        int endip = Convert.ToInt32(GlobalInstance.SystemConfigModel.EndIP.Substring(GlobalInstance.SystemConfigModel.EndIP.LastIndexOf('.') + 1));
                        int currentip = Convert.ToInt32(stDevInfo.szDevAddr.Substring(stDevInfo.szDevAddr.LastIndexOf('.') + 1));

                        if (startip > currentip || endip < currentip)
                        {
                            return;
                        }
                    }

                    //Ping不通也不添加进来
                    if (!PingHelper.PingTest(stDevInfo.szDevAddr, 200))
                    {
                        return;
                    }

                    //测试选择网卡
                    if (GlobalInstance.CurrentNetworkCard != "全网段")
                    {
                        string currentIPPrefix = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf('.') + 1);
                        //判断前缀是否正常
                        if (!stDevInfo.szDevAddr.StartsWith(currentIPPrefix))
                        {
                            return;
                        }
                    }

                    // Snapshots of the current rows. Contains here is case-sensitive, while the
                    // update loop below compares MACs ignoring case.
                    List<string> currentIPS = GlobalInstance.UUTControlerList.Select(x => x.IP).ToList();
                    List<string> currentMACS = GlobalInstance.UUTControlerList.Select(x => x.Mac).ToList();
                    //表格中有，直接返回
                    if (currentMACS.Contains(stDevInfo.szDevMac))
                    {
                        // Copied into locals that the queued dispatcher delegate captures. The
                        // delegate runs later, after this callback has returned.
                        String ipAddress = stDevInfo.szDevAddr;
                        String sn = stDevInfo.szDevSerailNum;
                        string mac = stDevInfo.szDevMac;
                        string softVer = stDevInfo.szDevVersion;
                        String deviceName = stDevInfo.szDevName;
                        foreach (var item in GlobalInstance.UUTControlerList)
                        {
                            if (item.Mac.Equals(mac, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // BeginInvoke only queues the update, so the callback does not
                                // wait for the UI thread. Every row whose MAC matches ignoring
                                // case is updated.
                                this.WPFDispatcherBeginInvoke(() =>
                                {
                                    item.IP = ipAddress;
                                    item.SerialNumber = sn;
                                    item.CurrentVersion = softVer;
                                    item.DeviceName = deviceName;
                                    item.Mac = mac;
                                });
                            }
                        }
                        // A known MAC ends handling here even if the IP changed, so a device that
                        // moved to a new address updates its row instead of adding a second one.
                        return;
                    }

                    //表格中无
                    if (!currentIPS.Contains(stDevInfo.szDevAddr) && !currentMACS.Contains(stDevInfo.szDevMac) && stDevInfo.szDevSerailNum.Count() == 20)
                    {

                        //添加设备：仅限摄像机
                        if (stDevInfo.enDevType != NETDEV_DEVICETYPE_E.NETDEV_DEVICETYPE_IPC)
                        {
                            return;
                        }

                        // The increment happens under SearchLock. Dictionary.Add throws
                        // ArgumentException if the id is already a key; the catch then logs it and
                        // the device is not added on this pass.
                        GlobalInstance.UUTIdIndex += 1;
                        GlobalInstance.UUTIdAndMacDic.Add(GlobalInstance.UUTIdIndex, stDevInfo.szDevMac);
                        UUTControler UUTModel = new UUTControler(stDevInfo.szDevAddr, stDevInfo.dwDevPort, stDevInfo.szDevName,
                            stDevInfo.szDevSerailNum, stDevInfo.szDevMac.ToUpper());
                        UUTModel.UUTId = GlobalInstance.UUTIdIndex;
                        UUTModel.Remarks = "未开始";
                        UUTModel.CurrentVersion = stDevInfo.szDevVersion;
                        UUTModel.Mac = stDevInfo.szDevMac;
                        UUTModel.MagnetID = MagnetID;
                        UUTModel.TPSName = GlobalInstance.TPSName;
                        // The test tree is built before the row becomes visible in the list.
                        UUTModel.CreateTestTree();

                        // Network info is read synchronously while the lock is held. GetAllNetInfo
                        // is tried only when GetWholeNetInfo reports Result false. If both fail,
                        // AllNetStatus keeps its default.
                        SWFuncSet setFun = new SWFuncSet(stDevInfo.szDevAddr);
                        var wholeNetInfo = setFun.GetWholeNetInfo();
                        if (wholeNetInfo.Result)
                        {
                            var netInfo = wholeNetInfo.Data;
                            this.WPFDispatcherBeginInvoke(() =>
                            {
                                WholeNetCaps wc = new WholeNetCaps();
                                wc.InitSource(stDevInfo.szDevAddr);
                                // The WholeNetCaps source is initialised for this address, and the
                                // name is looked up from the device's enable value on the
                                // dispatcher thread.
                                UUTModel.AllNetStatus = wc.GetWholeNetCapsNameById(netInfo.Enable);
                            });
                        }
                        else
                        {
                            var allnetInfo = setFun.GetAllNetInfo();
                            if (allnetInfo.Result)
                            {
                                var netInfo = allnetInfo.Data;
                                this.WPFDispatcherBeginInvoke(() =>
                                {
                                    WholeNetCaps wc = new WholeNetCaps();
                                    wc.InitSource(stDevInfo.szDevAddr);
                                    UUTModel.AllNetStatus = wc.GetWholeNetCapsNameById(netInfo.Enabled);
                                });
                            }
                        }
                        // Invoke is synchronous, so the row is in the list before TestStart runs
                        // and before Count is logged.
                        this.WPFDispatcherInvoke(() =>
                        {
                            GlobalInstance.UUTControlerList.Add(UUTModel);
                        });
                        // The test for a newly found device starts at once, without waiting for a
                        // user action.
                        UUTModel.TestStart.Execute(null);
                        Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, String.Format("--发现新设备:{0}，共发现{1}台",
                           stDevInfo.szDevAddr, GlobalInstance.UUTControlerList.Count()));
                    }
                }
                catch (Exception ex)
                {
                    // Failures are written both to the plugin output for this MagnetID and to the
                    // default logger. The device is skipped for now and is handled again if a
                    // later discovery reports it.
                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, ex.ToString());
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// 发现设备回调
        /// </summary>
        /// <param name="pstDevInfo"></param>
        /// <param name="lpUserData"></param>
        public void DiscoveryCallBack_Manual(IntPtr pstDevInfo, IntPtr lpUserData)
        {
            // Applies the same address, range, ping and network-card filters as DiscoveryCallBack,
            // but never adds rows. It only refreshes rows whose MAC matches ignoring case, and
            // reads their network status again.
            lock (GlobalInstance.SearchLock)
            {
                try
                {
                    NETDEV_DISCOVERY_DEVINFO_S stDevInfo =
                    (NETDEV_DISCOVERY_DEVINFO_S)Marshal.PtrToStructure(
                        pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S));

                    //去掉空的地址
                    if (String.IsNullOrEmpty(stDevInfo.szDevAddr))
                    {
                        return;
                    }

                    //测试IP段
                    if (GlobalInstance.SystemConfigModel.IPSegmentEnable)
                    {
                        string startIPPrefix = GlobalInstance.SystemConfigModel.StartIP.Substring(0, GlobalInstance.SystemConfigModel.StartIP.LastIndexOf('.') + 1);
                        //判断前缀是否正常
                        if (!stDevInfo.szDevAddr.StartsWith(startIPPrefix))
                        {
                            return;
                        }

                        int startip = Convert.ToInt32(GlobalInstance.SystemConfigModel.StartIP.Substring(GlobalInstance.SystemConfigModel.StartIP.LastIndexOf('.') + 1));
                        int endip = Convert.ToInt32(GlobalInstance.SystemConfigModel.EndIP.Substring(GlobalInstance.SystemConfigModel.EndIP.LastIndexOf('.') + 1));
                        int currentip = Convert.ToInt32(stDevInfo.szDevAddr.Substring(stDevInfo.szDevAddr.LastIndexOf('.') + 1));

                        if (startip > currentip || endip < currentip)
                        {
                            return;
                        }
                    }

                    //Ping不通也不添加进来
                    if (!PingHelper.PingTest(stDevInfo.szDevAddr, 200))
                    {
                        return;
                    }

                    //测试选择网卡
                    if (GlobalInstance.CurrentNetworkCard != "全网段")
                    {
                        string currentIPPrefix = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf('.') + 1);
                        //判断前缀是否正常
                        if (!stDevInfo.szDevAddr.StartsWith(currentIPPrefix))
                        {
                            return;
                        }
                    }

                    // Captured by the dispatcher delegate below. Unlike DiscoveryCallBack, the Mac
                    // field of the row is not rewritten here.
                    String ipAddress = stDevInfo.szDevAddr;
                    String sn = stDevInfo.szDevSerailNum;
                    string mac = stDevInfo.szDevMac;
                    string softVer = stDevInfo.szDevVersion;
                    String deviceName = stDevInfo.szDevName;
                    foreach (var item in GlobalInstance.UUTControlerList)
                    {
                        if (item.Mac.Equals(mac, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Invoke is synchronous, and the SWFuncSet queries run inside the
                            // delegate, so the dispatcher thread waits for the device to answer.
                            // The callback thread also stays blocked under SearchLock until then.
                            this.WPFDispatcherInvoke(() =>
                            {
                                item.IP = ipAddress;
                                item.SerialNumber = sn;
                                item.CurrentVersion = softVer;
                                item.DeviceName = deviceName;
                                SWFuncSet setFun2 = new SWFuncSet(ipAddress);
                                var wholeNetInfo = setFun2.GetWholeNetInfo();
                                if (wholeNetInfo.Result)
                                {
                                    var netInfo = wholeNetInfo.Data;
                                    this.WPFDispatcherBeginInvoke(() =>
                                    {
                                        WholeNetCaps wc = new WholeNetCaps();
                                        wc.InitSource(ipAddress);
                                        item.AllNetStatus = wc.GetWholeNetCapsNameById(netInfo.Enable);
                                    });
                                    // This return leaves only the delegate, so the GetAllNetInfo
                                    // fallback is skipped. The foreach goes on to any other row
                                    // with the same MAC.
                                    return;
                                }
                                var allnetInfo = setFun2.GetAllNetInfo();
                                if (allnetInfo.Result)
                                {
                                    var netInfo = allnetInfo.Data;
                                    this.WPFDispatcherBeginInvoke(() =>
                                    {
                                        WholeNetCaps wc = new WholeNetCaps();
                                        wc.InitSource(ipAddress);
                                        item.AllNetStatus = wc.GetWholeNetCapsNameById(netInfo.Enabled);
                                    });
                                }
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, ex.ToString());
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            }
        }


        /// <summary>
        /// 检查设备是否有不同款型
        /// </summary>
        /// <returns></returns>
        public bool DeviceCheck()
        {
            // Takes characters 2 to 9 of each serial as the model key. For example,
            // "AB12345678XXXXXXXXXX" gives "12345678". An empty list returns true. A serial
            // shorter than 10 characters makes Substring throw, and this method does not catch it.
            List<string> models = new List<string>();
            foreach (var item in GlobalInstance.UUTControlerList)
            {
                models.Add(item.SerialNumber.Substring(2, 8));
            }
            //去重处理看是否还有其它不同型号的设备
            if (models.Distinct().ToList().Count > 1)
            {
                // The tip is shown synchronously on the dispatcher before false is returned.
                this.WPFDispatcherInvoke(() =>
                {
                    MessageLightDialog.ShowTip("当前存在不同款型的设备！", "提示");
                });
                return false;
            }
            return true;
        }



        /// <summary>
        /// 搜索设备
        /// </summary>
        public void FindDevice()
        {
            try
            {
                // DiscoveryCallBack's network-card filter compares addresses against PCIP, so PCIP
                // must be set before any callback fires.
                GlobalInstance.PCIP = GlobalInstance.CurrentNetworkCard;
                discoveryCallBack = DiscoveryCallBack;
                // Each pass builds a fresh BussinessLogicFunc over the shared device and waits
                // about 1 s before the next discovery, until CanStop becomes true.
                while (!GlobalInstance.CanStop)
                {
                    if (device == null)
                    {
                        DeviceController deviceController = new DeviceController(ApiType.Sdk);
                        device = deviceController.GetIPCDevice();
                    }
                    var control = new BussinessLogicFunc(device);
                    if (GlobalInstance.PCIP != "全网段")
                    {
                        string controlIP = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf('.') + 1);
                        control.DiscoveryDevice(controlIP + "1", controlIP + "255", discoveryCallBack);
                    }
                    else
                    {
                        control.DiscoveryDevice("0.0.0.0", "0.0.0.0", discoveryCallBack);
                    }
                    Thread.Sleep(1000);
                }
            }
            catch (ThreadAbortException ex)
            {

            }
            catch (Exception ex)
            {
                // The catch is outside the loop, so any other exception ends the search until
                // FindDevice is called again.
                LoggerHelper.DefaultLogger.Error(ex);
            }
        }

        /// <summary>
        /// 自动起流
        /// </summary>
        public void AutoVideoPlayer()
        {
            // Each run starts with no selected device and no stream.
            IsRealPlay = false;
            currentDeviceIP = String.Empty;
            while (!GlobalInstance.CanStop)
            {
                try
                {
                    // With no rows, or with AutoTest off, this pass does nothing and the loop
                    // checks again.
                    if (GlobalInstance.UUTControlerList.Count == 0 || !GlobalInstance.AutoTest)
                    {
                        continue;
                    }

                    currentDModel = null;
                    // Keeps the current device while it is still listed and still Testing.
                    // Otherwise it switches to the first Testing row in list order. For example,
                    // with current .5 now finished and the list [.5 Pass, .6 Testing], it switches
                    // to .6. If no row is Testing, the old IP is kept.
                    if (!currentDeviceIP.Equals(String.Empty))
                    {
                        currentDModel = GlobalInstance.UUTControlerList.Where(x => x.IP.Equals(currentDeviceIP)).FirstOrDefault();
                        if (currentDModel == null || currentDModel.TestResult != TestResult.Testing)
                        {
                            foreach (var item in GlobalInstance.UUTControlerList)
                            {
                                if (item.TestResult == TestResult.Testing)
                                {
                                    currentDeviceIP = item.IP;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in GlobalInstance.UUTControlerList)
                        {
                            if (item.TestResult == TestResult.Testing)
                            {
                                currentDeviceIP = item.IP;
                                break;
                            }
                        }
                    }

                    // Still empty only when no Testing device has ever been seen in this run.
                    if (String.IsNullOrEmpty(currentDeviceIP))
                    {
                        continue;
                    }
                    //已经起流状态
                    if (IsRealPlay)
                    {
                        // Health check while streaming: up to two pings of 300 ms, stopping at the
                        // first success. Only if both fail does it log out, drop IPCControler and
                        // clear IsRealPlay, so the next pass reconnects.
                        int result = 0;
                        for (int i = 0; i < 2; i++)
                        {
                            bool isPingOk = PingHelper.PingTest(currentDeviceIP, 300);
                            if (isPingOk)
                            {
                                result++;
                                break;
                            }
                        }

                        if (result == 0)
                        {
                            if (GlobalInstance.IPCControler != null)
                            {
                                GlobalInstance.IPCControler.Logout();
                            }
                            GlobalInstance.IPCControler = null;
                            IsRealPlay = false;
                        }
                    }
                    else
                    {
                        // Not streaming yet: a single 500 ms ping decides between connecting and
                        // handling a finished or unreachable device.
                        bool isPingOk = PingHelper.PingTest(currentDeviceIP, 500);
                        if (isPingOk)
                        {
                            // An existing controller is reused. A new one is built only when none
                            // exists, for example after a lost ping cleared it.
                            if (GlobalInstance.IPCControler == null)
                            {
                                GlobalInstance.IPCControler = new IPCControler(MagnetID, currentDeviceIP, ApiType.Sdk);
                            }

                            // First attempt window: every 500 ms it tries Login, then
                            // StartRealPlay, until both succeed or 10 s pass. errorString records
                            // the last step that failed, and that step is written to the timeout
                            // log.
                            DateTime start = DateTime.Now;
                            TimeSpan timeSpan;
                            string errorString = String.Empty;
                            do
                            {
                                timeSpan = DateTime.Now - start;
                                //大于10秒就退出
                                if (timeSpan.TotalSeconds > 10)
                                {
                                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, errorString + "-超时-" + currentDeviceIP);
                                    break;
                                }
                                Thread.Sleep(500);

                                if (!GlobalInstance.IPCControler.Login(GlobalInstance.Username, GlobalInstance.Password))
                                {
                                    errorString = "登陆设备失败";
                                    continue;
                                }

                                // The video is rendered into VideoPictureBox through its window
                                // handle, which is read here on the worker thread.
                                IntPtr realHandle = new IntPtr();
                                realHandle = GlobalInstance.VideoPictureBox.Handle;
                                if (!GlobalInstance.IPCControler.StartRealPlay(realHandle))
                                {
                                    errorString = "设备起流失败";
                                    continue;
                                }
                                IsRealPlay = true;
                                break;
                            } while (true);

                            // Second window of up to 10 s, entered only if the first failed. Each
                            // try logs out before logging in again.
                            start = DateTime.Now;
                            while (!IsRealPlay)
                            {
                                timeSpan = DateTime.Now - start;
                                //大于10秒就退出
                                if (timeSpan.TotalSeconds > 10)
                                {
                                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, errorString + "-超时-" + currentDeviceIP);
                                    break;
                                }
                                Thread.Sleep(500);

                                if (GlobalInstance.IPCControler != null)
                                {
                                    GlobalInstance.IPCControler.Logout();
                                }

                                if (!GlobalInstance.IPCControler.Login(GlobalInstance.Username, GlobalInstance.Password))
                                {
                                    errorString = "登陆设备失败";
                                    continue;
                                }

                                IntPtr realHandle = new IntPtr();
                                realHandle = GlobalInstance.VideoPictureBox.Handle;
                                if (!GlobalInstance.IPCControler.StartRealPlay(realHandle))
                                {
                                    errorString = "设备起流失败";
                                    continue;
                                }
                                IsRealPlay = true;
                                break;
                            }

                            // If both windows fail, after 1 s it sends the device IP with the
                            // DeleteDevice token for this MagnetID. The next pass then chooses
                            // another Testing device.
                            if (!IsRealPlay)
                            {
                                Thread.Sleep(1000);
                                this.WPFDispatcherInvoke(() =>
                                {
                                    //删除掉该设备
                                    GlobalInstance.CMMessenger.Send(currentDeviceIP, "DeleteDevice_" + MagnetID);
                                });
                                continue;
                            }

                            // Runs synchronously on the dispatcher. The row is looked up by the
                            // controller's IP, and the UI messages are sent with tokens built from
                            // MagnetID.
                            this.WPFDispatcherInvoke(() =>
                            {
                                GlobalInstance.CMMessenger.Send(MagnetID, MagnetID + "TestUnitControlReNew");
                                GlobalInstance.CMMessenger.Send(MagnetID, MagnetID + "ChangeTestStatus4Auto");
                                var device = GlobalInstance.UUTControlerList.Where(x => x.IP.Equals(GlobalInstance.IPCControler.IP))
                                .FirstOrDefault();

                                if (device != null)
                                {
                                    device.Remarks = "测试中...";
                                    // When a photosensitive value is returned, it is appended to
                                    // the version text in both the window title and the
                                    // AppendVersion message.
                                    string photoSensitive = CustomHelperInstance.GetPhotosensitive(device.IP);
                                    if (!String.IsNullOrEmpty(photoSensitive))
                                    {
                                        GlobalInstance.FileName = "视频播放器【版本信息：" + device.CurrentVersion + "|" + photoSensitive + "】";
                                        GlobalInstance.CMMessenger.Send("版本:" + device.CurrentVersion + "|" + photoSensitive, MagnetID + "AppendVersion");
                                    }
                                    else
                                    {
                                        GlobalInstance.FileName = "视频播放器【版本信息：" + device.CurrentVersion + "】";
                                        GlobalInstance.CMMessenger.Send("版本:" + device.CurrentVersion, MagnetID + "AppendVersion");
                                    }
                                    //追加当前测试单元
                                    GlobalInstance.CMMessenger.Send("", MagnetID + "AppendTestInfo");
                                    //追加当前进度条
                                    GlobalInstance.CMMessenger.Send("", MagnetID + "AppendSchedule");

                                    //显示当前设备复测信息
                                    GlobalInstance.CMMessenger.Send(currentDeviceIP, "DisplayCurrentDevice_" + MagnetID);
                                    //判断版本是否正常
                                    if (GlobalInstance.SystemConfigModel.IsCheckVersion && !GlobalInstance.SystemConfigModel.Version.Equals(device.CurrentVersion, StringComparison.InvariantCultureIgnoreCase)
                                    && String.IsNullOrEmpty(GlobalInstance.CurrentSoftwarePath))
                                    {
                                        // The mismatch is reported only when version checking is
                                        // on, the versions differ ignoring case and
                                        // CurrentSoftwarePath is empty.
                                        GlobalInstance.CMMessenger.Send("当前设备版本为" + device.CurrentVersion + ",与预期版本不一致" + GlobalInstance.SystemConfigModel.Version + "!", MagnetID + "AppendTestError");
                                    }
                                    //自动打印标签
                                    if (GlobalInstance.IsAutoPrint)
                                    {
                                        GlobalInstance.CMMessenger.Send("print", MagnetID + "AutoPrintLabel");
                                    }

                                    // The lamp and the auto test items run on a task, so the
                                    // dispatcher delegate returns without waiting for them.
                                    Task.Factory.StartNew(() =>
                                    {
                                        //开启补光灯
                                        if (GlobalInstance.SystemConfigModel.IsOpenLamp)
                                        {
                                            LedTypeCaps ledCaps = new LedTypeCaps();
                                            ledCaps.InitSource(GlobalInstance.IPCControler.IP);
                                            // The lamp is opened only when the reported light mode
                                            // is not 3.
                                            if (ledCaps.GetLightMode() != 3)
                                            {
                                                GlobalInstance.IPCControler.OpenLamp_WH();
                                            }
                                        }
                                        //启动自动测试项
                                        GlobalInstance.TestSequence.Where(x => x.AutoTest).ToList().ForEach(x =>
                                        {
                                            // Items run in TestSequence order. Names with no
                                            // matching TestBusiness, or with EnableFlag off, are
                                            // skipped, and there is a 50 ms gap after each item
                                            // started.
                                            string testName = x.Value;
                                            TestBusiness testBusiness = GlobalInstance.TestBusinessList.Where(y => y.TestName.Equals(testName)).FirstOrDefault();
                                            if (testBusiness != null && testBusiness.EnableFlag)
                                            {
                                                testBusiness.StartTestByIndex4ManualToAuto();
                                                Thread.Sleep(50);
                                            }
                                        });
                                    });
                                }
                            });
                        }
                        else if (GlobalInstance.AutoRemoveSuccess())
                        {
                            // Reached when the single ping fails. Depending on AutoRemoveSuccess,
                            // the device is either removed through the DeleteDevice message or its
                            // row is only marked as finished.
                            this.WPFDispatcherInvoke(() =>
                            {
                                //删除掉该设备
                                GlobalInstance.CMMessenger.Send(currentDeviceIP, "DeleteDevice_" + MagnetID);
                            });
                        }
                        else
                        {
                            this.WPFDispatcherInvoke(() =>
                            {
                                var finishedDevice = GlobalInstance.UUTControlerList.Where(x => x.IP.Equals(currentDeviceIP)).FirstOrDefault();
                                if (finishedDevice != null)
                                {
                                    finishedDevice.Remarks = "测试完成";
                                }
                            });
                        }
                    }
                }
                catch (ThreadAbortException ex)
                {
                }
                catch (Exception ex)
                {
                    // Other exceptions are logged and the loop goes on with its next pass.
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            }
            // After CanStop ends the loop, the stream is stopped and the device logged out.
            // IPCControler itself is left assigned.
            if (GlobalInstance.IPCControler != null)
            {
                GlobalInstance.IPCControler.StopRealPlay();
                GlobalInstance.IPCControler.Logout();
            }
        }

        /// <summary>
        /// Gets a Graphics for the picture box window. For each Label child, it hides the label and
        /// draws a fixed red string into that label's rectangle, shifted by the picture box's own
        /// Left and Top. Non-Label controls are left untouched.
        /// </summary>
        public void SetOSD(IntPtr lpRealHandle, ref NETDEV_PICTURE_DATA_S pstPictureData, IntPtr lpUserParam)
        {
            var g = System.Drawing.Graphics.FromHwnd(GlobalInstance.VideoPictureBox.Handle);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            foreach (var item in GlobalInstance.VideoPictureBox.Controls)
            {
                if (item is System.Windows.Forms.Label)
                {
                    var lbl = (System.Windows.Forms.Label)item;
                    lbl.Visible = false;
                    g.DrawString($"哈哈哈哈哈，成功啦", lbl.Font, new System.Drawing.SolidBrush(System.Drawing.Color.Red),
                        new System.Drawing.RectangleF(lbl.Left - GlobalInstance.VideoPictureBox.Left, lbl.Top - GlobalInstance.VideoPictureBox.Top, lbl.Width, lbl.Height));
                }
            }
        }
    }
}
