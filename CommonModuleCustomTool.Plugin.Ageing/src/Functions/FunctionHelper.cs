/*
 * Runs the two setup dialogs, handles device-discovery callbacks and checks the discovered devices
 * for mixed models, all for one magnet id. The class keeps no state besides that id. Every result
 * is written into the Global instance resolved for the id, whose DeviceList is filled by
 * DiscoveryCallBack and later read by DeviceCheck. The dialog methods report through a Tuple: the
 * first item is success and the second carries exception text on failure.
 */
using CommonModuleCustomTool.Plugin.Ageing.Model;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.Ageing.Functions
{
    public class FunctionHelper
    {
        public FunctionHelper(string magnetId)
        {
            MagnetID = magnetId;
        }

        public GlobalUnit GlobalFunction
        {
            // Resolved from InjectHelper on every access rather than cached here, so it follows
            // whatever instance is registered under MagnetID at that moment.
            get { return InjectHelper.GetInstance<GlobalUnit>(this.MagnetID); }
        }

        public Global GlobalInstance
        {
            get { return InjectHelper.GetInstance<Global>(this.MagnetID); }
        }



        public string MagnetID { get; private set; }



        /// <summary>
        /// 获取本测试台载具对应的Board选项
        /// </summary>
        /// <param name="testUnit"></param>
        /// <returns></returns>
        public CBoard GetMyTestBoard(TestUnit testUnit)
        {
            // Goes through GlobalFunction, so the board comes from the UUT controller registered
            // for this magnet under the test unit's UUTId.
            return GlobalFunction.GetUUTControlerById(testUnit.UUTId).TestBoard;
        }

        public PlatUIFunctions PlatFunctions
        {
            get { return GlobalFunction.PlatFunctions; }
        }

        /// <summary>
        /// 目标值输入弹窗
        /// </summary>
        public Tuple<bool, string> TargetNumberInputDialog(string guid)
        {
            try
            {
                var commonInputDialog = new CommonInputDialog("", "请配置参数");
                // The default-value key joins a fixed prefix with guid, so callers passing
                // different guids use separate keys.
                commonInputDialog.UseDefaultValueButton("TargetNumberInputDialog_" + guid);
                // Both fields are required text boxes validated with the pattern [1-9]\d*$; the
                // search time starts at 60 while the device count starts empty.
                var dataModel = new List<CommonInputWindowModel>()
                {
                    new CommonInputWindowModel("目标设备数量", CommonInputWindowControlType.TextBox,string.Empty,@"[1-9]\d*$",true),
                     new CommonInputWindowModel("设备搜索时间(s)", CommonInputWindowControlType.TextBox,"60",@"[1-9]\d*$",true),
                };
                commonInputDialog.InitSource(dataModel, true);
                commonInputDialog.LoadDefaultValue();
                var result = commonInputDialog.ShowDialog();

                // ShowDialog returns a nullable bool; false or null reports (false, null) and
                // leaves Global untouched.
                if (result == true)
                {
                    // Values are looked up by their label text, so these keys must match the
                    // labels above exactly. A missing key makes FirstOrDefault give null, and
                    // non-numeric text makes Convert.ToInt32 throw; both end in the catch below.
                    // Example: " 5 " is trimmed to "5" and stored as DeviceNumber 5.
                    GlobalInstance.DeviceNumber = Convert.ToInt32(commonInputDialog.ResultList.Where(x => x.Key.Equals("目标设备数量")).FirstOrDefault().Value.Trim());
                    GlobalInstance.SearchTime = Convert.ToInt32(commonInputDialog.ResultList.Where(x => x.Key.Equals("设备搜索时间(s)")).FirstOrDefault().Value.Trim());
                    return new Tuple<bool, string>(true, null);
                }
                return new Tuple<bool, string>(false, null);
            }
            catch (Exception ex)
            {
                // Any exception, from building the dialog or from parsing, becomes (false, full
                // exception text).
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }
        public Tuple<bool, string> ConfigDialog(string guid)
        {
            try
            {
                var ipPattern = @"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$";
                var commonInputDialog = new CommonInputDialog("", "系统配置");
                commonInputDialog.UseDefaultValueButton("ConfigDialog" + guid);
                var strintList=new List<string>();
                // Builds the combo box choices "1" to "120", 120 entries; the default "30" is
                // among them.
                for(int i=1; i <= 120; i++)
                {
                    strintList.Add(i.ToString());
                }
                var dataModel = new List<CommonInputWindowModel>()
                {
                     new CommonInputWindowModel("计算机IP", CommonInputWindowControlType.TextBox,"192.168.1.2",ipPattern,true),
                    new CommonInputWindowModel("异常时间（低于平均时间几分钟）", CommonInputWindowControlType.ComboBox,"30",strintList,true),
                };
                commonInputDialog.InitSource(dataModel, true);                
                // Any result other than true leaves PCIP and ExceptionTime unchanged.
                if (commonInputDialog.ShowDialog() != true)
                {
                    return new Tuple<bool, string>(false, null);
                }
                // Both values are stored as raw strings, so ExceptionTime stays text such as "30"
                // and its consumers must parse it.
                GlobalInstance.PCIP = commonInputDialog.ResultList.Where(x => x.Key.Equals("计算机IP")).FirstOrDefault().Value;
                GlobalInstance.ExceptionTime = commonInputDialog.ResultList.Where(x => x.Key.Equals("异常时间（低于平均时间几分钟）")).FirstOrDefault().Value;
                return new Tuple<bool, string>(true, string.Empty);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }
        /// <summary>
        /// Native discovery callback: pstDevInfo points to a NETDEV_DISCOVERY_DEVINFO_S that is
        /// copied into a managed struct; lpUserData is not read.
        /// </summary>
        public void DiscoveryCallBack(IntPtr pstDevInfo, IntPtr lpUserData)
        {
            // lock takes the monitor of the SearchLock object, so concurrent callbacks for this
            // Global run one at a time through the duplicate check, Id numbering and run-time
            // query.
            lock (GlobalInstance.SearchLock)
            {
                NETDEV_DISCOVERY_DEVINFO_S deviceInfo = (NETDEV_DISCOVERY_DEVINFO_S)Marshal.PtrToStructure(pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S));
                // Entries without an address are dropped. A device is accepted only if its IP is
                // not already in DeviceList and its serial number has exactly 20 characters.
                if (string.IsNullOrEmpty(deviceInfo.szDevAddr))
                {
                    return;
                }
                //过滤同ip的设备
                if (!this.GlobalInstance.DeviceList.Select(x => x.IP).ToList().Contains(deviceInfo.szDevAddr) && deviceInfo.szDevSerailNum.Count() == 20)
                {
                    //添加设备id
                    DeviceModel deviceModel = new DeviceModel(deviceInfo.szDevAddr, deviceInfo.dwDevPort, deviceInfo.szDevName, deviceInfo.szDevSerailNum, deviceInfo.szDevMac.ToUpper());
                    // Id is the list count plus one, e.g. with 3 devices listed the new one gets
                    // Id 4, which the log line below also reports as the total found.
                    deviceModel.Id = this.GlobalInstance.DeviceList.Count + 1;
                    
                    // Blocking query of the device's run time with the Global credentials, made
                    // while the lock is held; on failure RunTime stays an empty string.
                    ResultModel<RunTimeInfo> resultModel = new IPCLapiHelper(deviceModel.IP, this.GlobalInstance.Username, this.GlobalInstance.Password).GetRunTime();
                    var showRunTime = string.Empty;
                    if (resultModel.Result)
                    {
                        // The run time is divided by 60 and labelled as minutes, e.g. 7200 is
                        // shown as "120分钟".
                        showRunTime = string.Format("{0}分钟",resultModel.Data.RunTime/60);
                    }
                    deviceModel.RunTime = showRunTime;
                    Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel()
                    {
                        Message = string.Format("{0}--发现新设备:{1}，共发现{2}台", DateTime.Now, deviceInfo.szDevAddr, deviceModel.Id),
                        OutputColor = OutputColorType.Green
                    });
                    
                    // Marshalled to the UI dispatcher because DeviceList is an
                    // ObservableCollection, which raises its change notifications on the thread
                    // that modifies it.
                    this.WPFDispatcherInvoke(() =>
                    {
                        this.GlobalInstance.DeviceList.Add(deviceModel);
                    });
                    
                }
            }
        }
        /// <summary>
        /// 查询是否存在不同款型的设备：若设备列表中所有设备款型相同返回true,否则返回false
        /// </summary>
        public bool DeviceCheck()
        {
            // Characters 2 to 9 of each serial number (Substring(2, 8)) form the model key. A
            // serial shorter than 10 characters throws ArgumentOutOfRangeException. An empty list
            // yields no keys and returns true.
            List<string> snList= new List<string>();
            foreach(var item in this.GlobalInstance.DeviceList) 
            {
                snList.Add(item.Sn.Substring(2, 8));
            }
            // More than one distinct key means mixed models: the tip is shown on the UI thread and
            // false is returned.
            if(snList.Distinct().ToList().Count> 1) 
            {
                this.WPFDispatcherInvoke(() =>
                {
                    MessageLightDialog.ShowTip("当前存在不同款型的设备！", "提示", System.Windows.MessageBoxButton.OK);
                });
                return false;
            }
            return true;
        }
        
    }
}
