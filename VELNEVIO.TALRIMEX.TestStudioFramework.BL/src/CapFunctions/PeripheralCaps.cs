/*
 * Holds two id/name tables, one for LED types and one for lens types, and converts between id and
 * name in each direction. Each table must be filled by its Init method first. The LED table keeps
 * only the caller's ids it recognises, while the lens table is fixed. A miss returns -1 or
 * string.Empty.
 */
using System.Linq;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class PeripheralCaps
    {
        /// <summary>
        /// Both lists are public and start empty, so lookups miss until the matching Init method
        /// runs.
        /// </summary>
        public System.Collections.Generic.List<CabModel> LedTypeCapability = new System.Collections.Generic.List<CabModel>();
        public System.Collections.Generic.List<CabModel> LensTypeCapability = new System.Collections.Generic.List<CabModel>();

        public void InitLedTypeSource(System.Collections.Generic.List<string> ledTypeIdList)
        {
            InitLedTypeCapability(ledTypeIdList);
        }

        public void InitLensTypeSource()
        {
            InitLensTypeCapability();
        }

        /// <summary>
        /// 初始化补光灯能力
        /// </summary>
        private void InitLedTypeCapability(System.Collections.Generic.List<string> ledTypeIdList)
        {
            LedTypeCapability.Clear();

            for (int i = 0; i < ledTypeIdList.Count; i++)
            {
                // Only "2" and "3" add rows; other ids are silently skipped. For example,
                // ["1","3","3"] yields two rows with Id 3, and lookups return the first.
                switch (ledTypeIdList[i])
                {
                    case "2":
                        LedTypeCapability.Add(new CabModel { Id = 2, Name = "暖光" });
                        break;
                    case "3":
                        LedTypeCapability.Add(new CabModel { Id = 3, Name = "红外" });
                        break;
                }
            }
        }

        /// <summary>
        /// 根据Name获取Id
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetLedTypeIdByName(string name)
        {
            // The name must match exactly. Equals is ordinal and case-sensitive, so a name with
            // extra spaces returns -1.
            var model = LedTypeCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();

            return model == null ? -1 : model.Id;
        }

        /// <summary>
        /// 根据Id获取Name
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetLedTypeNameById(int id)
        {
            var model = LedTypeCapability.Where(x => x.Id == id).FirstOrDefault();

            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 初始化镜头类型
        /// </summary>
        private void InitLensTypeCapability()
        {
            LensTypeCapability.Clear();
            // These ids and names are fixed and do not come from the camera, so the table is the
            // same for every device.
            LensTypeCapability.Add(new CabModel { Id = 1, Name = "定焦" });
            LensTypeCapability.Add(new CabModel { Id = 2, Name = "变焦" });
        }

        /// <summary>
        /// 根据Name获取Id
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetLensTypeIdByName(string name)
        {
            var model = LensTypeCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();

            return model == null ? -1 : model.Id;
        }

        /// <summary>
        /// 根据Id获取Name
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetLensTypeNameById(int id)
        {
            var model = LensTypeCapability.Where(x => x.Id == id).FirstOrDefault();

            return model == null ? string.Empty : model.Name;
        }
    }
}
