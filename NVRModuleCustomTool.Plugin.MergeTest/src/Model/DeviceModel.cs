/*
 * Holds the data and display state of one network device in a list, for a WPF view built on
 * DevExpress MVVM property storage. Setting either CurrentVersion or TargetVersion recolours
 * VersionColorBrush on the UI dispatcher, so the brush always follows the latest pair of versions.
 * Ticking IsChecked raises CheckedChanged for listeners. A test-result event handler copies
 * incoming results into TestResult. StartCmd opens the device's IP address in the default browser.
 */
using DevExpress.Mvvm;
using System;
using System.Windows;
using System.Windows.Media;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using Torrolor.LANVATRA.Frame.Models;

namespace NVRModuleCustomTool.Plugin.MergeTest.Model
{
    public class DeviceModel : VELNEVIOViewModelBase
    {
        public string MagnetID { get; protected set; }
        /// <summary>
        /// Resolved again on each access, using MagnetID as the lookup key, so it depends on
        /// MagnetID having been set by the parameterized constructor.
        /// </summary>
        public FunctionHelper FunctionHelperInstance => InjectHelper.GetInstance<FunctionHelper>(MagnetID);

        public DeviceModel()
        {
            VersionColorBrush = new SolidColorBrush(Color.FromRgb(200, 200, 200));
            CurrentVersion = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UnknownVersion");
            TargetVersion = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UnknownEnter");
        }

        /// <summary>
        /// The bool argument is the value just assigned to IsChecked.
        /// </summary>
        public event EventHandler<bool> CheckedChanged;

        public bool IsChecked
        {
            get => GetValue<bool>(() => IsChecked);
            set
            {
                SetValue(() => IsChecked, value);
                // Raised on every assignment, including one that repeats the current value,
                // because nothing here compares old and new.
                CheckedChanged?.Invoke(this, value);
            }
        }

        public int Id { get; set; }

        public string IP
        {
            get => GetValue<string>(() => IP);
            set => SetValue(() => IP, value);
        }

        public int Port { get; set; }

        public string DeviceName
        {
            get => GetValue<string>(() => DeviceName);
            set => SetValue(() => DeviceName, value);
        }
        public string Sn { get; set; }
        public string Mac { get; set; }

        public string Remarks
        {
            get => GetValue<string>(() => Remarks);
            set => SetValue(() => Remarks, value);
        }

        public string CurrentVersion
        {
            get => GetValue<string>(() => CurrentVersion);
            set
            {
                SetValue(() => CurrentVersion, value);
                // At construction TargetVersion is still null, so this call gives the neutral
                // brush.
                UpdateVersionAndGetBrush();
            }
        }

        public string TargetVersion
        {
            get => GetValue<string>(() => TargetVersion);
            set
            {
                SetValue(() => TargetVersion, value);
                UpdateVersionAndGetBrush();
            }
        }

        public SolidColorBrush VersionColorBrush
        {
            get => GetValue<SolidColorBrush>(() => VersionColorBrush);
            set => SetValue(() => VersionColorBrush, value);
        }

        public string Status
        {
            get => GetValue<string>(() => Status);
            set => SetValue(() => Status, value);
        }

        public TestResult TestResult
        {
            get => GetValue<TestResult>(() => TestResult);
            set => SetValue(() => TestResult, value);
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so the placeholder version
        /// texts are not set and VersionColorBrush comes only from the update triggered by
        /// CurrentVersion.
        /// </summary>
        public DeviceModel(string magnetID, string ip, int port, string deviceName, string sn, string mac, string version)
        {
            this.MagnetID = magnetID;
            this.IP = ip;
            this.Port = port;
            this.DeviceName = deviceName;
            this.Sn = sn;
            this.Mac = mac;
            this.CurrentVersion = version;
        }

        /// <summary>
        /// Runs on the WPF dispatcher so the brush can be replaced from background threads.
        /// </summary>
        public void UpdateVersionAndGetBrush()
        {
            this.WPFDispatcherInvoke(() =>
            {
                // An empty target or a literal "-" means no target is known; this check comes
                // first, so neither case is compared against the current version.
                if (string.IsNullOrEmpty(TargetVersion) || TargetVersion.Equals("-", StringComparison.OrdinalIgnoreCase))
                {
                    VersionColorBrush = new SolidColorBrush(Color.FromRgb(200, 200, 200));
                }
                else if (CurrentVersion.Equals(TargetVersion, StringComparison.OrdinalIgnoreCase))
                {
                    // Matching ignores case, so "v1.2" and "V1.2" count as equal.
                    VersionColorBrush = new SolidColorBrush(Color.FromRgb(57, 227, 101));
                }
                else
                {
                    VersionColorBrush = new SolidColorBrush(Color.FromRgb(255, 92, 92));
                }
            });
        }

        /// <summary>
        /// Meant to be subscribed to a test-result event and stores the event's value as this
        /// device's result.
        /// </summary>
        public void UutControler_TestResultChanged(object sender, GenericEventArgs<TestResult> e)
        {
            this.TestResult = e.Value;
        }

        public DelegateCommand StartCmd
        {
            get
            {
                Action executeDelegateParameter = () =>
                {
                    // Queued asynchronously, so Execute returns before the browser is launched.
                    this.WPFDispatcherBeginInvoke(() =>
                    {
                        System.Diagnostics.Process.Start(@"http://" + IP);
                    });
                };
                Func<bool> canExecuteDelegateParameter = () =>
                {
                    return true;
                };
                // Each read of StartCmd builds a new command object, and it can always execute.
                return new DelegateCommand(executeDelegateParameter, canExecuteDelegateParameter);
            }
        }
    }
}
