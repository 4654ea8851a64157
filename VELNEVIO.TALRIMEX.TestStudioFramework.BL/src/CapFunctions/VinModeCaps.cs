/*
 * Loads a camera's VIN mode capability as a raw string list, plus a helper-supplied key/value
 * list, and answers key/value lookups on the latter. InitSource builds a helper for the address
 * and splits the capability string on commas, keeping empty entries. It then replaces both public
 * lists, so references taken before the call still point at the old lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class VinModeCaps
    {
        public List<string> VinModeCapability = new List<string>();

        public List<KeyValueModel> DefaultVinModeCapability = new List<KeyValueModel>();

        private CapabilityFunctionHelper _functionHelper;

        private List<string> _vinCapabilities;

        public void InitSource(string ip)
        {
            _functionHelper = new CapabilityFunctionHelper(ip);
            // 获取VinMode能力并转换（英文逗号分隔）
            _vinCapabilities = _functionHelper.GetVinModeCapability().Split(',').ToList();

            InitVinModeCapability();

            InitDefaultVinModeCapability();
        }

        private void InitVinModeCapability()
        {
              // Assigns the same List object, so changes made through VinModeCapability also
              // change _vinCapabilities.
              VinModeCapability = _vinCapabilities;
        }

        private void InitDefaultVinModeCapability()
        {
            // Uses the helper assigned in InitSource, so this must run after that assignment.
            DefaultVinModeCapability = _functionHelper.GetDefaultVinModeCapability();
        }

        public string GetDefaultVinModeKeyByValue(string value)
        {
            // Compares with the entry's Equals, so a null value never matches and yields an empty
            // string.
            var model = DefaultVinModeCapability.Where(x => x.Value.Equals(value)).FirstOrDefault();
            return model == null ? string.Empty : model.Key;
        }

        public string GetDefaultVinModeValueByKey(string key)
        {
            // Uses ==, so a null key matches only an entry whose Key is null; a miss yields an
            // empty string.
            var model = DefaultVinModeCapability.Where(x => x.Key == key).FirstOrDefault();
            return model == null ? string.Empty : model.Value;
        }
        /// <summary>
        /// 通过Caps查询DefaultVinModeCapability
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool CheckDefaultVinModeByKey(string key)//查找Caps能力是否存在
        {
            foreach (KeyValueModel item in DefaultVinModeCapability)
            {
                // Returns at the first matching Key; an empty list gives false.
                if (item.Key.Equals(key)) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询DefaultVinModeCapability
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool CheckDefaultVinModeByValue(string value)//查找能力对应名称是否存在
        {
            foreach (KeyValueModel item in DefaultVinModeCapability)
            {
                if (item.Value.Equals(value)) return true;
            }
            return false;
        }
    }
}
