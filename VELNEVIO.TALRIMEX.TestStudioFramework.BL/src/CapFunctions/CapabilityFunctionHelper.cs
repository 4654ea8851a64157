using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    /// <summary>
    /// 设备能力查询帮助类：第一次取值时从设备读一次能力集（LAPI，JSON 对象），之后的取值都读这份能力集。
    /// 列表类能力是英文逗号分隔的ID串（如 "0,2,3"），设备未给出的能力为空串。
    /// </summary>
    public class CapabilityFunctionHelper
    {
        /// <summary>
        /// 能力集的 LAPI 地址
        /// </summary>
        public const string CapabilitiesUrl = "http://{0}/LAPI/V1.0/System/Customized/Capabilities";

        /// <summary>
        /// 设备默认登录用户名/密码（调用方只给出 IP）：与 SWFuncSet(ip) 的内置账号相同
        /// </summary>
        public static string UserName = "admin";
        public static string Password = "<device-password>";

        private readonly string _ip;
        /// <summary>
        /// This stays null until the first read succeeds. A failed read throws and leaves it null,
        /// so the next access asks the device again.
        /// </summary>
        private JObject _caps;

        public CapabilityFunctionHelper(string ip)
        {
            _ip = ip;
        }

        /// <summary>
        /// 设备能力集；读取失败时抛出异常（无法判断设备能力）
        /// </summary>
        private JObject Caps
        {
            get
            {
                if (_caps == null)
                {
                    string message;
                    // The whole capability set is fetched once per helper instance. Every getter
                    // on the same instance reuses this reply.
                    string reply = WebApiFunc.Request(string.Format(CapabilitiesUrl, _ip), UserName, Password,
                        "GET", "", "application/x-www-form-urlencoded", out message);
                    // An empty reply counts as a failure, and message then carries the reason.
                    Root<JObject> root = string.IsNullOrEmpty(reply) ? null : JObject.Parse(reply).ToObject<Root<JObject>>();
                    if (root == null || root.Response == null)
                        throw new Exception("获取设备能力失败：" + message);
                    if (root.Response.StatusCode != 0)
                        throw new Exception("获取设备能力失败：" + root.Response.StatusString);
                    // A successful reply with no Data is cached as an empty object. Every
                    // capability then reads as empty, and the device is not asked again.
                    _caps = root.Response.Data ?? new JObject();
                }
                return _caps;
            }
        }

        private string GetCap(string name)
        {
            JToken token = Caps[name];
            // A missing key and a JSON null both give an empty string. Arrays and objects come
            // back as their JSON text.
            return token == null || token.Type == JTokenType.Null ? string.Empty : token.ToString();
        }

        private bool GetFlag(string name)
        {
            string value = GetCap(name);
            // Only "1" or a case-insensitive "true" counts as set. "0", an empty value or anything
            // else gives false.
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public string GetImageSceneCapability() { return GetCap("ImageSceneCapability"); }//场景模式

        public string GetLicencePlateModeCapacity() { return GetCap("LicencePlateModeCapacity"); }//车牌模式

        public bool IsSupportLicencePlateMode() { return GetFlag("IsSupportLicencePlateMode"); }

        public string GetODMVersion() { return GetCap("ODMVersion"); }//"类型.版本" 列表

        public string GetOSDInfoType() { return GetCap("OSDInfoType"); }

        public string GetOSDFontStyle() { return GetCap("OSDFontStyle"); }

        public string GetOSDFontSize() { return GetCap("OSDFontSize"); }

        public string GetOSDMargin() { return GetCap("OSDMargin"); }

        public string GetLedCapacity() { return GetCap("LedCapacity"); }//灯板类型

        public string GetLightMode() { return GetCap("LightMode"); }

        public string GetPhotosensitiveCapacity() { return GetCap("PhotosensitiveCapacity"); }

        public string GetCurrentPhotosensitive() { return GetCap("CurrentPhotosensitive"); }

        public string GetVinModeCapability() { return GetCap("VinModeCapability"); }

        /// <summary>
        /// 默认VinMode：[{"Key":..,"Value":..}]
        /// </summary>
        public List<KeyValueModel> GetDefaultVinModeCapability()
        {
            List<KeyValueModel> list = new List<KeyValueModel>();
            JArray array = Caps["DefaultVinModeCapability"] as JArray;
            if (array != null)
            {
                foreach (JToken item in array)
                    list.Add(new KeyValueModel((string)item["Key"], (string)item["Value"]));
            }
            return list;
        }

        public string GetLanguageList() { return GetCap("LanguageList"); }

        public string GetIsSupportWiFiODM() { return GetCap("IsSupportWiFiODM"); }//0 不支持 1 支持

        public string GetImageExposureMeteringCapability() { return GetCap("ImageExposureMeteringCapability"); }

        public string GetHumanDetectionCapacity() { return GetCap("HumanDetectionCapacity"); }

        public string GetEncodeFormatCapability() { return GetCap("EncodeFormatCapability"); }

        public bool IsSupportAlarmAudio() { return GetFlag("IsSupportAlarmAudio"); }

        /// <summary>
        /// 告警音频文件个数
        /// </summary>
        public int GetAlarmFileNum()
        {
            int num;
            // A missing or non-numeric value gives 0, the same as a device with no alarm files.
            return int.TryParse(GetCap("AlarmFileNum"), out num) ? num : 0;
        }
    }
}
