using System.Windows.Forms;
using System.Runtime.InteropServices;

using Torrolor.LANVATRA.DeviceCommunication.SDKV1;

namespace Torrolor.LANVATRA.DeviceCommunication.SDKV1
{
    #region 接口IPCFunctions

    public class IPCFunctions
    {
        #region 初始化SDK与结束

        /// <summary>
        /// The native library is loaded by name from the DLL search path, and calls use cdecl,
        /// matching how the library exports them.
        /// </summary>
        [DllImport("MW_SDK.dll", CallingConvention = CallingConvention.Cdecl)]

        public static extern uint IMOS_MW_Initiate(); // 初始化SDK

        [DllImport("MW_SDK.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint IMOS_MW_Cleanup();


        #endregion

    }

    #endregion
}
