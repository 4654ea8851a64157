using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;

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
            // The new MagnetID hides the base member, so code reading it through a BaseTestUnit
            // reference does not see this value.
            MagnetID = magnetId;
            PlatFunctions = new PlatUIFunctions(magnetId);
            // 界面绑定这两个集合，测试项（如恢复出厂、条码校验）却在测试线程上清空它们：允许跨线程修改（在UI线程上登记）
            this.WPFDispatcherInvoke(() =>
            {
                // Each collection is its own lock, so code that locks on the collection is
                // serialized with the binding engine's access.
                BindingOperations.EnableCollectionSynchronization(Buttons, Buttons);
                BindingOperations.EnableCollectionSynchronization(TestButtons, TestButtons);
            });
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
            // The board and the reset state come before InitButtons and InitTestButtons, so the
            // buttons can read this run's board and a choice from the previous run never counts.
            testBoardModel = board;
            UserButtonResult = TestResult.Normal;
            ExcuteNow = false;
            InitButtons();
            InitTestButtons();
            return Start();
        }

        protected override bool TestFunc()
        {
            // Start 已把 TestResult 置为执行中：按钮命令的 CanExecute 须重新读取，否则要等到下一次键鼠输入
            this.WPFDispatcherBeginInvoke(CommandManager.InvalidateRequerySuggested);
            // FnFinishTest runs on both paths. It gets false when FnBeginTest fails, and FnStart
            // is then skipped; its return value is the item's result.
            if (!FnBeginTest())
                return FnFinishTest(false);
            return FnFinishTest(FnStart());
        }
    }
}
