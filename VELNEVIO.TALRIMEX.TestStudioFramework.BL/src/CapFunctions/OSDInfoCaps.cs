/*
 * Keeps three lists of id/name pairs for OSD options of the device at a given ip and answers
 * id-to-name, name-to-id and support queries on them. InitSource must run first: it creates a
 * CapabilityFunctionHelper for the ip and splits the device's comma-separated type answer into
 * _oSDInfoTypeCaps. From those codes it builds the type list, then fills two fixed lists for
 * on/off and alignment. The type list keeps only codes the switch knows, while the type support
 * check by id reads the raw codes, so the two can disagree. Lookups answer -1 or an empty string
 * when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    /// <summary>
    /// An instance holds the state of one device; calling InitSource again with another ip rebuilds
    /// all three lists for that device.
    /// </summary>
    public class OSDInfoCaps
    {
        #region 变量
        /// <summary>
        /// OSD信息类型能力
        /// </summary>
        public List<CabModel> OSDInfoTypeCapability = new List<CabModel>();
        /// <summary>
        /// OSD开关能力
        /// </summary>
        public List<CabModel> OSDEnableCapability = new List<CabModel>();
        /// <summary>
        /// OSD方位能力
        /// </summary>
        public List<CabModel> OSDAlginCapability = new List<CabModel>();

        /// <summary>
        /// 辅助方法：能力查询帮助类
        /// </summary>
        private CapabilityFunctionHelper _functionHelper;
        /// <summary>
        /// OSD信息类型
        /// </summary>
        private List<String> _oSDInfoTypeCaps;
        #endregion

        #region 方法
        /// <summary>
        /// 初始化各种能力
        /// </summary>
        /// <param name="ip">前端设备IP</param>
        public void InitSource(string ip)
        {
            // Everything below depends on the helper built here, and GetOSDInfoType is the only
            // device query this class makes.
            _functionHelper = new CapabilityFunctionHelper(ip);
            // Empty entries are dropped, so an empty device answer yields an empty list.
            _oSDInfoTypeCaps = _functionHelper.GetOSDInfoType().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // This must follow the split above because it reads _oSDInfoTypeCaps. The two fixed
            // lists that follow do not depend on the device answer.
            InitOSDInfoTypeCapability();
            InitOSDEnableCapability();
            InitOSDAlginCapability();
        }

        /// <summary>
        /// 初始化OSD类型能力
        /// </summary>
        private void InitOSDInfoTypeCapability()
        {
            // Cleared first, so repeated InitSource calls append no duplicates.
            OSDInfoTypeCapability.Clear();
            // Entries are added in the device's order, so a code reported twice yields two entries
            // and lookups return the first.
            for (int i = 0; i < _oSDInfoTypeCaps.Count; i++)
            {
                // Cases match the exact text, and Split does not trim. A code such as " 2" or "02"
                // falls to default and adds nothing, as do codes the switch does not list, such as
                // "3".
                switch (_oSDInfoTypeCaps[i])
                {
                    case "1":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 1, Name = "自定义" });
                        break;
                    case "2":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 2, Name = "时间+日期" });
                        break;
                    case "4":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 4, Name = "云台坐标" });
                        break;
                    case "6":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 6, Name = "变倍" });
                        break;
                    case "7":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 7, Name = "预置位" });
                        break;
                    case "10":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 10, Name = "串口OSD" });
                        break;
                    case "11":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 11, Name = "方位信息" });
                        break;
                    case "15":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 15, Name = "网络OSD" });
                        break;
                    case "16":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 16, Name = "时间" });
                        break;
                    case "17":
                        OSDInfoTypeCapability.Add(new CabModel { Id = 17, Name = "日期" });
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 根据给定的OSD类型名(osdInfoType)得到对应的ID
        /// </summary>
        /// <param name="name">OSD类型名(osdInfoType)</param>
        /// <returns>对应的ID</returns>
        public int GetOSDInfoTypeCapsIdByName(string name)
        {
            // The name match is exact and case-sensitive; -1 signals not found and is never used
            // as a table id.
            CabModel keyValuePair = OSDInfoTypeCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return keyValuePair == null ? -1 : keyValuePair.Id;
        }

        /// <summary>
        /// 根据给定的OSD类型ID(osdInfoType)得到对应的名称
        /// </summary>
        /// <param name="id">OSD类型名ID(osdInfoType)</param>
        /// <returns>对应的名称</returns>
        public string GetOSDInfoTypeCapsNameById(int id)
        {
            // Returns string.Empty for an id the device did not report or the switch did not map.
            CabModel keyValuePair = OSDInfoTypeCapability.Where(x => x.Id == id).FirstOrDefault();
            return keyValuePair == null ? string.Empty : keyValuePair.Name;
        }

        /// <summary>
        /// 根据ID判断该设备是否支持此能力值
        /// </summary>
        /// <param name="id">ID值</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckOSDInfoTypeCapsById(int id)
        {
            // Checks the raw device codes; Convert.ToInt32 throws FormatException on a non-numeric
            // entry.
            foreach (var osdtype in _oSDInfoTypeCaps)
            {
                // Convert.ToInt32 accepts surrounding spaces and leading zeros, unlike the switch.
                // So "02" or " 2" counts as 2 here even though no type-list entry was built, and
                // "3" passes here while GetOSDInfoTypeCapsNameById(3) is empty.
                if (Convert.ToInt32(osdtype) == id)
                {
                    // The first match returns at once; with an empty device answer the loop never
                    // runs and the result is false.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据名称判断该设备是否支持此能力值
        /// </summary>
        /// <param name="name">OSD类型名称</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckOSDInfoTypeCapsByName(string name)
        {
            foreach (var osdtype in _oSDInfoTypeCaps)
            {
                // Unmapped codes resolve to an empty name, so a real name matches only a code that
                // the device reported and the switch maps. A non-numeric code throws
                // FormatException here as well.
                if (GetOSDInfoTypeCapsNameById(Convert.ToInt32(osdtype)).Equals(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 初始化OSD开关能力
        /// </summary>
        private void InitOSDEnableCapability()
        {
            // These values are fixed rather than read from the device: 0 for off and 1 for on.
            // Clearing first keeps repeated InitSource calls from adding duplicates.
            OSDEnableCapability.Clear();
            OSDEnableCapability.Add(new CabModel { Id = 0, Name = "关闭" });
            OSDEnableCapability.Add(new CabModel { Id = 1, Name = "开启" });
        }

        /// <summary>
        /// 根据给定的OSD开关名(osdEnable)得到对应的ID
        /// </summary>
        /// <param name="name">OSD开关名(osdEnable)</param>
        /// <returns>对应的ID</returns>
        public int GetOSDEnableCapsIdByName(string name)
        {
            CabModel keyValuePair = OSDEnableCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            // -1 cannot collide with either real id, 0 or 1.
            return keyValuePair == null ? -1 : keyValuePair.Id;
        }

        /// <summary>
        /// 根据给定的OSD开关ID(osdEnable)得到对应的名称
        /// </summary>
        /// <param name="id">OSD开关名ID(osdEnable)</param>
        /// <returns>对应的名称</returns>
        public string GetOSDEnableCapsNameById(int id)
        {
            CabModel keyValuePair = OSDEnableCapability.Where(x => x.Id == id).FirstOrDefault();
            return keyValuePair == null ? string.Empty : keyValuePair.Name;
        }

        /// <summary>
        /// 根据ID判断该设备是否支持此能力值
        /// </summary>
        /// <param name="id">ID值</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckOSDEnableCapsById(int id)
        {
            foreach (var osdenable in OSDEnableCapability)
            {
                // Convert.ToInt32 on an int returns it unchanged. After InitSource this is true
                // exactly for 0 and 1; before InitSource the list is empty, so it returns false
                // for every id.
                if (Convert.ToInt32(osdenable.Id) == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据名称判断该设备是否支持此能力值
        /// </summary>
        /// <param name="name">OSD开关名称</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckOSDEnableCapsByName(string name)
        {
            foreach (var osdenable in OSDEnableCapability)
            {
                // Each fixed id maps back to its own entry, so this is true only for the two names
                // in the list; an unknown or empty name scans both entries and returns false.
                if (GetOSDEnableCapsNameById(Convert.ToInt32(osdenable.Id)).Equals(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 初始化OSD方位能力
        /// </summary>
        private void InitOSDAlginCapability()
        {
            // Same fixed shape as the on/off list: 0 for left alignment and 1 for right,
            // independent of the device answer.
            OSDAlginCapability.Clear();
            OSDAlginCapability.Add(new CabModel { Id = 0, Name = "左对齐" });
            OSDAlginCapability.Add(new CabModel { Id = 1, Name = "右对齐" });
        }

        /// <summary>
        /// 根据给定的OSD方位名(osdAlgin)得到对应的ID
        /// </summary>
        /// <param name="name">OSD方位名(osdAlgin)</param>
        /// <returns>对应的ID</returns>
        public int GetOSDAlginCapsIdByName(string name)
        {
            CabModel keyValuePair = OSDAlginCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            // Exact, case-sensitive match; -1 when the name is not one of the two alignment names.
            return keyValuePair == null ? -1 : keyValuePair.Id;
        }

        /// <summary>
        /// 根据给定的OSD方位ID(osdAlgin)得到对应的名称
        /// </summary>
        /// <param name="id">OSD方位名ID(osdAlgin)</param>
        /// <returns>对应的名称</returns>
        public string GetOSDAlginCapsNameById(int id)
        {
            // Any id other than 0 or 1, or any id before InitSource has run, gives string.Empty.
            CabModel keyValuePair = OSDAlginCapability.Where(x => x.Id == id).FirstOrDefault();
            return keyValuePair == null ? string.Empty : keyValuePair.Name;
        }

        /// <summary>
        /// 根据ID判断该设备是否支持此能力值
        /// </summary>
        /// <param name="id">ID值</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckOSDAlginCapsById(int id)
        {
            foreach (var osdalgin in OSDAlginCapability)
            {
                // As with the on/off check, only 0 and 1 pass once InitSource has filled the list.
                if (Convert.ToInt32(osdalgin.Id) == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 根据名称判断该设备是否支持此能力值
        /// </summary>
        /// <param name="name">OSD方位名称</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckOSDAlginCapsByName(string name)
        {
            foreach (var osdalgin in OSDAlginCapability)
            {
                // Each id resolves back to its own name, so this amounts to a membership test by
                // name; an unknown name returns false after both entries are checked.
                if (GetOSDAlginCapsNameById(Convert.ToInt32(osdalgin.Id)).Equals(name))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
