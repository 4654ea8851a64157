/*
 * Declares the SDK's initialise and clean-up pair of calls, each returning its outcome as a
 * string-typed ResultModel.
 */
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.Model
{
    public interface ISDKControl
    {
        /// <summary>
        /// 初始化
        /// </summary>
        ResultModel<string> SDK_Initiate();


        /// <summary>
        /// 反初始化
        /// </summary>
        ResultModel<string> SDK_CleanUp();


    }
}
