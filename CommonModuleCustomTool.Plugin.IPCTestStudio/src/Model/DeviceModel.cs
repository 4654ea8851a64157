/*
 * Holds bindable state for one network device: address, identity, versions, status and test
 * result, mostly stored through GetValue and SetValue so bindings see changes. Setting either
 * version recolors VersionColorBrush. Two commands act on the device. One opens its web page. The
 * other checks that the device is reachable, derives an activation code from the serial number,
 * prints, and then clears the shared device list.
 */
using System;
using System.Windows.Media;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.Model;

public class DeviceModel : VELNEVIOViewModelBase
{
	public string MagnetID { get; protected set; }

	/// <summary>
	/// Looked up again from InjectHelper on every access, keyed by MagnetID; the parameterless
	/// constructor never sets MagnetID.
	/// </summary>
	public FunctionHelper FunctionHelperInstance => InjectHelper.GetInstance<FunctionHelper>(MagnetID);

	public Global GlobalInstance => InjectHelper.GetInstance<Global>(MagnetID);

	public event EventHandler<bool> CheckedChanged;

	public bool IsChecked
	{
		get
		{
			return GetValue(() => IsChecked);
		}
		set
		{
			SetValue(() => IsChecked, value);
			// Raised on every assignment, even when the value is unchanged.
			CheckedChanged?.Invoke(this, value);
		}
	}

	public int Id { get; set; }

	public string IP
	{
		get
		{
			return GetValue(() => IP);
		}
		set
		{
			SetValue(() => IP, value);
		}
	}

	public int Port { get; set; }

	public string DeviceName
	{
		get
		{
			return GetValue(() => DeviceName);
		}
		set
		{
			SetValue(() => DeviceName, value);
		}
	}

	public string Sn { get; set; }

	public string Mac { get; set; }

	public string Remarks
	{
		get
		{
			return GetValue(() => Remarks);
		}
		set
		{
			SetValue(() => Remarks, value);
		}
	}

	public string CurrentVersion
	{
		get
		{
			return GetValue(() => CurrentVersion);
		}
		set
		{
			SetValue(() => CurrentVersion, value);
			UpdateVersionAndGetBrush();
		}
	}

	public string TargetVersion
	{
		get
		{
			return GetValue(() => TargetVersion);
		}
		set
		{
			SetValue(() => TargetVersion, value);
			UpdateVersionAndGetBrush();
		}
	}

	public SolidColorBrush VersionColorBrush
	{
		get
		{
			return GetValue<SolidColorBrush>(() => VersionColorBrush);
		}
		set
		{
			SetValue<SolidColorBrush>(() => VersionColorBrush, value);
		}
	}

	public string Status
	{
		get
		{
			return GetValue(() => Status);
		}
		set
		{
			SetValue(() => Status, value);
		}
	}

	public Torrolor.LANVATRA.Frame.PluginModels.TestResult TestResult
	{
		get
		{
			return GetValue(() => TestResult);
		}
		set
		{
			SetValue(() => TestResult, value);
		}
	}

	public DeviceModel(string magnetID, string ip, int port, string deviceName, string sn, string mac, string version)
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
	/// The first recolor sees no target and picks grey; the second compares the two placeholder
	/// texts, which differ, so the brush ends red.
	/// </summary>
	public DeviceModel()
	{
		VersionColorBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 200, 200));
		CurrentVersion = "未知版本";
		TargetVersion = "未输入";
	}

	/// <summary>
	/// Picks the brush inside WPFDispatcherInvoke. It is grey when the target is null, empty or "-"
	/// in any case, and green when CurrentVersion equals TargetVersion ignoring case, as with
	/// "v1.2" and "V1.2". Otherwise it is red.
	/// </summary>
	public void UpdateVersionAndGetBrush()
	{
		this.WPFDispatcherInvoke(delegate
		{
			if (string.IsNullOrEmpty(TargetVersion) || TargetVersion.Equals("-", StringComparison.OrdinalIgnoreCase))
			{
				VersionColorBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(200, 200, 200));
			}
			else if (CurrentVersion.Equals(TargetVersion, StringComparison.OrdinalIgnoreCase))
			{
				VersionColorBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(57, 227, 101));
			}
			else
			{
				VersionColorBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(byte.MaxValue, 92, 92));
			}
		});
	}

	public void UutControler_TestResultChanged(object sender, GenericEventArgs<Torrolor.LANVATRA.Frame.PluginModels.TestResult> e)
	{
		TestResult = e.Value;
	}

	public DelegateCommand StartCmd => new DelegateCommand(delegate
	{
		this.WPFDispatcherBeginInvoke(delegate
		{
			System.Diagnostics.Process.Start("http://" + IP);
		});
	}, () => true);

	public DelegateCommand PrintCmd => new DelegateCommand(delegate
	{
		if (!PingHelper.PingTest(IP, 200))
		{
			MessageLightDialog.ShowError("设备连接异常，请重新搜索！", "提示", System.Windows.MessageBoxButton.OK, false);
		}
		else
		{
			string activeCode = GetActiveCode(Sn);
			if (activeCode.Equals("ErrorActiveCode"))
			{
				MessageLightDialog.ShowError("设备激活码计算异常", "提示", System.Windows.MessageBoxButton.OK, false);
			}
			else if (FunctionHelperInstance.Print(Sn, Mac, activeCode, DeviceName))
			{
				// A successful print empties the whole shared DeviceList on the dispatcher, this
				// device included, so the list must be filled by a new search.
				this.WPFDispatcherInvoke(delegate
				{
					GlobalInstance.DeviceList.Clear();
				});
			}
		}
	}, () => true);

	/// <summary>
	/// Concatenates fixed slices: sn characters 10 and 14, characters 11–12 read as a decimal
	/// number and written as two hex digits ("12" becomes "0C"), character 13, then hash slices
	/// 16(3), 8(8), 2(4) and 25(5). sn needs at least 15 characters and a numeric 11–12, or
	/// Substring or Convert throw.
	/// </summary>
	public string GetActiveCode(string sn)
	{
		string hash = Singleton<CommonFunctionHelper>.Instance.GetMd5ForString(sn).ToUpper();
		string snHead = sn.Substring(10, 1) + sn.Substring(14, 1);
		string snHex = Convert.ToInt32(sn.Substring(11, 2)).ToString("X2");
		string snMiddle = sn.Substring(13, 1);
		string hashPart1 = hash.Substring(16, 3);
		string hashPart2 = hash.Substring(8, 8);
		string hashPart3 = hash.Substring(2, 4);
		string hashPart4 = hash.Substring(25, 5);
		string code = snHead + snHex + snMiddle + hashPart1 + hashPart2 + hashPart3 + hashPart4;
		// The pieces give 2+2+1+3+8+4+5 = 25. A different length, such as "-1" at 11–12 turning
		// into "FFFFFFFF", returns the sentinel that PrintCmd checks.
		if (code.Length != 25)
		{
			return "ErrorActiveCode";
		}
		return code;
	}
}
