using Torrolor.LANVATRA.ATS.Model;

namespace Torrolor.LANVATRA.ATS.Factory
{
    /// <summary>
    /// 创建MAC写入测试单元
    /// </summary>
    public interface IMacFactory
    {
        /// <summary>
        /// Returns the IMac unit whose MacTestFun writes and checks the MAC.
        /// </summary>
        IMac CreateMac();
    }
}
