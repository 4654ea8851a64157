/*
 * Wraps native SDK start-up and shutdown in ResultModel<string> results: success becomes empty
 * data, and any other code becomes an error holding the code as decimal text. SDK_Initiate also
 * treats the already-initialised code as success, so a repeated start does not fail; SDK_CleanUp
 * accepts only the success code.
 */
using Torrolor.LANVATRA.DeviceCommunication.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV1
{
    public class SDKV1Control : IPCFunctions, ISDKControl
    {
        public SDKV1Control()
	    {
	    }

        public ResultModel<string> SDK_Initiate()
        {
            ResultModel<string> result = new ResultModel<string>();
            uint u32Result = IMOS_MW_Initiate();

            // Any other code, such as 0x1ce for an uninitialised SDK, is reported as its decimal
            // text, here "462".
            if (u32Result == (uint)ErrorInfo.SDKResult_执行成功 || u32Result == (uint)ErrorInfo.SDKResult_SDK已初始化)
                result.SetData("");
            else result.SetError(u32Result.ToString());

            return result;
        }

        /// <summary>
        /// 用于关闭SDK（跟IMOS_MW_Initiate匹配，主进程退出前调用）
        /// 返回值：SDKResult_执行成功-成功；其他-错误码
        /// 调用方：外部调用
        /// </summary>
        /// <returns></returns>
        public ResultModel<string> SDK_CleanUp()
        {
            ResultModel<string> result = new ResultModel<string>();
            uint u32Result = IMOS_MW_Cleanup();

            if (u32Result == (uint)ErrorInfo.SDKResult_执行成功)
                result.SetData("");
            else result.SetError(u32Result.ToString());

            return result;
        }

    }
}
