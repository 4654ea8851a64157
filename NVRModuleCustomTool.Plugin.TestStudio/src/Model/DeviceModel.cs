/*
 * View-model state for one networked device in a list, with bindable address, name, version,
 * status and test-result properties. Writing CurrentVersion or TargetVersion recomputes
 * VersionColorBrush through the WPF dispatcher. Writing IsChecked raises CheckedChanged, and a
 * handler with an event-handler signature copies an incoming TestResult. StartCmd opens an http
 * URL built from IP.
 */
using System;
using System.Windows;
using System.Windows.Media;

using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using Torrolor.LANVATRA.Frame.PluginModels;

using DevExpress.Mvvm;

using VELNEVIO.ATSProject.Common.Port;

using NVRModuleCustomTool.Plugin.TestStudio.Functions;

namespace NVRModuleCustomTool.Plugin.TestStudio.Model
{
    public class DeviceModel : VELNEVIOViewModelBase
    {
        /// <summary>
        /// Key passed to InjectHelper to look up this device's FunctionHelper; only the full
        /// constructor assigns it.
        /// </summary>
        public string MagnetID { get; protected set; }
        /// <summary>
        /// Each read asks InjectHelper again, keyed by the current MagnetID.
        /// </summary>
        public FunctionHelper FunctionHelperInstance { get { return InjectHelper.GetInstance<FunctionHelper>(MagnetID); } }

        /// <summary>
        /// Raised with the new value on every IsChecked write.
        /// </summary>
        public event EventHandler<bool> CheckedChanged;

        /// <summary>
        /// Placeholder texts; each version assignment below reruns the brush calculation.
        /// </summary>
        public DeviceModel()
        {
            VersionColorBrush = new SolidColorBrush(Color.FromRgb(200, 200, 200));
            CurrentVersion = "未知版本";
            TargetVersion = "未输入";
        }

        public bool IsChecked
        {
            get { return GetValue(() => IsChecked); }
            // Handlers are called on every assignment, after SetValue, whether or not the value
            // differed.
            set { SetValue(() => IsChecked, value); if (CheckedChanged != null) { CheckedChanged(this, value); } }
        }

        public int Id { get; set; }
        public string IP
        {
            get { return GetValue(() => IP); }
            set { SetValue(() => IP, value); }
        }
        public int Port { get; set; }
        public string DeviceName
        {
            get { return GetValue(() => DeviceName); }
            set { SetValue(() => DeviceName, value); }
        }
        public string Sn { get; set; }
        public string Mac { get; set; }
        public string Remarks
        {
            get { return GetValue(() => Remarks); }
            set { SetValue(() => Remarks, value); }
        }
        public string CurrentVersion
        {
            get { return GetValue(() => CurrentVersion); }
            // Assigning either version keeps VersionColorBrush in step with the comparison.
            set { SetValue(() => CurrentVersion, value); UpdateVersionAndGetBrush(); }
        }
        public string TargetVersion
        {
            get { return GetValue(() => TargetVersion); }
            set { SetValue(() => TargetVersion, value); UpdateVersionAndGetBrush(); }
        }
        public SolidColorBrush VersionColorBrush
        {
            get { return GetValue(() => VersionColorBrush); }
            set { SetValue(() => VersionColorBrush, value); }
        }

        public string Status
        {
            get { return GetValue(() => Status); }
            set { SetValue(() => Status, value); }
        }

        public TestResult TestResult
        {
            get { return GetValue(() => TestResult); }
            set { SetValue(() => TestResult, value); }
        }

        /// <summary>
        /// TargetVersion is left unset here, so the brush computed from CurrentVersion comes out
        /// gray.
        /// </summary>
        public DeviceModel(string magnetID, string ip, int port, string deviceName, string sn, string mac,string version)
        {
            MagnetID = magnetID;
            IP = ip;
            Port = port;
            DeviceName = deviceName;
            Sn = sn;
            Mac = mac;
            CurrentVersion = version;
        }

        /// <summary>
        /// Gray when there is no target, green when the versions match ignoring case (for example
        /// "V1.2" and "v1.2"), red otherwise.
        /// </summary>
        public void UpdateVersionAndGetBrush()
        {
            WPFObjectExtensions.WPFDispatcherInvoke(this, () =>
            {
                // An empty target or "-" counts as no target. Past this check, CurrentVersion must
                // be non-null, since Equals is called on it.
                if (String.IsNullOrEmpty(TargetVersion) || TargetVersion.Equals("-", StringComparison.OrdinalIgnoreCase))
                {
                    VersionColorBrush = new SolidColorBrush(Color.FromRgb(200, 200, 200));  //GRAY
                }
                else if (CurrentVersion.Equals(TargetVersion, StringComparison.OrdinalIgnoreCase))
                {
                    VersionColorBrush = new SolidColorBrush(Color.FromRgb(57, 227, 101));   //GREEN
                }
                else
                {
                    VersionColorBrush = new SolidColorBrush(Color.FromRgb(255, 92, 92));    //RED
                }
            });
        }

        /// <summary>
        /// Its signature fits an event carrying GenericEventArgs&lt;TestResult&gt;; it stores the
        /// carried value.
        /// </summary>
        public void UutControler_TestResultChanged(object sender, GenericEventArgs<TestResult> e)
        {
            TestResult = e.Value;
        }

        /// <summary>
        /// A new command is built on every read, and it can always execute.
        /// </summary>
        public DelegateCommand StartCmd
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    WPFObjectExtensions.WPFDispatcherBeginInvoke(this, () =>
                    {
                        System.Diagnostics.Process.Start(string.Format("http://{0}", IP));
                    });
                }, () =>
                {
                    return true;
                    
                });
            }
        }
    }
}
