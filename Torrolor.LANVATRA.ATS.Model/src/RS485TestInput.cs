namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// RS485测试 入参
    /// </summary>
    public class RS485TestInput
    {

    }
}
