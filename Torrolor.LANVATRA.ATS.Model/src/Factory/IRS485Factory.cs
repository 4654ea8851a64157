using Torrolor.LANVATRA.ATS.Model;

namespace Torrolor.LANVATRA.ATS.Factory
{
    /// <summary>
    /// 创建RS485测试单元
    /// </summary>
    public interface IRS485Factory
    {
        /// <summary>
        /// Returns the IRS485 unit that the RS485 test step runs.
        /// </summary>
        IRS485 CreateRS485();
    }
}
