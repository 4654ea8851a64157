/*
 * Builds the button strip on the `sys` panel for one of three screens (execution, configuration,
 * diagnosis) and binds each button to a DelegateCommand on this control. The shared helpers
 * FunctionHelper, GlobalUnit and Global are resolved per MagnetID on every property read, so one
 * of the init methods must set MagnetID before any command runs. The start command loads or seeds
 * the stored settings, pings the configured PC IP, and then opens the target-number and search
 * dialogs. The diagnosis commands set check marks on the shared device list and start or stop a
 * background ping loop governed by pingFlag.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using NVRModuleCustomTool.Plugin.TestStudio.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using static Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.Frame.Models;

namespace NVRModuleCustomTool.Plugin.TestStudio
{
	/// <summary>
	/// ControlCenter.xaml 的交互逻辑
	/// </summary>
	public partial class ControlCenter : UserControl, IUCFControl
	{                           

		/// <summary>
		/// 魔方的PID
		/// </summary>
		public string MagnetID { get; set; }
               
		NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;

		/// <summary>
		/// Device object taken from the SDKV3 controller in the constructor, after the SDK has been
		/// initiated.
		/// </summary>
		IIPCDevice device;
		/// <summary>
		/// 功能函数辅助类
		/// </summary>
		public FunctionHelper FunctionHelperInstance
		{
			get
			{
				// A fresh lookup on every read, keyed by MagnetID, so the instance follows
				// whatever ID the last init call stored.
				return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
			}
		}
		/// <summary>
		/// 全局函数
		/// </summary>
		public GlobalUnit GlobalFunction
		{
			get
			{
				return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
			}
		}
		/// <summary>
		/// 全局数据类
		/// </summary>
		public NVRModuleCustomTool.Plugin.TestStudio.Functions.Global GlobalInstance
		{
			get
			{
				return InjectHelper.GetInstance<NVRModuleCustomTool.Plugin.TestStudio.Functions.Global>(MagnetID);
			}
		}

		/// <summary>
		/// Set by StartPingCommand and cleared by StopPingCommand; the background loop and both
		/// CanExecute predicates read it, so only one of Start/Stop Ping is enabled at a time.
		/// </summary>
		private bool pingFlag = false;

        /// <summary>
        /// 构造方法
        /// </summary>
		public ControlCenter()
		{
			InitializeComponent();
			// Lets the XAML bind directly to this control's own properties.
			DataContext = this;
			DeviceController api = new DeviceController(ApiType.SDKV3);
			ISDKControl sdk = api.GetSDKControl();
			// The SDK is initiated before the device object is fetched from the same controller.
			sdk.SDK_Initiate();
			device = api.GetIPCDevice();
		}

       /// <summary>
       /// 加载执行界面按钮组
       /// </summary>
       /// <param name="magnetID"></param>
		public void BasicControlInit(string magnetID)
		{
			// Must come first, because GlobalFunction below resolves its instance by this ID.
			MagnetID = magnetID;
			// Hides the panel's built-in log and init buttons so only the buttons appended here
			// are shown.
			sys.LogButtonVisibility = System.Windows.Visibility.Collapsed;
			sys.SysInitButtonVisibility = System.Windows.Visibility.Collapsed;
			PictrueButton SysInit = new PictrueButton();
			SysInit.ImagePath = "/NVRModuleCustomTool.Plugin.TestStudio;component/Resources/One.png";
			SysInit.Content = "准备";
			// Start's CanExecute requires GlobalFunction.IsSysInit, so this shared command sits
			// ahead of Start in the strip.
			SysInit.Command = GlobalFunction.SysInit;
			sys.AppendButtons(SysInit);
			PictrueButton Start = new PictrueButton();
			Start.ImagePath = "/NVRModuleCustomTool.Plugin.TestStudio;component/Resources/Two.png";
			Start.Content = "执行";
			Start.Command = StartCommand;
			sys.AppendButtons(Start);
		}

        /// <summary>
        /// 加载配置界面按钮组
        /// </summary>
        /// <param name="magnetID"></param>
        public void SysControlInit(string magnetID)
        {
            this.MagnetID = magnetID;
			sys.LogButtonVisibility = System.Windows.Visibility.Collapsed;
			sys.SysInitButtonVisibility = System.Windows.Visibility.Collapsed;
			PictrueButton SysConfig = new PictrueButton();
			SysConfig.ImagePath = "/NVRModuleCustomTool.Plugin.TestStudio;component/Resources/Setting.png";
			SysConfig.Content = "系统配置";
			SysConfig.Command = ConfigCommand;
			sys.AppendButtons(SysConfig);
			PictrueButton ViewLog = new PictrueButton();
			ViewLog.ImagePath = "/Torrolor.LANVATRA.Frame.UserControls;component/Resources/BtnLog.png";
			ViewLog.Content = "测试记录";
			ViewLog.Command = ViewLogCommand;
			sys.AppendButtons(ViewLog);
			PictrueButton SysHelp = new PictrueButton();
			SysHelp.ImagePath = "/NVRModuleCustomTool.Plugin.TestStudio;component/Resources/Help.png";
			SysHelp.Content = "快速入门";
			SysHelp.Command = HelpCommand;
			sys.AppendButtons(SysHelp);
        }

        /// <summary>
        /// 加载诊断界面按钮组
        /// </summary>
        /// <param name="magnetID"></param>
        public void DebugControlInit(string magnetID)
        {
            this.MagnetID = magnetID;
			sys.LogButtonVisibility = System.Windows.Visibility.Collapsed;
			sys.SysInitButtonVisibility = System.Windows.Visibility.Collapsed;
			// One Thickness is shared by all five buttons, giving each a left margin of 3.
			var Thickness = new System.Windows.Thickness(3, 0, 0, 0);
			PictrueButton Check = new PictrueButton();
			Check.ImagePath = "/NVRModuleCustomTool.Plugin.TestStudio;component/Resources/CheckPass.png";
			Check.Content = "批量勾选成功";
			Check.Command = CheckPassCommand;
			Check.Margin = Thickness;
			sys.AppendButtons(Check);
			PictrueButton CheckFail = new PictrueButton();
			CheckFail.ImagePath = "/NVRModuleCustomTool.Plugin.TestStudio;component/Resources/CheckFail.png";
			CheckFail.Content = "批量勾选失败";
			CheckFail.Command = CheckFailCommand;
			CheckFail.Margin = Thickness;
			sys.AppendButtons(CheckFail);
			PictrueButton UnCheck = new PictrueButton();
			UnCheck.ImagePath = "/NVRModuleCustomTool.Plugin.TestStudio;component/Resources/UnCheck.png";
			UnCheck.Content = "清除勾选";
			UnCheck.Command = UnCheckCommand;
			UnCheck.Margin = Thickness;
			sys.AppendButtons(UnCheck);
			PictrueButton StartPing = new PictrueButton();
			StartPing.ImagePath = "/NVRModuleCustomTool.Plugin.TestStudio;component/Resources/Ping.png";
			StartPing.Content = "开始Ping勾选设备";
			StartPing.Command = StartPingCommand;
			StartPing.Margin = Thickness;
			sys.AppendButtons(StartPing);
			PictrueButton StopPing = new PictrueButton();
			StopPing.ImagePath = "/NVRModuleCustomTool.Plugin.TestStudio;component/Resources/StopPing.png";
			StopPing.Content = "停止Ping";
			StopPing.Command = StopPingCommand;
			StopPing.Margin = Thickness;
			sys.AppendButtons(StopPing);
        }

		/// <summary>
		/// 开始测试命令
		/// </summary>
		public DelegateCommand StartCommand
		{
			get
			{
				// Every read of the property builds a new command instance.
				return new DelegateCommand(() =>
				{
					var SCount = 0;
					var viewid = "CMGodData";
					// The key includes MagnetID, so each module keeps its own settings under the
					// "CMGodData" view.
					var listid = "ConfigDialog" + MagnetID;
					if (LocalDataManager.CheckLocalData(viewid, listid))
					{
						var providerlist = LocalDataManager.FetchData<List<CommonInputResult>>(viewid, listid);
						// A key missing from the stored list leaves the current Global value
						// unchanged.
						var firstItem = providerlist.Where(x => x.Key.Equals("计算机IP")).FirstOrDefault();
						if (firstItem != null) GlobalInstance.PCIP = firstItem.Value;
						var secondItem = providerlist.Where(x => x.Key.Equals("异常设备提示")).FirstOrDefault();
						if (secondItem != null) GlobalInstance.TipStyle = secondItem.Value;
					}
					else
					{
						// On first run, defaults are assigned and stored, so later runs read them
						// back through the branch above.
						GlobalInstance.PCIP = "192.168.1.2";
						GlobalInstance.TipStyle = "搜索完成后提示";
						List<CommonInputResult> list = new List<CommonInputResult>();
						list.Add(new CommonInputResult() { Key = "计算机IP", Value = GlobalInstance.PCIP });
						list.Add(new CommonInputResult() { Key = "异常设备提示", Value = GlobalInstance.TipStyle });
						LocalDataManager.StoreData<List<CommonInputResult>>(viewid, listid, list);
					}
					// Up to two ping attempts. Break leaves SCount at the attempt that succeeded;
					// for example, a failed first ping and a successful second leave SCount at 1.
					// Only two failures reach 2.
					for (SCount = 0; SCount < 2; SCount++)
					{
						var result = PingHelper.PingTest(GlobalInstance.PCIP, 200);
						if (result)
						{
							break;
						}
					}
					if (SCount == 2)
					{
						// The PC IP could not be reached, so the run stops and the user is pointed
						// to the configuration.
						MessageLightDialog.ShowTip("请点击【配置】按钮确认客户端IP是否正确!", "提示", MessageBoxButton.OK, false);
						return;
					}
					var tnID = FunctionHelperInstance.TargetNumberInputDialog(MagnetID);
					// A false Item1 from the input dialog ends the command before the search
					// dialog opens.
					if (!tnID.Item1) return;
					var dialog = new SearchDialog(MagnetID);
					// A false dialog result ends the command here.
					if (!dialog.ShowDialog().Value)
					{
						return;
					}
				}, () =>
				{
					// Enabled only after system init and while no test is running.
					return !GlobalFunction.IsTestRunning && GlobalFunction.IsSysInit;
				});
			}
		}

		/// <summary>
		/// 系统配置命令
		/// </summary>
		public DelegateCommand ConfigCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					var config = FunctionHelperInstance.ConfigDialog(MagnetID);
					if (!config.Item1)
					{
						return;
					}
				}, () =>
				{
					return true;
				});
			}
		}

		/// <summary>
		/// 帮助命令
		/// </summary>
		public DelegateCommand HelpCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					var tip = "首次使用，请点击【系统配置】确认参数\n" +
					"组网：计算机——路由器——交换机——设备。\n" +
					"特别说明：请确认防火墙已经关闭！！";
					MessageLightDialog.ShowTip(tip, "提示", MessageBoxButton.OK, false);
				}, () =>
				{
					return true;
				});
			}
		}

		/// <summary>
		/// 查看测试记录
		/// </summary>
		public DelegateCommand ViewLogCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					// The record viewer is opened with the TPSName held by GlobalUnit.
					var dialog = new RecordViewerDialog(GlobalFunction.TPSName);
					dialog.ShowDialog();
				}, () =>
				{
					return true;
				});
			}
		}


		/// <summary>
		/// 批量勾选成功
		/// </summary>
		public DelegateCommand CheckPassCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					// Replaces the selection rather than adding to it: every device is set, so any
					// device that did not pass is unchecked.
					GlobalInstance.DeviceList.ForEach(x => x.IsChecked = x.TestResult == TestResult.PASS ? true : false);
				}, () =>
				{
					return true;
				});
			}
		}

		/// <summary>
		/// 批量勾选失败
		/// </summary>
		public DelegateCommand CheckFailCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					// Same as the pass selection, but marks only FAIL results and unchecks all
					// other devices.
					GlobalInstance.DeviceList.ForEach(x => x.IsChecked = x.TestResult == TestResult.FAIL ? true : false);
				}, () =>
				{
					return true;
				});
			}
		}

		/// <summary>
		/// 清除勾选
		/// </summary>
		public DelegateCommand UnCheckCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					// Clears every check mark, so the ping loop's next round pings nothing.
					GlobalInstance.DeviceList.ForEach(x => x.IsChecked = false);
				}, () =>
				{
					return true;
				});
			}
		}

		/// <summary>
		/// 开始Ping已勾选设备
		/// </summary>
		public DelegateCommand StartPingCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					// The flag is set before the task starts, so the loop's first test sees true
					// and this command's CanExecute turns false.
					pingFlag = true;
					Task.Factory.StartNew(() =>
					{
						while (pingFlag)
						{
							// DeviceList is copied on the UI thread, where a search clears or
							// refills it, and the copy is enumerated here. The list is read again
							// on every pass, so the next round picks up newly checked devices.
							List<DeviceModel> pingList = null;
							this.WPFDispatcherInvoke(() => { pingList = GlobalInstance.DeviceList.ToList(); });
							foreach (var item in pingList)
							{
								// Unchecked devices are skipped, and the ping result is discarded,
								// so a round is only as long as the checked pings take.
								if (item.IsChecked)
									PingHelper.PingTest(item.IP, 500);
							}
							// Pause between rounds; the while test runs only after a full round
							// plus this sleep, so a stop request waits for the current round to
							// finish.
							System.Threading.Thread.Sleep(300);
						}
					});
				}, () =>
				{
					return !pingFlag;
				});
			}
		}

		/// <summary>
		/// 停止Ping
		/// </summary>
		public DelegateCommand StopPingCommand
		{
			get
			{
				return new DelegateCommand(() =>
				{
					// The task is not cancelled at once; the loop sees false at its next while
					// test and ends.
					pingFlag = false;
				}, () =>
				{
					// Enabled only while the ping loop is flagged to run.
					return pingFlag;
				});
			}
		}
	}
}
