/*
 * Defines the states a test unit can report, with many alternative names for the same states, and
 * a model that groups one unit's identity, connection settings and button handlers.
 */
using System.Windows;
using Torrolor.LANVATRA.Frame.Models;

namespace Torrolor.LANVATRA.Frame.PluginModels
{
    /// <summary>
    /// 测试结果枚举
    /// </summary>
    public enum TestResult
    {
        /// <summary>
        /// 未测试
        /// </summary>
        UnStart,
        /// <summary>
        /// 测试通过
        /// </summary>
        Pass,
        /// <summary>
        /// 测试失败
        /// </summary>
        Fail,
        /// <summary>
        /// 测试中
        /// </summary>
        Testing,
        /// <summary>
        /// 测试中止
        /// </summary>
        Abort,
        /// <summary>
        /// 初始化中
        /// </summary>
        Initializing,
        /// <summary>
        /// 结束中
        /// </summary>
        Finishing,
        /// <summary>
        /// 禁用（不可用）
        /// </summary>
        Disable,

        // 调用方的其它写法（别名）
        Default = UnStart,
        /// <summary>
        /// These aliases share the numeric values of the states above, so None == UnStart and
        /// Enum.Parse accepts them. Formatting a shared value may print any one of its names.
        /// </summary>
        None = UnStart,
        Idle = UnStart,
        Init = UnStart,
        Untested = UnStart,
        UnTest = UnStart,
        Normal = UnStart,
        PASS = Pass,
        Passed = Pass,
        PASSED = Pass,
        Success = Pass,
        FAIL = Fail,
        Failed = Fail,
        FAILED = Fail,
        Running = Testing,
        Working = Testing,
        UserChoose = Testing,
        STOPED = Abort,
        Completed = Finishing
    }

    public class UutItemControlModel
    {
        public int Id { get; set; }

        public string Ip { get; set; }

        /// <summary>
        /// The click handlers are plain delegate properties and stay null unless they are assigned,
        /// so check them for null before invoking.
        /// </summary>
        public RoutedEventHandler RunBtnClick { get; set; }

        public RoutedEventHandler StopBtnClick { get; set; }

        public RoutedEventHandler ModifyBtnClick { get; set; }

        public bool CreateWinfromControl { get; set; }

        /// <summary>
        /// Defaults to -1 instead of int's default of 0.
        /// </summary>
        public int Com { get; set; } = -1;
    }
}
