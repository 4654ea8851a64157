/*
 * Builds a table of languages, each entry pairing a display name, a short code and a numeric flag,
 * and answers lookups against it. InitSource fills the shared LanguageCapability list from one of
 * two fixed tables: one uses literal names, the other fetches names through ResourceHelper. Both
 * tables use the same codes and flags in the same order. GetSupportLanguage folds every entry's
 * Enum into one hex string, and the two lookup methods translate between an entry's Value and its
 * Key. Until InitSource runs the list is empty, so the sum is "0" and both lookups return an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class LanguageCaps
    {
        #region 变量
        /// <summary>
        /// 语言能力
        /// </summary>
        public List<LanguageModel> LanguageCapability = new List<LanguageModel>();
        #endregion

        #region 方法
        /// <summary>
        /// 初始化各种能力
        /// </summary>
        /// <param name="isMultiLanguage">是否使用多语言资源</param>
        public void InitSource(bool isMultiLanguage = false)
        {
            // The flag only decides where the display names come from; either branch clears and
            // refills the same list, so the last call wins.
            if (isMultiLanguage)
                InitLanguageCapability4MultiLanguage();
            else
                InitLanguageCapability();
        }

        /// <summary>
        /// 初始化语言能力
        /// </summary>
        private void InitLanguageCapability()
        {
            // Clearing first keeps a repeated InitSource call from appending a second copy of
            // every entry.
            LanguageCapability.Clear();
            // Each numeric argument is a distinct power of two, from 2 (2^1) and 32 (2^5) up to
            // 2147483648 (2^31), so no two entries share a bit.
            LanguageCapability.Add(new LanguageModel("英语", "en", 2));
            LanguageCapability.Add(new LanguageModel("法语", "fr", 32));
            LanguageCapability.Add(new LanguageModel("西班牙语", "es", 64));
            LanguageCapability.Add(new LanguageModel("俄语", "ru", 128));
            LanguageCapability.Add(new LanguageModel("德语", "de", 256));
            LanguageCapability.Add(new LanguageModel("波兰语", "pl", 1024));
            LanguageCapability.Add(new LanguageModel("泰语", "th", 4096));
            LanguageCapability.Add(new LanguageModel("葡萄牙语", "pt", 8192));
            LanguageCapability.Add(new LanguageModel("阿拉伯语", "ar", 16384));
            LanguageCapability.Add(new LanguageModel("意大利语", "it", 65536));
            LanguageCapability.Add(new LanguageModel("捷克语", "cs", 262144));
            LanguageCapability.Add(new LanguageModel("土耳其语", "tr", 524288));
            LanguageCapability.Add(new LanguageModel("荷兰语", "du", 8388608));
            LanguageCapability.Add(new LanguageModel("斯洛伐克语", "sk", 16777216));
            LanguageCapability.Add(new LanguageModel("匈牙利语", "hu", 33554432));
            // 2147483648 is one past int.MaxValue; the L suffix types the literal as long.
            LanguageCapability.Add(new LanguageModel("越南语", "vn", 2147483648L));
        }

        /// <summary>
        /// 初始化语言能力
        /// </summary>
        private void InitLanguageCapability4MultiLanguage()
        {
            LanguageCapability.Clear();
            // Only the display name is read from resources; the second and third arguments match
            // the literal table row for row.
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.English"), "en", 2));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Frensh"), "fr", 32));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Spanish"), "es", 64));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Russian"), "ru", 128));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.German"), "de", 256));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Polish"), "pl", 1024));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Thai"), "th", 4096));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Portuguese"), "pt", 8192));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Arabic"), "ar", 16384));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Italian"), "it", 65536));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.CzechLanguage"), "cs", 262144));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Turkish"), "tr", 524288));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Dutch"), "du", 8388608));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Slovak"), "sk", 16777216));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Hungarian"), "hu", 33554432));
            LanguageCapability.Add(new LanguageModel(ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.CapFunctions.LanguageCaps.Vietnamese"), "vn", 2147483648L));
        }

        /// <summary>
        /// 得到语言能力的总和16进制值
        /// </summary>
        /// <returns>总和16进制值</returns>
        public string GetSupportLanguage()
        {
            // The total is kept in a long because the highest flag, 2147483648, does not fit in an
            // int.
            long sum = 0;
            // With distinct powers of two and no entry listed twice, adding the values gives the
            // same bits as OR-ing them. If Enum carries the third constructor argument, the full
            // table sums to 0x838D75E2.
            LanguageCapability.ForEach(x => sum += x.Enum);

            // Convert.ToString with base 16 writes lowercase digits with no prefix or padding. For
            // example, a list holding only the 2 and 32 entries sums to 34 and returns "22", and
            // the full table gives "838d75e2".
            return Convert.ToString(sum, 16);
        }

        /// <summary>
        /// 根据值得到语言的标识
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>语言的标识</returns>
        public string GetLanguageKeyByValue(string value)
        {
            // String.Equals compares exactly and is case-sensitive, and the first matching entry
            // wins. A null argument matches nothing and falls through to the empty result.
            LanguageModel keyValuePair = LanguageCapability.Where(x => x.Value.Equals(value)).FirstOrDefault();
            // string.Empty is the not-found result, so callers cannot tell a missing entry from
            // one whose Key is empty.
            return keyValuePair == null ? string.Empty : keyValuePair.Key;
        }

        /// <summary>
        /// 根据语言的标识得到值
        /// </summary>
        /// <param name="key">语言标识</param>
        /// <returns>值</returns>
        public string GetLanguageValueByKey(string key)
        {
            // This mirrors GetLanguageKeyByValue in the opposite direction, with the same exact,
            // case-sensitive match, first-match rule and empty-string result when nothing is
            // found.
            LanguageModel keyValuePair = LanguageCapability.Where(x => x.Key.Equals(key)).FirstOrDefault();
            return keyValuePair == null ? string.Empty : keyValuePair.Value;
        }
        #endregion
    }
}
