/*
 * Creates device and SDK-control instances for the SDK type chosen at construction, which defaults
 * to SDKV3. Each Get call builds a new SDKV1 or SDKV3 object, stores it in a field and returns it,
 * so a later call replaces the earlier instance. An ApiType matching neither case leaves the field
 * as it was and returns that earlier instance, or null if none has been made.
 */
using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV1;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;


namespace Torrolor.LANVATRA.DeviceCommunication.API
{
    /// <summary>
    /// 设备管理类，用于提供设备实例
    /// </summary>
    public class DeviceController
    {
        #region 属性
        
        /// <summary>
        /// api类型
        /// </summary>
        public ApiType ApiType { private set; get; }

        #endregion

        #region 字段
        /// <summary>
        /// 设备实例
        /// </summary>
        private IIPCDevice ipcDeice;

        /// <summary>
        /// 设备sdk
        /// </summary>
        private ISDKControl sdkControl;

        #endregion

        #region 构造函数
        public DeviceController(ApiType apiType)
        {
            ApiType = apiType;
        }

        /// <summary>
        /// The parameterless form selects SDKV3.
        /// </summary>
        public DeviceController() {
            ApiType = ApiType.SDKV3;
        }
        #endregion


        
       

        #region 操作类
        /// <summary>
        /// 获取ipc设备操作实例
        /// </summary>
        public IIPCDevice GetIPCDevice()
        {
            // Uses the stored ApiType with UUId 0 and no message callback; the SDKV1 branch
            // ignores both.
            return GetIPCDevice(ApiType, 0, null);
        }

        /// <summary>
        /// 获取设备ipc设备操作类
        /// </summary>
        public IIPCDevice GetIPCDevice(ApiType apiType,int UUId=0, Func<int, string, SDKV3.ColorType, bool, bool> OutputMsgToDlg = null)
        {
            switch (apiType)
            {
                case ApiType.SDKV1:
                    ipcDeice = new SDKV1.IPCDevice();
                    break;
                case ApiType.SDKV3:
                    ipcDeice = new SDKV3.IPCDevice(UUId, OutputMsgToDlg);
                    break;

            }
            return ipcDeice;
        }

        /// <summary>
        /// Same as the overload above but takes the callback and UUId in reverse order, and passes
        /// them in that order to the SDKV3.IPCDevice constructor.
        /// </summary>
        public IIPCDevice GetIPCDevice(ApiType apiType, Func<int, string, SDKV3.ColorType, bool, bool> OutputMsgToDlg, int UUId)
        {
            switch (apiType)
            {
                case ApiType.SDKV1:
                    ipcDeice = new SDKV1.IPCDevice();
                    break;
                case ApiType.SDKV3:
                    ipcDeice = new SDKV3.IPCDevice(OutputMsgToDlg, UUId);
                    break;

            }
            return ipcDeice;
        }

        /// <summary>
        /// 获取SDK类功能实例
        /// </summary>
        public ISDKControl GetSDKControl()
        {
            return GetSDKControl(ApiType);
        }

        /// <summary>
        /// 获取SDK类功能实例
        /// </summary>
        public ISDKControl GetSDKControl(ApiType apiType)
        {
            switch (apiType)
            {
                case ApiType.SDKV1:
                    sdkControl = new SDKV1.SDKV1Control();
                    break;
                case ApiType.SDKV3:
                    sdkControl = new SDKV3.SDKV3Control();
                    break;

            }
            // Returns a new control for SDKV1 or SDKV3; for any other type the previous control,
            // or null, is returned.
            return sdkControl;
        }

        #endregion


    }
}
