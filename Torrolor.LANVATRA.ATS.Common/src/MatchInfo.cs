/*
 * Applies a regex to the input and returns the first capture group of the first match, wrapped in
 * a ResultCommonModel with a success flag.
 */
using System;
using System.Text.RegularExpressions;
using Torrolor.LANVATRA.ATS.Model;
using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.ATS.Common
{
    public class MatchInfo : IMatchInfo
    {
        public ResultCommonModel MatchAndReturnOneResult(string strInput, string strRegex)
        {
            try
            {
                Regex reg = new Regex(strRegex);
                Match mtc = reg.Match(strInput);
                if (!mtc.Success)
                    return new ResultCommonModel(false,"","匹配失败");

                return new ResultCommonModel(true, mtc.Groups[1].ToString(), "");
            }
            catch (Exception ex)
            {
                // An invalid pattern throws from the Regex constructor. The exception object is
                // returned as the data, with its message.
                return new ResultCommonModel(false, ex, ex.Message);
            }
        }
    }
}
