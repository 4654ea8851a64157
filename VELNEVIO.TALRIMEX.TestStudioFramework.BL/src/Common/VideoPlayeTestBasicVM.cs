using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using Torrolor.LANVATRA.Frame.WinFormControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// 视频播放测试中一个UUT的数据：设备控制、测试项列表，按顺序执行测试项（失败即停），结束后交给 TestFinishFunc
    /// </summary>
    public abstract class VideoPlayeTestBasicVM : VELNEVIOViewModelBase
    {
        /// <summary>
        /// Volatile because AbortTest writes it on the caller's thread while RunTestUnits reads it
        /// on the task thread.
        /// </summary>
        private volatile bool abortFlag;

        protected VideoPlayeTestBasicVM(int id, string ip, string magnetId)
        {
            UUTID = id;
            IPAdress = ip;
            MagnetId = magnetId;
            IPCControler = new IPCControler(magnetId, ip, ApiType.SDKV3);
        }

        /// <summary>
        /// UUT编号（从1开始）
        /// </summary>
        public int UUTID { get; private set; }

        public string MagnetId { get; protected set; }

        public string IPAdress
        {
            get { return GetValue(() => IPAdress); }
            private set { SetValue(() => IPAdress, value); }
        }

        public IPCControler IPCControler { get; private set; }

        /// <summary>
        /// 视频控件
        /// </summary>
        public WinformPictureBox Control { get; protected set; }

        public ObservableCollection<VideoPlayerBaseTestUnit> TestUnits { get; } = new ObservableCollection<VideoPlayerBaseTestUnit>();

        /// <summary>
        /// 正在执行的测试项
        /// </summary>
        public VideoPlayerBaseTestUnit NowTestUnit
        {
            get { return GetValue(() => NowTestUnit); }
            private set { SetValue(() => NowTestUnit, value); }
        }

        public bool IsTestFinished
        {
            get { return GetValue(() => IsTestFinished); }
            private set { SetValue(() => IsTestFinished, value); }
        }

        public TestResult TestResult
        {
            get { return GetValue(() => TestResult); }
            private set { SetValue(() => TestResult, value); }
        }

        /// <summary>
        /// 更换设备地址
        /// </summary>
        public void ResetIP(string ip)
        {
            IPAdress = ip;
            // Both the bound address and the controller's address change, so later requests go to
            // the new device.
            IPCControler.IP = ip;
        }

        public void ClearTestUnits()
        {
            // Changes to the bound collection go through the WPF dispatcher. Do not change
            // TestUnits during a run, because RunTestUnits enumerates it on another thread and its
            // foreach throws on a change.
            this.WPFDispatcherInvoke(() => TestUnits.Clear());
        }

        public void AddTestUnit(VideoPlayerBaseTestUnit testUnit)
        {
            this.WPFDispatcherInvoke(() => TestUnits.Add(testUnit));
        }

        /// <summary>
        /// 在后台按顺序执行全部测试项
        /// </summary>
        public void StartTest()
        {
            // State is reset before the task starts, so bindings show Testing at once. StartTest
            // returns without waiting for the units.
            abortFlag = false;
            IsTestFinished = false;
            TestResult = TestResult.Testing;
            Task.Factory.StartNew(RunTestUnits);
        }

        /// <summary>
        /// 中止测试：正在等待判定的测试项按失败结束，后面的测试项不再执行
        /// </summary>
        public void AbortTest()
        {
            abortFlag = true;
            VideoPlayerBaseTestUnit now = NowTestUnit;
            // Setting Fail lets a unit waiting on the user's judgement finish. The abortFlag check
            // after ExcuteTest then stops the loop.
            if (now != null && !IsTestFinished)
                now.UserButtonResult = TestResult.Fail;
        }

        private void RunTestUnits()
        {
            TestBoardModel board = Singleton<TestBoardManager>.Instance.CreateTestBoardModel();
            // The board record carries the UUT's IP address in BarCode.
            board.BarCode = IPAdress;
            // An empty TestUnits list ends as Fail.
            bool result = TestUnits.Count > 0;
            foreach (VideoPlayerBaseTestUnit unit in TestUnits)
            {
                if (abortFlag)
                {
                    result = false;
                    break;
                }
                NowTestUnit = unit;
                UpdateTestStandard();
                // An abort during a unit fails the run even if that unit passed.
                if (!unit.ExcuteTest(board) || abortFlag)
                {
                    result = false;
                    break;
                }
            }
            // TestResult and IsTestFinished are set before TestFinishFunc runs. AfterTestPass runs
            // only on Pass.
            TestResult = result ? TestResult.Pass : TestResult.Fail;
            IsTestFinished = true;
            TestFinishFunc(result, board);
            if (result)
                AfterTestPass();
        }

        /// <summary>
        /// 测试结束处理（结果、板卡记录）
        /// </summary>
        public abstract bool TestFinishFunc(bool result, TestBoardModel testBoardModel);

        /// <summary>
        /// 当前测试项变化时刷新测试标准
        /// </summary>
        public virtual void UpdateTestStandard()
        {
        }

        /// <summary>
        /// 测试通过后
        /// </summary>
        public virtual void AfterTestPass()
        {
        }
    }
}
