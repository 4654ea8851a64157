using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.ATS.Model
{
    public interface IMatchInfo
    {
        /// <summary>
        /// 方法描述：匹配信息
        /// </summary>
        /// <param name="strInput"></param>
        /// <param name="strRegex"></param>
        /// <returns></returns>
        ResultCommonModel MatchAndReturnOneResult(string strInput,string strRegex);
    }
}
