using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.Models;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace NVRModuleCustomTool.Plugin.TestStudio.Model
{
    /// <summary>
    /// 编程器工厂用的板卡完整结构
    /// </summary>
    public class UUTBoard : CBoard
    {
        /// <summary>
        /// 是否需要进行软件版本更新
        /// </summary>
        public bool IsNeedSoftwareUpdate { get; set; } = true;
    }
}
