/*
 * Turns a camera's comma-separated metering codes into named entries and answers lookups on them.
 * InitSource fetches the codes for one address and rebuilds MeteringCapsCapability. The Get
 * methods search that named list. The Check methods read the raw codes instead, and those stay
 * null until InitSource runs, so the Check methods throw before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class MeteringCaps
    {
        public List<CabModel> MeteringCapsCapability = new List<CabModel>();

        private CapabilityFunctionHelper _functionHelper;

        private List<string> _meteringCapsCapabilities;

        public void InitSource(string ip)
        {
            // Split keeps empty entries, so a trailing comma leaves an empty code, which both the
            // switch and TryParse skip.
            _functionHelper = new CapabilityFunctionHelper(ip);
            // 获取配置测光能力并转换 
            _meteringCapsCapabilities = _functionHelper.GetImageExposureMeteringCapability().Split(',').ToList();          
            

            InitMeteringCapsCapability();
        }

        private void InitMeteringCapsCapability()//测光
        {
            MeteringCapsCapability.Clear();
            // Device codes run one above Ids, so "1" becomes Id 0 and "6" becomes Id 5. Codes
            // outside "1"–"6", or padded with spaces, add nothing. A repeated code adds a
            // duplicate entry, and the Get methods then return the first one.
            for (int i = 0; i < _meteringCapsCapabilities.Count; i++)
            {
                switch (_meteringCapsCapabilities[i])
                {
                    case "1":
                        MeteringCapsCapability.Add(new CabModel { Id = 0, Name = "中央权重" });
                        break;
                    case "2":
                        MeteringCapsCapability.Add(new CabModel { Id = 1, Name = "区域测光" });
                        break;
                    case "3":
                        MeteringCapsCapability.Add(new CabModel { Id = 2, Name = "强光抑制" });
                        break;
                    case "4":
                        MeteringCapsCapability.Add(new CabModel { Id = 3, Name = "车辆测光" });
                        break;
                    case "5":
                        MeteringCapsCapability.Add(new CabModel { Id = 4, Name = "人脸测光" });
                        break;
                    case "6":
                        MeteringCapsCapability.Add(new CabModel { Id = 5, Name = "点测光" });
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetMeteringCapsIdByName(string name)//查找能力对应Id
        {
            var model = MeteringCapsCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return model == null? -1:model.Id;
        }


        public string GetMeteringCapsNameById(int id)//查找ID对应名称
        {
            var model = MeteringCapsCapability.Where(x => x.Id == id).FirstOrDefault();
            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 通过Caps查询MeteringMode
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckMeteringCapsById(int id)//查找Caps能力是否存在
        {
            foreach (var item in _meteringCapsCapabilities)
            {
                int code;
                // Adding one undoes the offset, so id 2 is true when the raw list holds "3". A
                // code such as "7" makes id 6 true even though it has no named entry.
                if (int.TryParse(item, out code) && code == id + 1) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询MeteringMode
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckMeteringCapsByName(string name)//查找能力对应名称是否存在
        {
            foreach (var item in _meteringCapsCapabilities)
            {
                int code;
                // An unmapped code such as "7" or "0" resolves to an empty name. So an empty name
                // returns true whenever such a code is present.
                if (int.TryParse(item, out code) && GetMeteringCapsNameById(code - 1).Equals(name)) return true;
            }
            return false;
        }
    }
}
