/*
 * Adapts the NETDEVSDK start-up and shutdown calls to the ISDKControl contract, turning each
 * native return code into a ResultModel with empty data on success or the SDK's last error code as
 * text.
 */
using Torrolor.LANVATRA.DeviceCommunication.Model;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV3
{
    public class SDKV3Control:NETDEVSDK,ISDKControl
    {
        public SDKV3Control()
        {
          
        }

        public ResultModel<string> SDK_Initiate()
        {
            ResultModel<string> result = new ResultModel<string>();
            var ret = NETDEVSDK.NETDEV_Init();
            // 1 means success; any other value reads NETDEV_GetLastError right away, so the code
            // belongs to this call.
            if (1 == ret)
                result.SetData("");
            else
                result.SetError(NETDEVSDK.NETDEV_GetLastError().ToString());

            return result;
        }

        public ResultModel<string> SDK_CleanUp()
        {
            ResultModel<string> result = new ResultModel<string>();

            var ret = NETDEVSDK.NETDEV_Cleanup();
            if (1 == ret)
                result.SetData("");
            else
                result.SetError(NETDEVSDK.NETDEV_GetLastError().ToString());

            return result;
        }


    }
}
