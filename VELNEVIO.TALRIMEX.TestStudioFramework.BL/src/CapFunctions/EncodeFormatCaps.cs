using System;
using System.Collections.Generic;
using System.Linq;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    /// <summary>
    /// 视频编码格式能力：ID 与名称互查，按设备能力检查ID是否支持
    /// </summary>
    public class EncodeFormatCaps
    {
        public List<CabModel> EncFmtCapsCapability = new List<CabModel>();

        private CapabilityFunctionHelper _functionHelper;

        private List<string> _encFmtCapabilities;

        /// <summary>
        /// This must run before any lookup. Until then _encFmtCapabilities is null and
        /// CheckEncFmtCapsById throws.
        /// </summary>
        public void InitSource(string ip)
        {
            _functionHelper = new CapabilityFunctionHelper(ip);
            // 获取编码格式能力并转换（英文逗号分隔）
            _encFmtCapabilities = _functionHelper.GetEncodeFormatCapability().Split(',').ToList();
            // The split keeps empty entries. An empty answer becomes one empty string, which
            // matches no case, so EncFmtCapsCapability ends up empty.
            InitEncFmtCapsCapability();
        }

        private void InitEncFmtCapsCapability()
        {
            EncFmtCapsCapability.Clear();
            foreach (var item in _encFmtCapabilities)
            {
                switch (item)
                {
                    case "0":
                        EncFmtCapsCapability.Add(new CabModel { Id = 0, Name = "MJPEG" });
                        break;
                    case "1":
                        EncFmtCapsCapability.Add(new CabModel { Id = 1, Name = "H.264" });
                        break;
                    case "2":
                        EncFmtCapsCapability.Add(new CabModel { Id = 2, Name = "H.265" });
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetEncFmtCapsIdByName(string name)//查找能力对应Id
        {
            // Names are compared ordinal and case-sensitive. -1 means the name is unknown or the
            // device did not list it.
            var model = EncFmtCapsCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return model == null ? -1 : model.Id;
        }

        public string GetEncFmtCapsNameById(int id)//查找ID对应名称
        {
            var model = EncFmtCapsCapability.Where(x => x.Id == id).FirstOrDefault();
            return model == null ? string.Empty : model.Name;
        }

        public bool CheckEncFmtCapsById(int id)//查找Caps能力是否存在
        {
            foreach (var item in _encFmtCapabilities)
            {
                int value;
                // This checks the raw codes, so a numeric code with no name still counts as
                // supported.
                if (int.TryParse(item, out value) && value == id) return true;
            }
            return false;
        }
    }
}
