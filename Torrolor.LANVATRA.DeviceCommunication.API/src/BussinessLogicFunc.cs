/*
 * Wraps one IIPCDevice and exposes device operations to callers, gating each by the SDK type
 * captured at construction. Operations both SDK types share go straight to the device. The rest
 * switch on that type: they forward to the device for the supported type and otherwise return an
 * error result carrying the shared unsupported-interface message. Input models are unpacked into
 * the plain arguments the device methods take. Discovery and ICR auto mode add their own logic and
 * turn exceptions into error results. Discovery calls the SDKV3 native functions directly, and
 * auto mode reads the exposure settings, changes one field and writes them back.
 */
using System;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;

using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace Torrolor.LANVATRA.DeviceCommunication.API
{
    /// <summary>
    /// 对外提供接口功能
    /// </summary>
    public class BussinessLogicFunc {
        /// <summary>
        /// 设备实例
        /// </summary>
        private IIPCDevice ipcDeice;

        /// <summary>
        /// SDK类型
        /// </summary>
        private ApiType currentApiType;

        /// <summary>
        /// Error message placed in every result whose operation the current SDK type does not
        /// support; any ApiType value other than SDKV1 and SDKV3 also gets it through the default
        /// branches.
        /// </summary>
        private string NotSupportInterface="不支持此接口";

       /// <summary>
       /// 构造函数
       /// </summary>
       /// <param name="_ipcDeice">设备实例</param>
        public BussinessLogicFunc(IIPCDevice _ipcDeice) { 
            ipcDeice=_ipcDeice;
            // The type is read once here, so every switch below routes by the device's ApiType as
            // it was at construction time.
            currentApiType = _ipcDeice.ApiType;
        }

        #region 公共接口
        /// <summary>
        /// 登录设备
        /// </summary>
        public ResultModel<string> Login(LoginInputModel loginInputModel) {
            // Unpacks address, user name and password from the input model; the model is read
            // without a null check, so a null argument throws here.
            return ipcDeice.Login(loginInputModel.ServerIP, loginInputModel.WebUserName, loginInputModel.WebPassword);
        }

        /// <summary>
        /// 登出设备
        /// </summary>
        public ResultModel<string> Logout()
        {
            return ipcDeice.Logout();
        }
        
        /// <summary>
        /// 配置SDK日志存放路径
        /// </summary>
        public ResultModel<string> SetLog(LogInputModel logInputModel) {
            // On SDKV1 the result is built here rather than taken from ipcDeice.SetLog, and
            // reports success with an empty string; SDKV3 and other types get the
            // unsupported-interface error.
            ResultModel<string> result = new ResultModel<string>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    ipcDeice.SetLog(logInputModel.FilePath);
                    result.SetData("");
                    break;
                case ApiType.SDKV3:
                    result.SetError(NotSupportInterface);
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 图像抓拍接口
        /// </summary>
        public ResultModel<string> LocalSnapShot(SnapInputModel snapInputModel)
        {
            // Passes the target path and the isBmpType flag straight to the device for both SDK
            // types.
            return ipcDeice.LocalSnapShot(snapInputModel.FilePath, snapInputModel.isBmpType);
        }

        /// <summary>
        /// 开启音频接口
        /// </summary>       
        public ResultModel<string> OpenSound()
        {
            // Same SDKV3-only pattern as the sound, focus, access-policy and Wi-Fi methods: this
            // fresh result only serves the error branches and is replaced by the device's own
            // result on SDKV3.
            ResultModel<string> result=new ResultModel<string>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    result.SetError(NotSupportInterface);
                    break;
                case ApiType.SDKV3:
                    // The device result replaces the local one, so its Result, Message and Data
                    // reach the caller unchanged.
                    result=ipcDeice.OpenSound();
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
            return result;
        }
      
        /// <summary>
        /// 关闭音频接口
        /// </summary>
        public ResultModel<string> CloseSound() { 
            ResultModel<string> result=new ResultModel<string>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    result.SetError(NotSupportInterface);
                    break;
                case ApiType.SDKV3:
                    result = ipcDeice.CloseSound();
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 设置定焦统计信息
        /// </summary>
        public ResultModel<string> SetFocusStatistics(ScreenSpilt screenSpilt)
        {
            ResultModel<string> result = new ResultModel<string>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    result.SetError(NotSupportInterface);
                    break;
                case ApiType.SDKV3:
                    result = ipcDeice.SetFocusStatistics(screenSpilt);
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取焦点值结果
        /// </summary>
        public ResultModel<FV> GetAreaFocusStat()
        {
            ResultModel<FV> result = new ResultModel<FV>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    result.SetError(NotSupportInterface);
                    break;
                case ApiType.SDKV3:
                    // The FV data comes only from the device on SDKV3; on other types the result
                    // holds an error and no data is set.
                    result = ipcDeice.GetAreaFocusStat();
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 关闭厂商标志及时间水印
        /// </summary>
        public ResultModel<string> SetOSDClose()
        {
            // Forwarded for every SDK type without a switch, leaving any support check to the
            // device implementation.
            return ipcDeice.SetOSDClose();
        }

        /// <summary>
        /// 获取设备SN号
        /// </summary>
        private ResultModel<string> GetSerialNumber()
        {
            ResultModel<string> result=new ResultModel<string>();
            string serialNumber=string.Empty;
            // The serial number comes back through the ref argument, not in the result; on failure
            // the device's result is returned as is, otherwise the string is copied into its data.
            result = ipcDeice.GetSerialNumber(ref serialNumber, true);
            if (!result.Result) return result;
            result.SetData(serialNumber);
            return result;
        }

        /// <summary>
        /// 设置访问策略
        /// </summary>
        /// <param name="accessPolicy">手机端访问策略</param>
        public ResultModel<string> SetAccessPolicy(AccessPolicy accessPolicy) { 
            ResultModel<string> result=new ResultModel<string>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    result.SetError(NotSupportInterface);
                    break;
                case ApiType.SDKV3:
                    result = ipcDeice.SetAccessPolicy(accessPolicy);
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
                        
            return result;
        }

        /// <summary>
        /// 查询移动端访问策略
        /// </summary>
        public ResultModel<AccessPolicy> GetAccessPolicy() {
            ResultModel<AccessPolicy> result = new ResultModel<AccessPolicy>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    result.SetError(NotSupportInterface);
                    break;
                case ApiType.SDKV3:
                    result = ipcDeice.GetAccessPolicy();
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 设置telnet
        /// </summary>
        public ResultModel<string> SetTelnetConfig(TelnetConifigInputModel telnetConifigInputModel) {
            // Only the Enable flag of the input model reaches the device.
            return ipcDeice.SetTelnetConfig(telnetConifigInputModel.Enable);
        }


        /// <summary>
        /// 启动实况
        /// </summary>
        public ResultModel<string> StartRealPlay(StartRealPlayInputModel startRealPlayInputModel)
        {
            // Passes the window handle and callback pointer from the input model unchanged to the
            // device for both SDK types.
            return ipcDeice.StartRealPlay(startRealPlayInputModel.WindowIntPtr, startRealPlayInputModel.CallBackFunIntPtr);
        }

        /// <summary>
        /// 关闭视频
        /// </summary>
        public ResultModel<string> StopRealPlay() {
            // Shared by both SDK types; on SDKV1, StopMediaStream also ends in this same device
            // call.
            return ipcDeice.StopRealPlay();
        }

        /// <summary>
        /// 启动视频转发
        /// </summary>
        public ResultModel<string> StartMediaStream(StartMediaStreamInputModel startMediaStreamInputModel) { 
            ResultModel<string> result=new ResultModel<string>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    // SDKV1 only: forwards to the PC address and port given in the input model.
                    result = ipcDeice.StartMediaStream(startMediaStreamInputModel.PCIpAddress, startMediaStreamInputModel.Port);
                    break;
                case ApiType.SDKV3:
                    result.SetError(NotSupportInterface);
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }

            return result;
        }

        /// <summary>
        /// 停止视频转发
        /// </summary>
        public ResultModel<string> StopMediaStream()
        {
            ResultModel<string> result = new ResultModel<string>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    // SDKV1 stops forwarding by calling the device's StopRealPlay, the same call
                    // the StopRealPlay method makes.
                    result = ipcDeice.StopRealPlay();
                    break;
                case ApiType.SDKV3:
                    result.SetError(NotSupportInterface);
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }

            return result;
        }
        
        /// <summary>
        /// 设置Wifi
        /// </summary>
        public ResultModel<string> SetWifiCfg(WifiCfg wifiCfg)
        {
            ResultModel<string> result = new ResultModel<string>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    result.SetError(NotSupportInterface);
                    break;
                case ApiType.SDKV3:
                    result = ipcDeice.SetWifiCfg(wifiCfg);
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取Wifi配置
        /// </summary>
        public ResultModel<WifiCfg> GetWiFiCfg()
        {
            ResultModel<WifiCfg> result = new ResultModel<WifiCfg>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    result.SetError(NotSupportInterface);
                    break;
                case ApiType.SDKV3:
                    // On SDKV1 the WifiCfg result holds an error and no configuration data.
                    result = ipcDeice.GetWiFiCfg();
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取Wifi状态
        /// </summary>
        public ResultModel<WiFiLinkStatus> WiFiLinkStatus()
        {
            ResultModel<WiFiLinkStatus> result = new ResultModel<WiFiLinkStatus>();
            switch (currentApiType)
            {
                case ApiType.SDKV1:
                    result.SetError(NotSupportInterface);
                    break;
                case ApiType.SDKV3:
                    result = ipcDeice.WiFiLinkStatus();
                    break;
                default:
                    result.SetError(NotSupportInterface);
                    break;
            }
            return result;
        }

        /// <summary>
        /// 控制IRCut
        /// </summary>
        public ResultModel<string> ControlIRCut(ControlIRCutInputModel controlIRInputModel)
        {
            // IsDayMode is passed straight through for both SDK types; on SDKV3, SetICRAutoMode is
            // the way back to automatic switching.
            return ipcDeice.ControlIRCut(controlIRInputModel.IsDayMode);
        }

        /// <summary>
        /// 控制彩转黑模式
        /// </summary>
        public ResultModel<string> ControlICRMode(ControlICRModeInputModel controlICRModeInputModel)
        {
            // Only the ColorCard value of the input model is forwarded.
            return ipcDeice.ControlICRMode(controlICRModeInputModel.ColorCard);
        }

        /// <summary>
        /// 设备发现(新接口)
        /// </summary>
        public ResultModel<string> DiscoveryDevice(string startIP, string endIP, NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack) {
            // The try block turns any exception thrown by the native calls into an error result
            // holding the exception text.
            ResultModel<string> result=new ResultModel<string>();
            try
            {
                switch (currentApiType)
                {
                    case ApiType.SDKV1:
                        result.SetError(NotSupportInterface);
                        break;
                    case ApiType.SDKV3:
                        #region 设备发现(新接口)
                        int failedCode = 0;
                        // Registers the caller's callback with a null user pointer; this must
                        // happen before discovery starts so that found devices have somewhere to
                        // be reported.
                        int errorCode = NETDEVSDK.NETDEV_SetDiscoveryCallBack(discoveryCallBack, IntPtr.Zero);
                        //返回0表示设置失败
                        if (failedCode == errorCode)
                        {
                            // The SDK's last error code is appended so the caller sees why
                            // registration failed, and discovery is not started.
                            result.SetError("set discovery callBack failed,the error is [" + NETDEVSDK.NETDEV_GetLastError() + "]");
                            return result;
                        }
                        // On success this only starts discovery. Devices arrive through the
                        // callback, and the returned result carries an empty string.
                        errorCode = NETDEVSDK.NETDEV_Discovery(startIP, endIP);

                        // The same zero-means-failure check applies to the discovery call; for
                        // example, a return of 0 yields "discovery failed,the error is [n]" with n
                        // from NETDEV_GetLastError.
                        if (failedCode == errorCode)
                        {
                            result.SetError("discovery failed,the error is [" + NETDEVSDK.NETDEV_GetLastError() + "]");
                            return result;
                        }
                        result.SetData("");
                        #endregion
                        break;
                    default:
                        result.SetError(NotSupportInterface);
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                // ex.ToString() keeps the exception type, message and stack trace in the error
                // text.
                result.SetError(ex.ToString());
                return result;
            }
        }

        /// <summary>
        /// 设置ICR为自动模式
        /// </summary>
        public ResultModel<string> SetICRAutoMode()
        {
            // SDKV3 only, done as read-modify-write so that every exposure field except the
            // day/night mode is sent back with its current value.
            ResultModel<string> result = new ResultModel<string>();
            try
            {
                switch (currentApiType)
                {
                    case ApiType.SDKV1:
                        result.SetError(NotSupportInterface);
                        break;
                    case ApiType.SDKV3:
                        #region 设置ICR为自动模式
                        //获取曝光配置
                        ResultModel<Exposure> expoResult = ipcDeice.GetExposure();
                        if (!expoResult.Result)
                        {
                            // If reading exposure fails, its message is copied into the string
                            // result and SetExposure is never called.
                            result.SetError(expoResult.Message);
                            return result;
                        }

                        Exposure exposure = expoResult.Data;

                        // A null DayNight would throw here; the catch below turns that into an
                        // error result.
                        exposure.DayNight.Mode = 0;//设为自动模式

                        //曝光设置(设置为自动模式)
                        result = ipcDeice.SetExposure(exposure);

                        break;
                        #endregion
                    default:
                        result.SetError(NotSupportInterface);
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                result.SetError(ex.ToString());
                return result;
            }
        }


        #endregion
    }
}
