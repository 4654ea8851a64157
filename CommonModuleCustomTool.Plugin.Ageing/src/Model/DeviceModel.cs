/*
 * View model for one discovered device row: address, name, serial, MAC, run time, check state and
 * test result. Properties read through GetValue/SetValue are kept by the base class so the view
 * can be notified, while Id, Port, Sn and Mac are plain auto-properties without notification.
 * FunctionHelper creates rows with the five-argument constructor, sets Id and RunTime, then adds
 * them to Global.DeviceList.
 */
using DevExpress.Mvvm;
using System;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using System.Windows.Media;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.DeviceCommunication.API;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.Utility;

namespace CommonModuleCustomTool.Plugin.Ageing.Model
{
    public class DeviceModel : VELNEVIOViewModelBase
    {

        public DeviceModel()
        {

        }
        /// <summary>
        /// Raised with the new value on every IsChecked assignment, after the value is stored, even
        /// when the value is unchanged.
        /// </summary>
        public event EventHandler<bool> CheckedChanged;
        public bool IsChecked
        {
            get 
            { 
                return GetValue<bool>(()=>IsChecked); 
            }
            set 
            {
                SetValue(() => IsChecked, value);
                this.CheckedChanged?.Invoke(this, value);
            }
        }
        public int Id { get; set; }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP { get { return GetValue<string>(() => IP); } set { SetValue(() => IP, value); } }
        public int Port { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get { return GetValue<string>(() => DeviceName); } set { SetValue(() => DeviceName, value); } }
        /// <summary>
        /// 序列号
        /// </summary>
        public string Sn { get; set; }
        /// <summary>
        /// Mac地址
        /// </summary>
        public string Mac { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        public string Remarks { get { return GetValue<string>(() => Remarks); } set { SetValue(() => Remarks, value); } }
        /// <summary>
        /// Setting RunTime always refreshes RunTimeColorBrush, including the empty string left when
        /// the run-time query fails.
        /// </summary>
        public string RunTime { 
            get { return GetValue<string>(()=> RunTime); } 
            set { 
                SetValue(()=> RunTime, value);
                UpdateRunTimeAndGetBrush();
            } 
        }
        /// <summary>
        /// 运行时间状态，颜色数据
        /// </summary>
        public SolidColorBrush RunTimeColorBrush { get { return GetValue<SolidColorBrush>(() => RunTimeColorBrush); } set { SetValue(() => RunTimeColorBrush, value); } }
        /// <summary>
        /// 设备测试结果
        /// </summary>
        public TestResult TestResult { get { return GetValue<TestResult>(() => TestResult); } set { SetValue(() => TestResult, value); } }

        public DeviceModel(string ip,int port,string deviceName,string sn,string mac)
        {
            // IP and DeviceName go through their notifying setters. The parameterless constructor
            // leaves every property at its default.
            IP = ip;  
            Port = port;
            DeviceName = deviceName;
            Sn = sn;
            Mac = mac;
        }
        /// <summary>
        /// 获取要绑定的信息
        /// </summary>
        public void UpdateRunTimeAndGetBrush()
        {

            // The brush is created on the UI dispatcher and is the same fixed colour whatever
            // RunTime holds.
            this.WPFDispatcherInvoke(() =>
            {
                this.RunTimeColorBrush = new SolidColorBrush(Color.FromRgb(57, 227, 101));

            });
        }

        /// <summary>
        /// Handler for a UUT controller's result-change event; once subscribed, TestResult follows
        /// the controller's latest value.
        /// </summary>
        public void UutControler_TestResultChanged(object sender, GenericEventArgs<TestResult> e)
        {
            TestResult = e.Value;
        }
        /// <summary>
        /// Each read builds a new DelegateCommand whose CanExecute is always true. Executing it
        /// queues a tip dialog on the UI dispatcher with BeginInvoke, without waiting for it.
        /// </summary>
        public DelegateCommand StartCmd
        {
            get
            {
                
                return new DelegateCommand(() =>
                {
                    this.WPFDispatcherBeginInvoke(() => {
                        MessageLightDialog.ShowTip("功能暂未开放","提示", System.Windows.MessageBoxButton.OK);
                    });
                }, () => true);
            }
        }
    }
}
