using System;
using System.Text.RegularExpressions;
using Torrolor.LANVATRA.ATS.Model;
using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.ATS.Common
{
    /// <summary>
    /// SFC返回值的规则校验(MAC、激活码)
    /// </summary>
    public class CommonRule : ICommonRule
    {
        /// <summary>
        /// MAC为12位十六进制(不带分隔符)，且以Mac头码开头(头码为空时不校验头码)
        /// </summary>
        public ResultCommonModel GetMacAvailable(string mac, string macHead)
        {
            // The hex check ignores case, so "a1B2C3d4E5f6" passes, while a MAC written with
            // colons or dashes fails on length.
            if (string.IsNullOrEmpty(mac) || !Regex.IsMatch(mac, "^[0-9A-Fa-f]{12}$"))
            {
                return new ResultCommonModel(false, mac, string.Format("MAC格式不正确:{0}", mac));
            }
            // The head is compared case-insensitively, and a null or empty head accepts any valid
            // MAC.
            if (!string.IsNullOrEmpty(macHead) && !mac.StartsWith(macHead, StringComparison.OrdinalIgnoreCase))
            {
                return new ResultCommonModel(false, mac, string.Format("MAC头码不匹配:{0},头码{1}", mac, macHead));
            }
            return new ResultCommonModel(true, mac, "");
        }

        /// <summary>
        /// 激活码只含字母和数字
        /// </summary>
        public ResultCommonModel GetActiveCodeAvailable(string activeCode)
        {
            if (string.IsNullOrEmpty(activeCode) || !Regex.IsMatch(activeCode, "^[0-9A-Za-z]+$"))
            {
                return new ResultCommonModel(false, activeCode, string.Format("激活码格式不正确:{0}", activeCode));
            }
            return new ResultCommonModel(true, activeCode, "");
        }

        /// <summary>
        /// 此处不持有指令集合，任何taskCode都视为无缺失项
        /// </summary>
        public ResultCommonModel GetMissCommand(string taskCode)
        {
            // The result is always true and carries taskCode back as its data.
            return new ResultCommonModel(true, taskCode, "");
        }
    }
}
