/*
 * Reads a camera's version string, which is comma-separated "code.version" items, and sorts the
 * items into five fields of an ODMVersionModel by code 1 to 5. Each call to GetODMVersionInfo
 * fetches fresh data through InitSource.
 */
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class ODMVersionCaps
    {
        private CapabilityFunctionHelper _functionHelper;
        private System.Collections.Generic.List<string> _odmVersionList;

        public void InitSource(string ip)
        {
            _functionHelper = new CapabilityFunctionHelper(ip);
            _odmVersionList = _functionHelper.GetODMVersion().Split(',').ToList();
        }

        /// <summary>
        /// 获取ODMVersion信息
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public ODMVersionModel GetODMVersionInfo(string ip)
        {
            ODMVersionModel odmVersionModel = new ODMVersionModel();
            // InitSource runs on every call, so the result always reflects the camera at this IP,
            // not an earlier one.
            InitSource(ip);

            foreach (var item in _odmVersionList)
            {
                var splits = item.Split('.').ToList();

                // Unknown codes are ignored and later duplicates overwrite earlier ones. For
                // "1.3.2", only "3" is kept, because parts after the second are dropped. A known
                // code without a dot throws on splits[1].
                switch (splits[0])
                {
                    case "1":
                        odmVersionModel.LogoVer = splits[1];
                        break;
                    case "2":
                        odmVersionModel.CustomizedVer = splits[1];
                        break;
                    case "3":
                        odmVersionModel.AlarmAudioVer = splits[1];
                        break;
                    case "4":
                        odmVersionModel.ImageVer = splits[1];
                        break;
                    case "5":
                        odmVersionModel.LanguageVer = splits[1];
                        break;
                }
            }

            return odmVersionModel;
        }
    }
}
