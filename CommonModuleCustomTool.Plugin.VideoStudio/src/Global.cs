/*
 * Holds the video test plugin's settings and shared objects in one object reached through the
 * static Instance, which ReNew replaces with a fresh default copy. Player objects raise and lower
 * RealPlayCount as their streams start and stop, and they index VideoControlModelList by UUT
 * number minus one. Setting VideoControlModelSource empties TestStandardList. Setting FileName
 * broadcasts the name on a messenger channel tied to MagnetID.
 */
using CommonModuleCustomTool.Plugin.VideoStudio.Functions;
using CommonModuleCustomTool.Plugin.VideoStudio.Model;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using Torrolor.LANVATRA.Frame.WinFormControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using System.Linq.Expressions;

namespace CommonModuleCustomTool.Plugin.VideoStudio
{
    public class Global : VELNEVIOViewModelBase
    {
        public const string strExpectChar = "warm backup";
        /// <summary>
        /// Code that kept a reference to the old Instance keeps using it; only later reads of
        /// Instance see the new defaults.
        /// </summary>
        public static void ReNew()
        {
            Instance = new Global();
        }

        public string Username { get; set; } = "admin";

        public string Password { get; set; } = "<device-password>";

        public int iLoopTestNum = 3;

        public bool IsRealPlay = true;

        public int UUTNumber { get; set; } = 2;

        public string TPSName { get; set; } = string.Empty;

        /// <summary>
        /// 测试类型，COA/FQC/Build CM
        /// </summary>
        public string TestType { get; set; } = string.Empty;

        /// <summary>
        /// 是否红外产品，在COA/FQC/Build CM测试模式下使用
        /// </summary>
        public string IsTestIR { get; set; } = string.Empty;

        /// <summary>
        /// 同SESD预定义名称保持一致
        /// </summary>
        public string BarcodeVaildationFail { get; } = "BarcodeVaildationFail";

        /// <summary>
        /// Camera页面需要烧写后的所有sn
        /// </summary>
        public List<TestUnit> TestUnitsRead { get; set; } = new List<TestUnit>();

        public List<WinformPictureBox> Controls { get; set; } = new List<WinformPictureBox>();

        #region property
        public ObservableCollection<KeyValueModel> TestStandardList { get; set; } = new ObservableCollection<KeyValueModel>();

        public List<ObservableCollection<KeyValueModel>> TipsList { get; set; } = new List<ObservableCollection<KeyValueModel>>();

        /// <summary>
        /// VideoPlayerBL indexes this by UUT number minus one, so UUT 1 uses element 0 and the list
        /// needs an entry for every UUT in use.
        /// </summary>
        public ObservableCollection<VideoControlModel> VideoControlModelList { get; set; } = new ObservableCollection<VideoControlModel>();

        public List<VideoPlayerBL> VideoPlayerBLList { get; set; } = new List<VideoPlayerBL>();
        #endregion

        public Global()
        {
            
            // Starts from an empty list and adds four separate empty collections, so TipsList[0]
            // to TipsList[3] are usable right after construction.
            TipsList.Clear();
            TipsList.Add(new ObservableCollection<KeyValueModel>());
            TipsList.Add(new ObservableCollection<KeyValueModel>());
            TipsList.Add(new ObservableCollection<KeyValueModel>());
            TipsList.Add(new ObservableCollection<KeyValueModel>());
        }

        /// <summary>
        /// Created when the type is first used; the setter is private, so ReNew is the only way to
        /// swap it.
        /// </summary>
        public static Global Instance { get; private set; } = new Global();

        public ATSOutputControl ATSOutputControl { get; set; }
        public string PCIP { get; set; }
        public string DevIP_Fixed { get; set; }
        public string MagnetID { get; set; }

        public IPCSDKControl IPCSDKControl { get; set; }
        public IPCControler IPCControler { get; set; }

        /// <summary>
        /// VideoPlayerBL calls Reset on this with the UUT number after repeated ping failures, so
        /// it must be set before players run.
        /// </summary>
        public LocalDeviceManagement deviceManagement { get; set; }
        public VideoPlayerBL VideoPlayerBL { get; set; }

        public ATSOutputControl atsOutputControl { get; set; }

        public bool IsRunning { get; set; }

        public string layoutFloat = "NO";
        private int _RealPlayCount;
        //实际点亮的个数
        public int RealPlayCount
        {
            get { return _RealPlayCount; }
            set
            {
                // Clamps at zero: a decrement from 0, which would give -1, stores 0, so the count
                // never goes negative.
                if (value < 0)
                {
                    value = 0;
                }
                _RealPlayCount = value;
            }
        }

        public bool IsTestICR { get; set; }

        public bool IsTestAudio { get; set; }

        public bool IsTestWiFi { get; set; }

        public bool IsTestPTZ { get; set; }

        public VideoControlModel VideoControlModelSource
        {
            get
            {
                return GetValue(() => VideoControlModelSource);
            }
            set
            {
                // TestStandardList is cleared on every assignment, including one that sets the
                // same model again.
                SetValue(() => VideoControlModelSource, value);
                TestStandardList.Clear();
            }
        }

        public SysInfoModel SysInfoModel = new SysInfoModel();

        //此次测试产品类型
        public string TestTarget { get; set; }

        public bool IsOpenLaser { get; set; }
        /// <summary>
        /// 激光测距修正后的读数（JudgeDistanceDialog 订阅）
        /// </summary>
        public event EventHandler<double> LaserCorrectedValueChanged;
        public double TargetDist { get; set; }
        public bool TestWithoutLaser { get; set; }

        public bool IsHaveModelIN = false;

        private string _FileName = string.Empty;
        public string FileName
        {
            get { return _FileName; }
            set
            {
                _FileName = value;
                // The message goes out on each assignment, an unchanged value included. With
                // MagnetID "M1" the token is "EditStateChanged_M1", so only listeners registered
                // for that magnet receive it.
                Messenger.Default.Send(_FileName, "EditStateChanged_" + MagnetID);
            }
        }
    }

}
