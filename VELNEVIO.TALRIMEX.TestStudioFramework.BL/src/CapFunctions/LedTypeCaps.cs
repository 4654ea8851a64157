using System;
using System.Collections.Generic;
using System.Linq;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    /// <summary>
    /// 灯板能力
    /// </summary>
    public class LedTypeCaps
    {
        /// <summary>
        /// 灯板类型能力
        /// </summary>
        public List<CabModel> LedTypeCapability = new List<CabModel>();
        /// <summary>
        /// 默认灯板模式能力
        /// </summary>
        public List<CabModel> DefaultLedModeCapability = new List<CabModel>();

        /// <summary>
        /// 辅助方法：能力查询帮助类
        /// </summary>
        private CapabilityFunctionHelper _functionHelper;

        /// <summary>
        /// 灯板模式能力
        /// </summary>
        private List<String> _ledTypeCapabilities;
        /// <summary>
        /// 灯光模式
        /// </summary>
        private string _lightMode;

        /// <summary>
        /// 初始化能力
        /// </summary>
        /// <param name="ip">前端设备IP</param>
        public void InitSource(string ip)
        {
            // Creates a new helper on every call, so each InitSource talks to the device at the
            // given ip afresh.
            _functionHelper = new CapabilityFunctionHelper(ip);
            // The device answers a comma-separated list of codes; empty entries are dropped, so an
            // empty answer yields an empty list.
            _ledTypeCapabilities = _functionHelper.GetLedCapacity().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            _lightMode = _functionHelper.GetLightMode();

            // Both lists must be filled after the helper has run, because InitLedTypeCapability
            // reads _ledTypeCapabilities.
            InitLedTypeCapability();
            InitDefaultLedModeCapability();
        }

        /// <summary>
        /// 初始化灯板类型能力
        /// </summary>
        private void InitLedTypeCapability()
        {
            // LedTypeCapability is cleared first, so calling InitSource again leaves only the
            // entries of the latest device.
            LedTypeCapability.Clear();
            for (int i = 0; i < _ledTypeCapabilities.Count; i++)
            {
                switch (_ledTypeCapabilities[i])
                {
                    case "2":
                        LedTypeCapability.Add(new CabModel { Id = 2, Name = "暖光灯板" });
                        break;
                    case "3":
                        LedTypeCapability.Add(new CabModel { Id = 3, Name = "红外灯板" });
                        break;
                    case "7":
                        LedTypeCapability.Add(new CabModel { Id = 7, Name = "双光源灯板" });
                        break;
                    // Codes other than 2, 3 and 7 are kept in _ledTypeCapabilities but get no
                    // named entry, so CheckLedTypeById can be true where GetLedTypeNameById gives
                    // an empty string.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 根据给定的灯板类型名(ledType)得到对应的ID
        /// </summary>
        /// <param name="name">灯板类型名(ledType)</param>
        /// <returns>对应的ID</returns>
        public int GetLedTypeIdByName(string name)
        {
            // Returns -1 when no entry has this name; a null name throws inside Equals only if the
            // list is non-empty.
            CabModel keyValuePair = LedTypeCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return keyValuePair == null ? -1 : keyValuePair.Id;
        }

        /// <summary>
        /// 根据给定的灯板类型ID(ledType)得到对应的名称
        /// </summary>
        /// <param name="id">灯板文件名ID(ledType)</param>
        /// <returns>对应的名称</returns>
        public string GetLedTypeNameById(int id)
        {
            CabModel keyValuePair = LedTypeCapability.Where(x => x.Id == id).FirstOrDefault();
            return keyValuePair == null ? string.Empty : keyValuePair.Name;
        }

        /// <summary>
        /// 根据ID判断该设备是否支持此能力值
        /// </summary>
        /// <param name="id">ID值</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckLedTypeById(int id)
        {
            // Checks the raw device codes, not LedTypeCapability; Convert.ToInt32 throws
            // FormatException on a non-numeric entry.
            foreach (var ledcap in _ledTypeCapabilities)
            {
                if (Convert.ToInt32(ledcap) == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 根据名称判断该设备是否支持此能力值
        /// </summary>
        /// <param name="name">灯板类型名(ledType)</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckLedTypeByName(string name)
        {
            // A code with no named entry maps to an empty string, so an empty name matches any
            // unknown code.
            foreach (var ledcap in _ledTypeCapabilities)
            {
                if (GetLedTypeNameById(Convert.ToInt32(ledcap)).Equals(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 初始化默认灯板模式能力 
        /// </summary>
        private void InitDefaultLedModeCapability()
        {
            // Cleared first, like LedTypeCapability, so repeated InitSource calls leave exactly
            // these three entries.
            DefaultLedModeCapability.Clear();
            DefaultLedModeCapability.Add(new CabModel { Id = 6, Name = "双光模式" });
            DefaultLedModeCapability.Add(new CabModel { Id = 2, Name = "红外模式" });
            DefaultLedModeCapability.Add(new CabModel { Id = 1, Name = "白光模式" });
        }

        /// <summary>
        /// 根据给定的LightColorMode(默认灯板模式名)得到对应的ID
        /// </summary>
        /// <param name="name">默认灯板模式名</param>
        /// <returns>对应的ID</returns>
        public int GetDefaultLedModeIdByName(string name)
        {
            CabModel keyValuePair = DefaultLedModeCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return keyValuePair == null ? -1 : keyValuePair.Id;
        }

        /// <summary>
        /// 根据给定的LightColorMode(默认灯板模式id)得到对应的名称
        /// </summary>
        /// <param name="id">默认灯板模式id</param>
        /// <returns>对应的名称</returns>
        public string GetDefaultLedModeNameById(int id)
        {
            CabModel keyValuePair = DefaultLedModeCapability.Where(x => x.Id == id).FirstOrDefault();
            return keyValuePair == null ? string.Empty : keyValuePair.Name;
        }

        /// <summary>
        /// 根据ID判断该设备是否支持此能力值
        /// </summary>
        /// <param name="id">ID值</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckDefaultLedModeById(int id)
        {
            // Only the fixed default list is consulted, so the answer does not depend on the
            // device.
            foreach (var cab in DefaultLedModeCapability)
            {
                if (Convert.ToInt32(cab.Id) == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 根据名称判断该设备是否支持此能力值
        /// </summary>
        /// <param name="name">默认灯板模式名称</param>
        /// <returns>true：支持  false：不支持</returns>
        public bool CheckDefaultLedModeByName(string name)
        {
            foreach (var cab in DefaultLedModeCapability)
            {
                if (GetDefaultLedModeNameById(Convert.ToInt32(cab.Id)).Equals(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 得到设备的"灯光工作模式"能力
        /// </summary>
        /// <returns>"灯光工作模式"能力</returns>
        public int GetLightMode()
        {
            // Keeps only the first comma-separated value and overwrites _lightMode, so later calls
            // see that single value; for "1,2" the result is 1.
            if (!string.IsNullOrEmpty(_lightMode))
            {
                _lightMode = _lightMode.Split(',').ToList()[0];
            }

            // -1 when the device gave no light mode; a non-numeric value throws FormatException.
            return string.IsNullOrEmpty(_lightMode) ? -1 : Convert.ToInt32(_lightMode);
        }
    }
}
