using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// 设备SDK的初始化/释放（按接口类型取SDK控制），结果输出到插件日志
    /// </summary>
    public class IPCSDKControl
    {
        public string MagnetID { get; private set; }

        public ApiType ApiType { get; private set; }

        private readonly ISDKControl _sdkControl;

        public IPCSDKControl(string magnetId, ApiType apiType)
        {
            MagnetID = magnetId;
            ApiType = apiType;
            // The SDK control is picked once per instance from the same ApiType passed to the
            // controller, so every init and cleanup on this object uses that one SDK.
            _sdkControl = new DeviceController(apiType).GetSDKControl(apiType);
        }

        public bool SDKInit()
        {
            ResultModel<string> result = _sdkControl.SDK_Initiate();
            // The log entry is keyed by MagnetID and flagged as an error only on failure, when the
            // SDK's own message is appended.
            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, result.Result ? "SDK初始化成功" : "SDK初始化失败：" + result.Message, !result.Result);
            return result.Result;
        }

        public bool SDKCleanUp()
        {
            // Unlike init, cleanup writes nothing to the log and reports only its success flag.
            return _sdkControl.SDK_CleanUp().Result;
        }
    }
}
