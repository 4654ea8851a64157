using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.PluginModels;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// 视频播放测试的测试项基类：开始（FnBeginTest）→ 执行（FnStart，人工判定的项在此等待操作员的通过/失败）→ 结束（FnFinishTest）
    /// </summary>
    public abstract class VideoPlayerBaseTestUnit : BaseTestUnit
    {
        protected VideoPlayerBaseTestUnit() : this(string.Empty)
        {
        }

        protected VideoPlayerBaseTestUnit(string magnetId)
        {
            MagnetID = magnetId;
            PlatFunctions = new PlatUIFunctions(magnetId);
        }

        /// <summary>
        /// 所属界面的ID
        /// </summary>
        public new string MagnetID { get; private set; }

        /// <summary>
        /// 测试标准（提示）
        /// </summary>
        public ObservableCollection<KeyValueModel> TestStandard { get; set; } = new ObservableCollection<KeyValueModel>();

        /// <summary>
        /// 功能按钮
        /// </summary>
        public ObservableCollection<FrameworkElement> Buttons { get; } = new ObservableCollection<FrameworkElement>();

        /// <summary>
        /// 测试按钮
        /// </summary>
        public ObservableCollection<FrameworkElement> TestButtons { get; } = new ObservableCollection<FrameworkElement>();

        /// <summary>
        /// 是否需要截图
        /// </summary>
        public bool IsNeedSnap { get; set; }

        public string LocalSnapPath { get; set; }

        public string PictureGuid { get; set; }

        /// <summary>
        /// 正在处理一次操作（热键按下到抬起）
        /// </summary>
        public bool ExcuteNow
        {
            get { return GetValue(() => ExcuteNow); }
            set { SetValue(() => ExcuteNow, value); }
        }

        /// <summary>
        /// 操作员的判定：Normal 为尚未判定
        /// </summary>
        public TestResult UserButtonResult
        {
            get { return GetValue(() => UserButtonResult); }
            set { SetValue(() => UserButtonResult, value); }
        }

        /// <summary>
        /// 本次测试的板卡
        /// </summary>
        protected TestBoardModel testBoardModel;

        /// <summary>
        /// 操作员判定通过
        /// </summary>
        public ICommand CommondOK => new DelegateCommand(() => UserButtonResult = TestResult.Pass);

        /// <summary>
        /// 操作员判定失败
        /// </summary>
        public ICommand CommondFail => new DelegateCommand(() => UserButtonResult = TestResult.Fail);

        public abstract new VideoPlayerBaseTestUnit Clone();

        protected abstract bool FnBeginTest();

        protected abstract bool FnStart();

        protected abstract bool FnFinishTest(bool result);

        protected virtual void InitButtons()
        {
        }

        protected virtual void InitTestButtons()
        {
        }

        protected virtual void TestUnitRecordSave(bool result)
        {
        }

        /// <summary>
        /// 对给定板卡执行本测试项，返回结果
        /// </summary>
        public bool ExcuteTest(TestBoardModel board)
        {
            testBoardModel = board;
            UserButtonResult = TestResult.Normal;
            ExcuteNow = false;
            InitButtons();
            InitTestButtons();
            return Start();
        }

        protected override bool TestFunc()
        {
            if (!FnBeginTest())
                return FnFinishTest(false);
            return FnFinishTest(FnStart());
        }
    }
}
