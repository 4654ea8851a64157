/*
 * Builds named option lists for a camera's on-screen text. Font style, font size and line margin
 * come from the device as comma-separated codes, while the date and time formats are fixed lists.
 * InitSource fetches the three code strings and then runs five Init methods, each of which clears
 * its public list before refilling it, so repeated calls never pile up entries. Every option group
 * has a Get pair that searches its named list by name or by Id, returning -1 or an empty string on
 * a miss. Every group also has a Check pair, which reads the raw codes for device groups and the
 * named list for fixed ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    /// <summary>
    /// Holds the OSD text options a camera reports. Call InitSource once before any lookup; the
    /// Check methods read the raw lists it fills and would throw on null before that.
    /// </summary>
    public class OSDStyleCaps
    {
        /// <summary>
        /// Style codes "0"–"3" become entries with the same Id. Other codes stay in the raw list,
        /// where the Check methods still see them.
        /// </summary>
        public List<CabModel> OSDFontStyleCapability = new List<CabModel>();

        public List<CabModel> OSDFontSizeCapability = new List<CabModel>();

        public List<CabModel> OSDMarginCapability = new List<CabModel>();

        /// <summary>
        /// Filled from constants rather than from the device, so every camera gets the same six
        /// formats with Ids 0 to 5.
        /// </summary>
        public List<CabModel> OSDDateFormatCapability = new List<CabModel>();

        /// <summary>
        /// Holds Ids 0 and 2 only, so Id 1 is unknown to every time-format lookup and check.
        /// </summary>
        public List<CabModel> OSDTimeFormatCapability = new List<CabModel>();

        private CapabilityFunctionHelper _functionHelper;

        /// <summary>
        /// Kept as strings so the Check methods can test codes the switch ignores. For example, "5"
        /// makes CheckOSDFontStyleCapsById(5) true while GetOSDFontStyleCapsNameById(5) returns an
        /// empty string.
        /// </summary>
        private List<string> _oSDFontStyleCaps;

        private List<string> _oSDFontSizeCaps;

        private List<string> _oSDMarginCaps;

        /// <summary>
        /// Each capability string is split on commas and empty entries are dropped. The Check
        /// methods pass every entry to Convert.ToInt32, so a non-numeric entry makes them throw a
        /// FormatException.
        /// </summary>
        public void InitSource(string ip)
        {
            // A fresh helper per call lets InitSource be pointed at another address; the raw lists
            // and the named lists are then all replaced from that device.
            _functionHelper = new CapabilityFunctionHelper(ip);
            // 获取配置OSD样式能力并转换
            // 0：背景 1:描边 2:空心 3:正常 
            _oSDFontStyleCaps = _functionHelper.GetOSDFontStyle().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // 获取配置OSD大小能力并转换
            // 0=大，1=中，2=小，3=特大
            _oSDFontSizeCaps = _functionHelper.GetOSDFontSize().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();


            // 获取配置OSD行间距能力并转换
            // 0=无，1=一个字符宽度，2=两个字符宽度
            _oSDMarginCaps = _functionHelper.GetOSDMargin().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // The Init calls don't depend on one another. Only the first three read the raw lists,
            // so the date and time lists are filled even when every fetched string is empty.
            InitOSDStyleCapability();

            InitOSDFontSizeCapability();

            InitOSDMarginCapability();

            InitOSDDateFormatCapability();

            InitOSDTimeFormatCapability();
        }


        private void InitOSDStyleCapability() //OSD样式
        {
            OSDFontStyleCapability.Clear();
            // Codes match as exact strings, so " 1" or "01" adds nothing. A repeated code adds a
            // second entry with the same Id, and the Get methods return the first.
            for (int i = 0; i < _oSDFontStyleCaps.Count; i++)
            {
                switch (_oSDFontStyleCaps[i])
                {
                    case "0":
                        OSDFontStyleCapability.Add(new CabModel { Id = 0, Name = "背景" });
                        break;
                    case "1":
                        OSDFontStyleCapability.Add(new CabModel { Id = 1, Name = "描边" });
                        break;
                    case "2":
                        OSDFontStyleCapability.Add(new CabModel { Id = 2, Name = "空心" });
                        break;
                    case "3":
                        OSDFontStyleCapability.Add(new CabModel { Id = 3, Name = "正常" });
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetOSDFontStyleCapsIdByName(string name)//查找能力对应Id
        {
            // Takes the first entry whose name matches exactly, using ordinal comparison, or
            // returns -1. A null name never matches because string.Equals(null) is false.
            var model = OSDFontStyleCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return model == null ? -1 : model.Id;
        }


        public string GetOSDFontStyleCapsNameById(int id)//查找ID对应名称
        {
            // An Id with no entry yields an empty string, which CheckOSDFontStyleCapsByName
            // depends on.
            var model = OSDFontStyleCapability.Where(x => x.Id == id).FirstOrDefault();
            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 通过Caps查询OSDFontStyle
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckOSDFontStyleCapsById(int id)//查找Caps能力是否存在
        {
            foreach (var item in _oSDFontStyleCaps)
            {
                // Convert.ToInt32 accepts surrounding whitespace, so " 1" counts as 1 here
                // although the switch skipped it. A value beyond int range throws
                // OverflowException. For example, raw "0,3" gives true for 0 and 3 and false for
                // 1.
                if (Convert.ToInt32(item) == id) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询OSDFontStyle
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckOSDFontStyleCapsByName(string name)//查找能力对应名称是否存在
        {
            foreach (var item in _oSDFontStyleCaps)
            {
                // Each raw code is resolved through the named list. A numeric code with no entry,
                // such as "7", resolves to an empty string, so an empty name returns true.
                if (GetOSDFontStyleCapsNameById(Convert.ToInt32(item)).Equals(name)) return true;
            }
            return false;
        }

        private void InitOSDFontSizeCapability()//OSD大小
        {
            OSDFontSizeCapability.Clear();
            // Same rule as the style list: "0"–"3" map to Ids 0–3 and any other code is skipped.
            for (int i = 0; i < _oSDFontSizeCaps.Count; i++)
            {
                switch (_oSDFontSizeCaps[i])
                {
                    case "0":
                        OSDFontSizeCapability.Add(new CabModel { Id = 0, Name = "大" });
                        break;
                    case "1":
                        OSDFontSizeCapability.Add(new CabModel { Id = 1, Name = "中" });
                        break;
                    case "2":
                        OSDFontSizeCapability.Add(new CabModel { Id = 2, Name = "小" });
                        break;
                    case "3":
                        OSDFontSizeCapability.Add(new CabModel { Id = 3, Name = "特大" });
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetOSDFontSizeCapsIdByName(string name)//查找能力对应Id
        {
            // Ordinal match on the exact text; -1 when nothing matches.
            var model = OSDFontSizeCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return model == null ? -1 : model.Id;
        }


        public string GetOSDFontSizeCapsNameById(int id)//查找ID对应名称
        {
            var model = OSDFontSizeCapability.Where(x => x.Id == id).FirstOrDefault();
            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 通过Caps查询OSDFontSize
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckOSDFontSizeCapsById(int id)//查找Caps能力是否存在
        {
            foreach (var item in _oSDFontSizeCaps)
            {
                // Reads raw codes, so a size code "4" returns true for 4 even though it has no
                // named entry.
                if (Convert.ToInt32(item) == id) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询OSDFontSize
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckOSDFontSizeCapsByName(string name)//查找能力对应名称是否存在
        {
            foreach (var item in _oSDFontSizeCaps)
            {
                // As with font style, an empty name matches any numeric code that has no entry.
                if (GetOSDFontSizeCapsNameById(Convert.ToInt32(item)).Equals(name)) return true;
            }
            return false;
        }

        private void InitOSDMarginCapability()//OSD行间距
        {
            OSDMarginCapability.Clear();
            // Only "0"–"2" are mapped here. A device code "3" still makes
            // CheckOSDMarginCapsById(3) true while GetOSDMarginCapsNameById(3) returns an empty
            // string.
            for (int i = 0; i < _oSDMarginCaps.Count; i++)
            {
                switch (_oSDMarginCaps[i])
                {
                    case "0":
                        OSDMarginCapability.Add(new CabModel { Id = 0, Name = "无" });
                        break;
                    case "1":
                        OSDMarginCapability.Add(new CabModel { Id = 1, Name = "一个字符宽度" });
                        break;
                    case "2":
                        OSDMarginCapability.Add(new CabModel { Id = 2, Name = "两个字符宽度" });
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetOSDMarginCapsIdByName(string name)//查找能力对应Id
        {
            var model = OSDMarginCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return model == null ? -1 : model.Id;
        }


        public string GetOSDMarginCapsNameById(int id)//查找ID对应名称
        {
            var model = OSDMarginCapability.Where(x => x.Id == id).FirstOrDefault();
            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 通过Caps查询OSDMargin
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckOSDMarginCapsById(int id)//查找Caps能力是否存在
        {
            foreach (var item in _oSDMarginCaps)
            {
                // Same parsing as the style check: non-numeric codes throw FormatException, and
                // whitespace around digits is accepted.
                if (Convert.ToInt32(item) == id) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询OSDMargin
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckOSDMarginCapsByName(string name)//查找能力对应名称是否存在
        {
            foreach (var item in _oSDMarginCaps)
            {
                if (GetOSDMarginCapsNameById(Convert.ToInt32(item)).Equals(name)) return true;
            }
            return false;
        }



        #region 日期格式 时间格式

        private void InitOSDDateFormatCapability()//OSD日期格式
        {
            OSDDateFormatCapability.Clear();
            // Ids follow insertion order 0–5 and each name is the format text itself, so
            // GetOSDDateFormatCapsIdByName("MM-dd-yyyy") returns 1.
            OSDDateFormatCapability.Add(new CabModel { Id = 0, Name = "yyyy-MM-dd" });
            OSDDateFormatCapability.Add(new CabModel { Id = 1, Name = "MM-dd-yyyy" });
            OSDDateFormatCapability.Add(new CabModel { Id = 2, Name = "yyyy年MM月dd日" });
            OSDDateFormatCapability.Add(new CabModel { Id = 3, Name = "MM月dd日yyyy年" });
            OSDDateFormatCapability.Add(new CabModel { Id = 4, Name = "yyyy年MM月dd日 星期X" });
            OSDDateFormatCapability.Add(new CabModel { Id = 5, Name = "MM月dd日yyyy年 星期X" });

        }

        public int GetOSDDateFormatCapsIdByName(string name)//查找能力对应Id
        {
            var model = OSDDateFormatCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return model == null ? -1 : model.Id;
        }


        public string GetOSDDateFormatCapsNameById(int id)//查找ID对应名称
        {
            var model = OSDDateFormatCapability.Where(x => x.Id == id).FirstOrDefault();
            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 通过Caps查询OSDDateFormat
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckOSDDateFormatCapsById(int id)//查找Caps能力是否存在
        {
            foreach (CabModel item in OSDDateFormatCapability)
            {
                // Id is already an int, so the conversion changes nothing. Any Id from 0 to 5 is
                // true, whatever the device reported.
                if (Convert.ToInt32(item.Id) == id) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询OSDDateFormat
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckOSDDateFormatCapsByName(string name)//查找能力对应名称是否存在
        {
            foreach (CabModel item in OSDDateFormatCapability)
            {
                // Resolves each entry's own Id back to its name. The result is true exactly when
                // the name is one of the six listed formats; null or empty gives false.
                if (GetOSDDateFormatCapsNameById(Convert.ToInt32(item.Id)).Equals(name)) return true;
            }
            return false;
        }

        private void InitOSDTimeFormatCapability()//OSD时间格式
        {
            OSDTimeFormatCapability.Clear();
            OSDTimeFormatCapability.Add(new CabModel { Id = 0, Name = "HH:mm:ss" });
            // The second format takes Id 2, not 1, so GetOSDTimeFormatCapsIdByName("hh:mm:ss tt")
            // returns 2.
            OSDTimeFormatCapability.Add(new CabModel { Id = 2, Name = "hh:mm:ss tt" });

        }

        public int GetOSDTimeFormatCapsIdByName(string name)//查找能力对应Id
        {
            var model = OSDTimeFormatCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return model == null ? -1 : model.Id;
        }


        public string GetOSDTimeFormatCapsNameById(int id)//查找ID对应名称
        {
            var model = OSDTimeFormatCapability.Where(x => x.Id == id).FirstOrDefault();
            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 通过Caps查询OSDTimeFormat
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckOSDTimeFormatCapsById(int id)//查找Caps能力是否存在
        {
            foreach (CabModel item in OSDTimeFormatCapability)
            {
                // True only for 0 and 2.
                if (Convert.ToInt32(item.Id) == id) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询OSDTimeFormat
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckOSDTimeFormatCapsByName(string name)//查找能力对应名称是否存在
        {
            foreach (CabModel item in OSDTimeFormatCapability)
            {
                // True only for "HH:mm:ss" and "hh:mm:ss tt".
                if (GetOSDTimeFormatCapsNameById(Convert.ToInt32(item.Id)).Equals(name)) return true;
            }
            return false;
        }


        #endregion
    }
}
