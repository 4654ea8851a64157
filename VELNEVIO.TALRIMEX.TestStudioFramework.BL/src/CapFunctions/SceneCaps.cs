/*
 * Converts a camera's scene-mode codes, and optionally its license-plate-mode codes, into named
 * lists with lookups. InitSource fills only SceneCapability. InitWithLicensePlateSource fetches
 * both code strings, builds a union without repeated code strings, and fills
 * SceneWithLicensePlateCapability and LicensePlateCapability; it leaves SceneCapability as it was.
 * All three switches map codes "0"–"14" to the same Ids and names. The Get methods search the
 * named lists and return -1 or an empty string on a miss. The Check methods read the raw code
 * lists and convert each code with Convert.ToInt32, which throws on a non-numeric code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class SceneCaps
    {
        /// <summary>
        /// Filled only by InitSource; InitWithLicensePlateSource leaves it untouched.
        /// </summary>
        public List<CabModel> SceneCapability = new List<CabModel>();

        /// <summary>
        /// Named form of the union of scene and plate codes, built by InitWithLicensePlateSource.
        /// </summary>
        public List<CabModel> SceneWithLicensePlateCapability = new List<CabModel>();

        /// <summary>
        /// Named form of the plate codes alone, built by InitWithLicensePlateSource.
        /// </summary>
        public List<CabModel> LicensePlateCapability = new List<CabModel>();

        private CapabilityFunctionHelper _functionHelper;

        /// <summary>
        /// Null until one of the two Init methods runs, so CheckSceneById and CheckSceneByName
        /// throw a NullReferenceException before that.
        /// </summary>
        private List<string> _sceneCapabilities;

        /// <summary>
        /// Set only by InitWithLicensePlateSource, so the LicensePlate Check methods throw if only
        /// InitSource has run.
        /// </summary>
        private List<string> _licensePlateCapabilities;

        /// <summary>
        /// Starts as an empty list rather than null. The combined Check methods therefore return
        /// false before initialisation instead of throwing.
        /// </summary>
        private List<string> _sceneWithLicensePlateCapabilities = new List<string>();

        public void InitSource(string ip)
        {
            // A new helper per call, so each call reads from the given address and replaces the
            // earlier raw scene codes.
            _functionHelper = new CapabilityFunctionHelper(ip);
            // 获取配置场景模式能力并转换
            _sceneCapabilities = _functionHelper.GetImageSceneCapability().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            // Only the plain scene list is rebuilt here; the combined and plate lists keep
            // whatever they held.
            InitSceneCapability();
        }

        /// <summary>
        /// 车牌模式需要组合车牌Caps和场景Caps
        /// </summary>
        /// <param name="ip"></param>
        public void InitWithLicensePlateSource(string ip)
        {
            _functionHelper = new CapabilityFunctionHelper(ip);
            // The scene codes are fetched again because the union needs them even if InitSource
            // never ran. They also replace what CheckSceneById and CheckSceneByName read.
            _sceneCapabilities = _functionHelper.GetImageSceneCapability().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();//场景模式能力
            _licensePlateCapabilities = _functionHelper.GetLicencePlateModeCapacity().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();//车牌模式能力

            // Add appends to the existing list, so without this Clear a second call would carry
            // the previous device's codes into the union.
            _sceneWithLicensePlateCapabilities.Clear();
            _sceneCapabilities.ForEach(x => _sceneWithLicensePlateCapabilities.Add(x));
            _licensePlateCapabilities.ForEach(x => _sceneWithLicensePlateCapabilities.Add(x));

            // Distinct compares the code strings. For example, scene "2,3" with plate "3,7" gives
            // the codes 2, 3 and 7, each once. Differently written equal numbers such as "03" and
            // "3" both remain, and "03" then matches no case in the switch.
            _sceneWithLicensePlateCapabilities = (_sceneWithLicensePlateCapabilities.Distinct()).ToList();//将两个能力合并并去重             

            // Both builds run after the union exists. The plate list is built from the raw plate
            // codes, not from the union.
            InitSceneWithLicensePlateCapability();
            InitLicensePlateCapability();
        }


        private void InitSceneCapability()//场景模式
        {
            SceneCapability.Clear();
            // Codes match as exact strings from "0" to "14"; anything larger or padded adds
            // nothing. A code repeated by the device adds a second entry with the same Id, which
            // the Get methods never reach.
            for (int i = 0; i < _sceneCapabilities.Count; i++)
            {
                switch (_sceneCapabilities[i])
                {
                    case "0":
                        SceneCapability.Add(new CabModel { Id = 0, Name = "自定义" });
                        break;
                    case "1":
                        SceneCapability.Add(new CabModel { Id = 1, Name = "室内" });
                        break;
                    case "2":
                        SceneCapability.Add(new CabModel { Id = 2, Name = "通用" });
                        break;
                    case "3":
                        SceneCapability.Add(new CabModel { Id = 3, Name = "车牌" });
                        break;
                    case "4":
                        SceneCapability.Add(new CabModel { Id = 4, Name = "星光" });
                        break;
                    case "5":
                        SceneCapability.Add(new CabModel { Id = 5, Name = "客观" });
                        break;
                    case "6":
                        SceneCapability.Add(new CabModel { Id = 6, Name = "高感光" });
                        break;
                    case "7":
                        SceneCapability.Add(new CabModel { Id = 7, Name = "道路强光抑制" });
                        break;
                    case "8":
                        SceneCapability.Add(new CabModel { Id = 8, Name = "宽动态" });
                        break;
                    case "9":
                        SceneCapability.Add(new CabModel { Id = 9, Name = "标准" });
                        break;
                    case "10":
                        SceneCapability.Add(new CabModel { Id = 10, Name = "明亮" });
                        break;
                    case "11":
                        SceneCapability.Add(new CabModel { Id = 11, Name = "艳丽" });
                        break;
                    case "12":
                        SceneCapability.Add(new CabModel { Id = 12, Name = "园区强光抑制" });
                        break;
                    case "13":
                        SceneCapability.Add(new CabModel { Id = 13, Name = "人脸" });
                        break;
                    case "14":
                        SceneCapability.Add(new CabModel { Id = 14, Name = "通透" });
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetSceneIdByName(string name)//查找能力对应Id
        {
            var model = SceneCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            // -1 when no entry has exactly this name, including for a null name.
            return model == null ? -1 : model.Id;
        }


        public string GetSceneNameById(int id)//查找ID对应名称
        {
            var model = SceneCapability.Where(x => x.Id == id).FirstOrDefault();
            // Empty string when no entry carries this Id, for example Id 15 or -1.
            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 通过Caps查询SceneCapability
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckSceneById(int id)//查找Caps能力是否存在
        {
            // Reads the raw scene codes, so an unnamed code still counts as present.
            foreach (var item in _sceneCapabilities)
            {
                // Convert.ToInt32 throws FormatException for a non-numeric code and
                // OverflowException for a value beyond int range. It accepts surrounding
                // whitespace.
                if (Convert.ToInt32(item) == id) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询SceneCapability
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckSceneByName(string name)//查找能力对应名称是否存在
        {
            foreach (var item in _sceneCapabilities)
            {
                // A numeric code without an entry, such as "20", gives an empty name. So an empty
                // name returns true whenever such a code is present.
                if (GetSceneNameById(Convert.ToInt32(item)).Equals(name)) return true;
            }
            return false;
        }

        private void InitSceneWithLicensePlateCapability()//场景与车牌组合模式
        {
            SceneWithLicensePlateCapability.Clear();
            // The union holds each code string once, so unlike the other two lists this one cannot
            // get duplicate entries.
            for (int i = 0; i < _sceneWithLicensePlateCapabilities.Count; i++)
            {
                switch (_sceneWithLicensePlateCapabilities[i])
                {
                    case "0":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 0, Name = "自定义" });
                        break;
                    case "1":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 1, Name = "室内" });
                        break;
                    case "2":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 2, Name = "通用" });
                        break;
                    case "3":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 3, Name = "车牌" });
                        break;
                    case "4":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 4, Name = "星光" });
                        break;
                    case "5":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 5, Name = "客观" });
                        break;
                    case "6":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 6, Name = "高感光" });
                        break;
                    case "7":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 7, Name = "道路强光抑制" });
                        break;
                    case "8":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 8, Name = "宽动态" });
                        break;
                    case "9":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 9, Name = "标准" });
                        break;
                    case "10":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 10, Name = "明亮" });
                        break;
                    case "11":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 11, Name = "艳丽" });
                        break;
                    case "12":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 12, Name = "园区强光抑制" });
                        break;
                    case "13":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 13, Name = "人脸" });
                        break;
                    case "14":
                        SceneWithLicensePlateCapability.Add(new CabModel { Id = 14, Name = "通透" });
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetSceneWithLicensePlateIdByName(string name)//查找能力对应Id
        {
            var model = SceneWithLicensePlateCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return model == null ? -1 : model.Id;
        }


        public string GetSceneWithLicensePlateNameById(int id)//查找ID对应名称
        {
            var model = SceneWithLicensePlateCapability.Where(x => x.Id == id).FirstOrDefault();
            // Searches the combined list, so an Id offered only as a plate mode still resolves to
            // its name.
            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 通过Caps查询SceneWithLicensePlate
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckSceneWithLicensePlateById(int id)//查找Caps能力是否存在
        {
            foreach (var item in _sceneWithLicensePlateCapabilities)
            {
                // Reads the union, so a code offered only as a plate mode also returns true here.
                if (Convert.ToInt32(item) == id) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询SceneWithLicensePlate
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckSceneWithLicensePlateByName(string name)//查找能力对应名称是否存在
        {
            foreach (var item in _sceneWithLicensePlateCapabilities)
            {
                // Names come from the combined list, so plate-only modes match by name too, and an
                // empty name matches any unnamed numeric code.
                if (GetSceneWithLicensePlateNameById(Convert.ToInt32(item)).Equals(name)) return true;
            }
            return false;
        }

        private void InitLicensePlateCapability()//车牌模式
        {
            LicensePlateCapability.Clear();
            // Same code-to-name table as the scene list, applied to the plate codes alone.
            for (int i = 0; i < _licensePlateCapabilities.Count; i++)
            {
                switch (_licensePlateCapabilities[i])
                {
                    case "0":
                        LicensePlateCapability.Add(new CabModel { Id = 0, Name = "自定义" });
                        break;
                    case "1":
                        LicensePlateCapability.Add(new CabModel { Id = 1, Name = "室内" });
                        break;
                    case "2":
                        LicensePlateCapability.Add(new CabModel { Id = 2, Name = "通用" });
                        break;
                    case "3":
                        LicensePlateCapability.Add(new CabModel { Id = 3, Name = "车牌" });
                        break;
                    case "4":
                        LicensePlateCapability.Add(new CabModel { Id = 4, Name = "星光" });
                        break;
                    case "5":
                        LicensePlateCapability.Add(new CabModel { Id = 5, Name = "客观" });
                        break;
                    case "6":
                        LicensePlateCapability.Add(new CabModel { Id = 6, Name = "高感光" });
                        break;
                    case "7":
                        LicensePlateCapability.Add(new CabModel { Id = 7, Name = "道路强光抑制" });
                        break;
                    case "8":
                        LicensePlateCapability.Add(new CabModel { Id = 8, Name = "宽动态" });
                        break;
                    case "9":
                        LicensePlateCapability.Add(new CabModel { Id = 9, Name = "标准" });
                        break;
                    case "10":
                        LicensePlateCapability.Add(new CabModel { Id = 10, Name = "明亮" });
                        break;
                    case "11":
                        LicensePlateCapability.Add(new CabModel { Id = 11, Name = "艳丽" });
                        break;
                    case "12":
                        LicensePlateCapability.Add(new CabModel { Id = 12, Name = "园区强光抑制" });
                        break;
                    case "13":
                        LicensePlateCapability.Add(new CabModel { Id = 13, Name = "人脸" });
                        break;
                    case "14":
                        LicensePlateCapability.Add(new CabModel { Id = 14, Name = "通透" });
                        break;
                    default:
                        break;
                }
            }
        }

        public int GetLicensePlateIdByName(string name)//查找能力对应Id
        {
            var model = LicensePlateCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();
            return model == null ? -1 : model.Id;
        }


        public string GetLicensePlateNameById(int id)//查找ID对应名称
        {
            var model = LicensePlateCapability.Where(x => x.Id == id).FirstOrDefault();
            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 通过Caps查询LicensePlateCapability
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckLicensePlateById(int id)//查找Caps能力是否存在
        {
            foreach (var item in _licensePlateCapabilities)
            {
                // Reads the raw plate codes, so a code above "14" counts as present even though it
                // has no name.
                if (Convert.ToInt32(item) == id) return true;
            }
            return false;
        }
        /// <summary>
        /// 通过Caps查询LicensePlateCapability
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckLicensePlateByName(string name)//查找能力对应名称是否存在
        {
            foreach (var item in _licensePlateCapabilities)
            {
                // Only plate codes are consulted; a mode offered solely as a scene returns false
                // here.
                if (GetLicensePlateNameById(Convert.ToInt32(item)).Equals(name)) return true;
            }
            return false;
        }
    }
}
