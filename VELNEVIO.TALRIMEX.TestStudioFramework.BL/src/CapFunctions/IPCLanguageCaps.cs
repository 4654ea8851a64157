/*
 * Keeps a fixed table of 54 languages and turns the language numbers a camera reports into entries
 * from that table. InitSource must run first: it binds a CapabilityFunctionHelper to the given IP,
 * rebuilds the table and stores the camera's comma-separated language codes. GetSupportLanguage
 * then maps each code to a Key through GetLanguageKeyByEnum. The other lookups convert between
 * Key, Value and Enum over the same table. They need no camera data, but they find nothing until
 * InitSource has filled the table.
 */
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class IPCLanguageCaps
    {
        /// <summary>
        /// 语言列表
        /// </summary>
        public System.Collections.Generic.List<LanguageModel> LanguageCapability = new System.Collections.Generic.List<LanguageModel>();
        private CapabilityFunctionHelper _functionHelper;
        /// <summary>
        /// Raw codes as the camera sent them, still text. It is null when the helper returned null
        /// or an empty string, and also before InitSource runs. GetSupportLanguage treats null as
        /// "no languages".
        /// </summary>
        private System.Collections.Generic.List<string> _IPCLanguageCapabilities;

        public void InitSource(string ip)
        {
            // Each call makes a new helper for the IP passed in, so one instance can be pointed at
            // another camera by calling InitSource again.
            _functionHelper = new CapabilityFunctionHelper(ip);
            InitLanguageCapability();

            // GetLanguageList is called once for this test and once more for the split.
            if (!string.IsNullOrEmpty(_functionHelper.GetLanguageList()))
            {
                // Split keeps empty entries, so "0,,1" gives three items. The empty one makes
                // Convert.ToInt64 throw later, in GetSupportLanguage.
                _IPCLanguageCapabilities = _functionHelper.GetLanguageList().Split(',').ToList();
            }
            else _IPCLanguageCapabilities = null;


        }

        /// <summary>
        /// 初始化语言列表
        /// </summary>
        private void InitLanguageCapability()
        {
            // Clearing first keeps repeated InitSource calls from appending the 54 rows again.
            LanguageCapability.Clear();
            // The number in each row rises from 0 to 53 in insertion order, with none repeated, so
            // a number lookup never has to pick between rows.
            LanguageCapability.Add(new LanguageModel("简体中文", "zh", 0));
            LanguageCapability.Add(new LanguageModel("英语", "en", 1));
            LanguageCapability.Add(new LanguageModel("繁体中文", "cht", 2));
            LanguageCapability.Add(new LanguageModel("法语(欧洲)", "fra", 3));
            LanguageCapability.Add(new LanguageModel("德语", "deu", 4));
            LanguageCapability.Add(new LanguageModel("西班牙语(欧洲)", "esp_E", 5));
            LanguageCapability.Add(new LanguageModel("意大利语", "ita", 6));
            LanguageCapability.Add(new LanguageModel("葡萄牙语(欧洲)", "ptg_E", 7));
            LanguageCapability.Add(new LanguageModel("俄语", "rus", 8));
            LanguageCapability.Add(new LanguageModel("乌克兰语", "ukr", 9));
            LanguageCapability.Add(new LanguageModel("格鲁尼亚语", "geo", 10));
            LanguageCapability.Add(new LanguageModel("荷兰语", "dut", 11));
            LanguageCapability.Add(new LanguageModel("丹麦语", "dan", 12));
            LanguageCapability.Add(new LanguageModel("芬兰语", "fin", 13));
            LanguageCapability.Add(new LanguageModel("瑞典语", "sve", 14));
            LanguageCapability.Add(new LanguageModel("挪威语", "nor", 15));
            LanguageCapability.Add(new LanguageModel("冰岛语", "ice", 16));
            LanguageCapability.Add(new LanguageModel("波兰语", "pol", 17));
            LanguageCapability.Add(new LanguageModel("立陶宛语", "lit", 18));
            LanguageCapability.Add(new LanguageModel("希腊语", "gre", 19));
            LanguageCapability.Add(new LanguageModel("捷克语", "cze", 20));
            LanguageCapability.Add(new LanguageModel("斯洛伐克语", "slk", 21));
            LanguageCapability.Add(new LanguageModel("匈牙利语", "hun", 22));
            LanguageCapability.Add(new LanguageModel("罗马语", "rom", 23));
            LanguageCapability.Add(new LanguageModel("塞尔维亚语", "ser", 24));
            LanguageCapability.Add(new LanguageModel("克罗地亚语", "cro", 25));
            LanguageCapability.Add(new LanguageModel("斯洛文尼亚语", "slv", 26));
            LanguageCapability.Add(new LanguageModel("保加利亚语", "bul", 27));
            LanguageCapability.Add(new LanguageModel("马其顿语&白俄罗斯语", "mac", 28));
            LanguageCapability.Add(new LanguageModel("土耳其语", "trk", 29));
            LanguageCapability.Add(new LanguageModel("阿拉伯语", "ara", 30));
            LanguageCapability.Add(new LanguageModel("希伯来语", "heb", 31));
            LanguageCapability.Add(new LanguageModel("印度语", "hid", 32));
            LanguageCapability.Add(new LanguageModel("孟加拉语", "ben", 33));
            LanguageCapability.Add(new LanguageModel("波斯语", "pes", 34));
            LanguageCapability.Add(new LanguageModel("日语", "jpnz", 35));
            LanguageCapability.Add(new LanguageModel("韩语", "kor", 36));
            LanguageCapability.Add(new LanguageModel("泰语", "tha", 37));
            LanguageCapability.Add(new LanguageModel("马来西亚语", "mal", 38));
            LanguageCapability.Add(new LanguageModel("印度尼西亚语", "idn", 39));
            LanguageCapability.Add(new LanguageModel("菲律宾语", "fil", 40));
            LanguageCapability.Add(new LanguageModel("老挝语", "lao", 41));
            LanguageCapability.Add(new LanguageModel("越南语", "vie", 42));
            LanguageCapability.Add(new LanguageModel("蒙古国语", "mog", 43));
            LanguageCapability.Add(new LanguageModel("阿尔巴尼亚语", "alb", 44));
            LanguageCapability.Add(new LanguageModel("阿塞拜疆语", "azb", 45));
            LanguageCapability.Add(new LanguageModel("盖尔语&爱尔兰语", "iri", 46));
            LanguageCapability.Add(new LanguageModel("爱沙尼亚语", "est", 47));
            LanguageCapability.Add(new LanguageModel("波斯尼亚语", "bos", 48));
            LanguageCapability.Add(new LanguageModel("低地撒克逊语&布尔语", "afr", 49));
            LanguageCapability.Add(new LanguageModel("秘鲁语&拉丁语", "lat", 50));
            LanguageCapability.Add(new LanguageModel("拉脱维亚语", "ltv", 51));
            LanguageCapability.Add(new LanguageModel("西班牙语(拉美)", "esp_L", 52));
            LanguageCapability.Add(new LanguageModel("葡萄牙语(巴西)", "ptg_L", 53));
        }

        /// <summary>
        /// Returns an empty list when no codes were stored. A camera code with no row in the table
        /// adds string.Empty instead of being skipped, so the result always has one entry per code.
        /// </summary>
        public System.Collections.Generic.List<string> GetSupportLanguage()
        {
            System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
            if (_IPCLanguageCapabilities != null)
            {
                foreach (var item in _IPCLanguageCapabilities)
                {
                    // For example, codes "0,1,35" give the Keys of the rows added with numbers 0,
                    // 1 and 35, in that order. A repeated code gives a repeated Key, and a
                    // non-numeric code throws.
                    result.Add(GetLanguageKeyByEnum(System.Convert.ToInt64(item)));
                }
            }
            return result;
        }

        /// <summary>
        /// 根据Value获取Key
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetLanguageKeyByValue(string value)
        {
            // The match is an exact, case-sensitive string compare that stops at the first row. A
            // null argument matches nothing and gives string.Empty.
            var model = LanguageCapability.Where(x => x.Value.Equals(value)).FirstOrDefault();

            return model == null ? string.Empty : model.Key;
        }

        /// <summary>
        /// 根据Key获取Value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetLanguageValueByKey(string key)
        {
            var model = LanguageCapability.Where(x => x.Key.Equals(key)).FirstOrDefault();

            return model == null ? string.Empty : model.Value;
        }

        /// <summary>
        /// 根据Key获取Enum
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public long GetLanguageEnumByKey(string key)
        {
            var model = LanguageCapability.Where(x => x.Key.Equals(key)).FirstOrDefault();

            // -1 never clashes with a real row, because the numbers in the table start at 0.
            return model == null ? -1 : model.Enum;
        }

        /// <summary>
        /// 根据Enum获取Key
        /// </summary>
        /// <param name="longEnum"></param>
        /// <returns></returns>
        public string GetLanguageKeyByEnum(long longEnum)
        {
            // A number the table lacks (for example 54) gives string.Empty, which
            // GetSupportLanguage passes through unchanged.
            var model = LanguageCapability.Where(x => x.Enum == longEnum).FirstOrDefault();

            return model == null ? string.Empty : model.Key;
        }
    }
}
