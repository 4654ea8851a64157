namespace Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation
{
    /// <summary>
    /// 测试记录所处的工序（TFtResult1.WORKING_PROCEDURE）：开始时写入 TestStart，结束时改写为 TestEnd；
    /// 记录查看只列出已结束（值为 1）的记录。
    /// </summary>
    public enum WorkingProcedure
    {
        TestStart = 0,
        TestEnd = 1
    }

    /// <summary>
    /// 子项结果（SaveSubItem 的 nIsSuccess，存入 TFtResult3.RESULT）：0 为通过，1 为失败。
    /// </summary>
    public enum ResultType
    {
        Normal = 0,
        Error = 1
    }

    /// <summary>
    /// 子项结果文字（SaveSubItem 的第四个参数，存为 TFtResult3 的值列）。
    /// </summary>
    public enum SubItemTestResult
    {
        FAIL
    }
}
