using System;
using System.Collections.Generic;
using System.Linq;

namespace CommonModuleCustomTool.Plugin.Ageing.Functions
{
    /// <summary>
    /// 老化判定：按运行时间（搜索循环写入的"N分钟"）批量勾选成功/异常设备
    /// </summary>
    public static class RunTimeRule
    {
        /// <summary>
        /// 平均运行时间（分钟）。The total counts only devices that have an uptime, but the divisor
        /// is every device in the list. For example, uptimes of 120 and 100 plus one device without
        /// an uptime give 220 / 3 = 73. An empty list gives an average of 0 rather than dividing by
        /// zero.
        /// </summary>
        public static int Average(IList<string> runTimes)
        {
            int total = 0;
            foreach (var runTime in runTimes)
            {
                if (!string.IsNullOrEmpty(runTime))
                {
                    // RunTime must hold digits followed only by "分钟", as written by the search loop.
                    total += Convert.ToInt32(runTime.Replace("分钟", ""));
                }
            }
            return runTimes.Count == 0 ? 0 : total / runTimes.Count;
        }

        /// <summary>
        /// 是否正常。A device with no uptime yet is never a pass. A device counts as abnormal when it
        /// is more than exceptionTime minutes below the average. With an average of 100 and
        /// exceptionTime "30", a device at 69 is abnormal but one at 70 is not. exceptionTime must be
        /// an integer string, otherwise Convert throws.
        /// </summary>
        public static bool IsPass(string runTime, int average, string exceptionTime)
        {
            if (string.IsNullOrEmpty(runTime))
            {
                return false;
            }
            int minutes = Convert.ToInt32(runTime.Replace("分钟", ""));
            return average - minutes <= Convert.ToInt32(exceptionTime);
        }
    }
}
