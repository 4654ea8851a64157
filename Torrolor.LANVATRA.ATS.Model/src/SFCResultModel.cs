/*
 * Holds a result string plus a list of source lines for SFC results.
 */
using System.Collections.Generic;

namespace Torrolor.LANVATRA.ATS.Model
{
    public class SFCResultModel
    {
        /// <summary>
        /// Mac手机配置返回结果。
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// Starting with an empty list lets callers add lines without a null check.
        /// </summary>
        public List<string> SFCSourceInfo { get; set; } = new List<string>();
    }
}
