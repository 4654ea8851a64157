using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// Format checks return ResultCommonModel rather than throwing, so callers must inspect the
    /// result.
    /// </summary>
    public interface ICommonRule
    {
        /// <summary>
        /// 方法描述：检查Mac格式正确性。
        /// </summary>
        /// <param name="mac">Mac地址</param>
        /// <param name="macHead">Mac头码</param>
        /// <returns></returns>
        ResultCommonModel GetMacAvailable(string mac, string macHead);

        /// <summary>
        /// 方法描述：检查ActiveCode格式正确性。
        /// </summary>
        /// <param name="activeCode"></param>
        /// <returns></returns>
        ResultCommonModel GetActiveCodeAvailable(string activeCode);

        /// <summary>
        /// 方法描述：检测SFC传回的指令集合是否存在缺失项。
        /// </summary>
        /// <param name="taskCode">any value.</param>
        /// <returns></returns>
        ResultCommonModel GetMissCommand(string taskCode);
    }
}
