using System;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    /// <summary>
    /// 单台IPC的控制：登录、实况、抓图、ICR、云台、声音、对讲走设备接口（SDK），补光灯和WiFi走LAPI
    /// </summary>
    public class IPCControler
    {
        public string MagnetID { get; private set; }

        /// <summary>
        /// 设备地址（可重设）
        /// </summary>
        public string IP { get; set; }

        public IIPCDevice IPC { get; private set; }

        private string _userName = string.Empty;
        private string _password = string.Empty;

        public IPCControler(string magnetId, string ip, ApiType apiType)
        {
            MagnetID = magnetId;
            IP = ip;
            // The same apiType picks both the controller and the device implementation.
            IPC = new DeviceController(apiType).GetIPCDevice(apiType);
        }

        public bool Login(string userName, string password)
        {
            // Credentials are kept because the LAPI calls (lamp, WiFi) authenticate on each
            // request. Before Login they are empty strings.
            _userName = userName;
            _password = password;
            // The SDK login uses IP as it is now; later LAPI calls read IP again, so changing it
            // only affects those calls.
            return IPC.Login(IP, userName, password).Result;
        }

        public bool Logout()
        {
            return IPC.Logout().Result;
        }

        public bool StartRealPlay(IntPtr handle)
        {
            return IPC.StartRealPlay(handle).Result;
        }

        public bool StopRealPlay()
        {
            return IPC.StopRealPlay().Result;
        }

        /// <summary>
        /// 抓图保存到本地文件
        /// </summary>
        public bool SnapPicture(string fileName, bool isBmp)
        {
            return IPC.LocalSnapShot(fileName, isBmp).Result;
        }

        /// <summary>
        /// ICR切换：true 彩色（日），false 黑白（夜）
        /// </summary>
        public bool ControlICRMode(bool colorCard)
        {
            return IPC.ControlICRMode(colorCard).Result;
        }

        public bool SetPTZControl(PTZControlModel ptzControlModel)
        {
            return IPC.SetPTZControl(ptzControlModel).Result;
        }

        public bool OpenSound()
        {
            return IPC.OpenSound().Result;
        }

        public bool CloseSound()
        {
            return IPC.CloseSound().Result;
        }

        public bool StartTwoWayAudio()
        {
            return IPC.StartTwoWayAudio().Result;
        }

        public bool StopTwoWayAudio()
        {
            // The two-way audio session is stopped through StopTalk.
            return IPC.StopTalk().Result;
        }

        #region 补光灯（灯光模式：1 白光，2 红外，0 关闭）
        public Tuple<bool, string> OpenLamp_WH()
        {
            return SetLightMode(1);
        }

        public Tuple<bool, string> OpenLamp_IR()
        {
            return SetLightMode(2);
        }

        public Tuple<bool, string> CloseLamp()
        {
            return SetLightMode(0);
        }

        private Tuple<bool, string> SetLightMode(int lightMode)
        {
            // A new LAPI helper is built per call with the current IP and the stored credentials.
            ResultModel<object> result = new IPCLapiHelper(IP, _userName, _password).SetLightInfo(new LightModeInfo { LightMode = lightMode });
            return new Tuple<bool, string>(result.Result, result.Message);
        }
        #endregion

        /// <summary>
        /// WiFi连接配置
        /// </summary>
        public bool WiFiConfig(string ssid, string key)
        {
            try
            {
                string sUrl = string.Format("http://{0}/LAPI/V1.0/NetWork/WiFi/Configuration", IP);
                string content = new { Enable = 1, SSID = ssid, Key = key }.ToJson();
                string message;
                string reply = WebApiFunc.Request(sUrl, _userName, _password, "PUT", content, "application/x-www-form-urlencoded", out message);
                Root<string> root = ObjectExtensions.JsonDeserializeObject<Root<string>>(reply);
                // Success requires a parsed response with StatusCode 0; a null or unparsable reply
                // counts as failure.
                return root != null && root.Response != null && root.Response.StatusCode == 0;
            }
            catch (Exception)
            {
                // Any exception, including network or parse errors, is reported only as false.
                return false;
            }
        }
    }
}
