namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// PlatformInput.SaveSubItem 的结果值：0 成功，1 失败
    /// </summary>
    public enum LogResult
    {
        SUCCESS = 0,
        FAIL = 1,
    }
}
