/*
 * Keeps a fixed table of 34 UTC offsets, each holding a Key, a SetValue and a GetValue string. The
 * four lookups translate between Key and either of the other two. InitSource must run before any
 * lookup, or every lookup misses. Going from a GetValue to a SetValue takes two calls, one to get
 * the Key and one from the Key to the value. A miss always returns string.Empty.
 */
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class TimeZoneCaps
    {
        /// <summary>
        /// 时区列表
        /// </summary>
        public System.Collections.Generic.List<TimeZoneModel> TimeZoneCapability = new System.Collections.Generic.List<TimeZoneModel>();

        /// <summary>
        /// Takes no IP, unlike the other capability classes, because no part of the table comes
        /// from a device.
        /// </summary>
        public void InitSource()
        {
            InitTimeZoneCapability();
        }

        /// <summary>
        /// 初始化时区列表
        /// </summary>
        private void InitTimeZoneCapability()
        {
            // Clearing first lets InitSource be called again without adding the 34 rows a second
            // time.
            TimeZoneCapability.Clear();
            // In each row, the first two arguments differ only in format. For whole hours, the
            // second drops the plus sign ("+8" and "8"). For fractional offsets, it is the offset
            // times 100.
            TimeZoneCapability.Add(new TimeZoneModel("-12", "-12", "(UTC-12:00) 国际日期变更线西"));
            TimeZoneCapability.Add(new TimeZoneModel("-11", "-11", "(UTC-11:00) 协调世界时-11"));
            TimeZoneCapability.Add(new TimeZoneModel("-10", "-10", "(UTC-10:00) 夏威夷"));
            TimeZoneCapability.Add(new TimeZoneModel("-9", "-9", "(UTC-09:00) 阿拉斯加"));
            TimeZoneCapability.Add(new TimeZoneModel("-8", "-8", "(UTC-08:00) 太平洋时间（美国和加拿大）"));
            TimeZoneCapability.Add(new TimeZoneModel("-7", "-7", "(UTC-07:00) 山地时间（美国和加拿大），奇瓦瓦，亚利桑那"));
            TimeZoneCapability.Add(new TimeZoneModel("-6", "-6", "(UTC-06:00) 中部时间（美国和加拿大），中美洲，墨西哥城"));
            TimeZoneCapability.Add(new TimeZoneModel("-5", "-5", "(UTC-05:00) 东部时间（美国和加拿大），波哥大，基多"));
            // Worked example: -4.5 × 100 = -450, just as "+5.75" pairs with "575" and "+3.5" with
            // "350".
            TimeZoneCapability.Add(new TimeZoneModel("-4.5", "-450", "(UTC-04:30) 加拉加斯"));
            TimeZoneCapability.Add(new TimeZoneModel("-4", "-4", "(UTC-04:00) 大西洋时间（加拿大），圣地亚哥，拉巴斯"));
            TimeZoneCapability.Add(new TimeZoneModel("-3.5", "-350", "(UTC-03:30) 纽芬兰"));
            TimeZoneCapability.Add(new TimeZoneModel("-3", "-3", "(UTC-03:00) 巴西利亚，布宜诺斯艾利斯，格陵兰，萨尔瓦多"));
            TimeZoneCapability.Add(new TimeZoneModel("-2", "-2", "(UTC-02:00) 协调世界时-02，中大西洋"));
            TimeZoneCapability.Add(new TimeZoneModel("-1", "-1", "(UTC-01:00) 佛得角群岛，亚速尔群岛"));
            // "+0" and "0" are different strings, so a query must use the exact form stored in the
            // field being searched.
            TimeZoneCapability.Add(new TimeZoneModel("+0", "0", "(UTC) 伦敦，卡萨布兰卡，协调世界时"));
            TimeZoneCapability.Add(new TimeZoneModel("+1", "1", "(UTC+01:00) 阿姆斯特丹，柏林，维也纳，巴黎，马德里，中非西部"));
            TimeZoneCapability.Add(new TimeZoneModel("+2", "2", "(UTC+02:00) 东欧，开罗，雅典，大马士革，耶路撒冷，伊斯坦布尔"));
            TimeZoneCapability.Add(new TimeZoneModel("+3", "3", "(UTC+03:00) 巴格达，科威特，加里宁格勒，内罗毕，莫斯科"));
            TimeZoneCapability.Add(new TimeZoneModel("+3.5", "350", "(UTC+03:30) 德黑兰"));
            TimeZoneCapability.Add(new TimeZoneModel("+4", "4", "(UTC+04:00) 阿布扎比，埃里温，第比利斯，路易港"));
            TimeZoneCapability.Add(new TimeZoneModel("+4.5", "450", "(UTC+04:30) 喀布尔"));
            TimeZoneCapability.Add(new TimeZoneModel("+5", "5", "(UTC+05:00) 塔什干，伊斯兰堡，卡拉奇，叶卡捷琳堡"));
            TimeZoneCapability.Add(new TimeZoneModel("+5.5", "550", "(UTC+05:30) 马德拉斯，孟买，新德里"));
            TimeZoneCapability.Add(new TimeZoneModel("+5.75", "575", "(UTC+05:45) 加德满都"));
            TimeZoneCapability.Add(new TimeZoneModel("+6", "6", "(UTC+06:00) 阿斯塔纳，达卡，新西伯利亚"));
            TimeZoneCapability.Add(new TimeZoneModel("+6.5", "650", "(UTC+06:30) 仰光"));
            TimeZoneCapability.Add(new TimeZoneModel("+7", "7", "(UTC+07:00) 曼谷河内，雅加达"));
            TimeZoneCapability.Add(new TimeZoneModel("+8", "8", "(UTC+08:00) 北京，吉隆坡，新加坡，台北，伊尔库茨克"));
            TimeZoneCapability.Add(new TimeZoneModel("+9", "9", "(UTC+09:00) 大阪，东京，首尔"));
            TimeZoneCapability.Add(new TimeZoneModel("+9.5", "950", "(UTC+09:30) 阿德莱德,达尔文"));
            TimeZoneCapability.Add(new TimeZoneModel("+10", "10", "(UTC+10:00) 符拉迪沃斯托克，布里斯班，关岛，霍巴特，堪培拉，墨尔本，悉尼"));
            TimeZoneCapability.Add(new TimeZoneModel("+11", "11", "(UTC+11:00) 所罗门群岛，新喀里多尼亚"));
            TimeZoneCapability.Add(new TimeZoneModel("+12", "12", "(UTC+12:00) 奥克兰，惠林顿，斐济，马加丹，协调世界时+12"));
            TimeZoneCapability.Add(new TimeZoneModel("+13", "13", "(UTC+13:00) 努库阿洛法"));
        }

        /// <summary>
        /// 通过SetValue获取时区Key
        /// </summary>
        /// <param name="setValue"></param>
        /// <returns></returns>
        public string GetTimeZoneKeyBySetValue(string setValue)
        {
            // The compare is exact text, so "8.0" or " 8" finds no row and returns string.Empty,
            // not a nearby zone.
            var model = TimeZoneCapability.Where(x => x.SetValue.Equals(setValue)).FirstOrDefault();

            return model == null ? string.Empty : model.Key;
        }

        /// <summary>
        /// 通过Key获取时区SetValue
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetTimeZoneSetValueByKey(string key)
        {
            // Keys are unique in the table, so the first match is the only match.
            var model = TimeZoneCapability.Where(x => x.Key.Equals(key)).FirstOrDefault();

            return model == null ? string.Empty : model.SetValue;
        }

        /// <summary>
        /// 通过GetValue获取时区Key
        /// </summary>
        /// <param name="getValue"></param>
        /// <returns></returns>
        public string GetTimeZoneKeyByGetValue(string getValue)
        {
            // Mirrors GetTimeZoneKeyBySetValue over GetValue. A null argument matches nothing and
            // returns string.Empty.
            var model = TimeZoneCapability.Where(x => x.GetValue.Equals(getValue)).FirstOrDefault();

            return model == null ? string.Empty : model.Key;
        }

        /// <summary>
        /// 通过Key获取时区GetValue
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetTimeZoneGetValueByKey(string key)
        {
            // Combined with GetTimeZoneKeyBySetValue, this converts a SetValue into a GetValue. An
            // unknown input yields string.Empty at the first step and again at the second.
            var model = TimeZoneCapability.Where(x => x.Key.Equals(key)).FirstOrDefault();

            return model == null ? string.Empty : model.GetValue;
        }
    }
}
