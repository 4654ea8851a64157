using Torrolor.LANVATRA.Frame.PluginModels;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// 测试步骤状态：视频测试项结果的另一种写法（TestStep.Status.PASS 等），与 TestResult 同值。
    /// </summary>
    public static class TestStep
    {
        /// <summary>
        /// Each constant equals its TestResult value, so TestStep.Status.PASS and TestResult.Pass
        /// are interchangeable in comparisons and switches.
        /// </summary>
        public static class Status
        {
            public const TestResult NULL = TestResult.Testing; // 尚无结果：测试项执行中（016 热键只在此时生效）
            public const TestResult PASS = TestResult.Pass;
            public const TestResult FAIL = TestResult.Fail;
        }
    }
}
