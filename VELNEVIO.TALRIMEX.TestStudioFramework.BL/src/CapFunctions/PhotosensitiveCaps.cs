using System;
using System.Linq;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    /// <summary>
    /// Lists the light sensor modes a camera supports and holds the mode it currently uses.
    /// </summary>
    public class PhotosensitiveCaps
    {
        public System.Collections.Generic.List<CabModel> PhotosensitiveCapability = new System.Collections.Generic.List<CabModel>();
        public string CurrentPhotosensitive = string.Empty;

        private CapabilityFunctionHelper _functionHelper;
        private System.Collections.Generic.List<string> _photosensitiveCapabilities;
        private string _photosensitive;

        public void InitSource(string ip)
        {
            // The capability string must be comma-separated numeric codes; only "1" and "2" become
            // entries in PhotosensitiveCapability.
            _functionHelper = new CapabilityFunctionHelper(ip);

            _photosensitiveCapabilities = _functionHelper.GetPhotosensitiveCapacity().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            _photosensitive = _functionHelper.GetCurrentPhotosensitive();

            // PhotosensitiveCapability is cleared first, so calling InitSource again replaces the
            // modes with those of the current camera.
            PhotosensitiveCapability.Clear();
            InitPhotosensitiveCapability();
        }

        /// <summary>
        /// 初始化光敏能力
        /// </summary>
        private void InitPhotosensitiveCapability()
        {
            for (int i = 0; i < _photosensitiveCapabilities.Count; i++)
            {
                switch (_photosensitiveCapabilities[i])
                {
                    case "1":
                        PhotosensitiveCapability.Add(new CabModel { Id = 1, Name = "硬光敏" });
                        break;
                    case "2":
                        PhotosensitiveCapability.Add(new CabModel { Id = 2, Name = "软光敏" });
                        break;
                }
            }

            CurrentPhotosensitive = _photosensitive;
        }

        /// <summary>
        /// 根据Name获取Id
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetPhotosensitiveIdByName(string name)
        {
            var model = PhotosensitiveCapability.Where(x => x.Name.Equals(name)).FirstOrDefault();

            return model == null ? -1 : model.Id;
        }

        /// <summary>
        /// 根据Id获取名称
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetPhotosensitiveNameById(int id)
        {
            var model = PhotosensitiveCapability.Where(x => x.Id == id).FirstOrDefault();

            return model == null ? string.Empty : model.Name;
        }

        /// <summary>
        /// 用ID检查是否存在
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckPhotosensitiveById(int id)
        {
            // Checks the raw codes from the camera, so an id the camera reports but the table does
            // not name still returns true. Empty entries are dropped in InitSource; any non-numeric
            // entry makes Convert.ToInt32 throw.
            foreach (var item in _photosensitiveCapabilities)
            {
                if (Convert.ToInt32(item) == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 用Name检查是否存在
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool CheckPhotosensitiveByName(string name)
        {
            foreach (var item in _photosensitiveCapabilities)
            {
                // Unnamed codes map to an empty string, so passing an empty name returns true if
                // the camera reports any code other than 1 or 2.
                if (GetPhotosensitiveNameById(Convert.ToInt32(item)).Equals(name))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
