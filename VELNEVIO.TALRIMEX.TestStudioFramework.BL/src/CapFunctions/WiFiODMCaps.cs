/*
 * Reads one WiFi ODM support flag for a camera and exposes it as a bool.
 */
using System;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions
{
    public class WiFiODMCaps
    {
        private CapabilityFunctionHelper _functionHelper;

        private string wifiODM = string.Empty;

        public void InitSource(string ip)
        {
            _functionHelper = new CapabilityFunctionHelper(ip);
            // 获取是否支持WiFiODM能力并转换（0 不支持 1 支持）
            InitWiFiODMCapsCapability();
        }

        private void InitWiFiODMCapsCapability()
        {
            wifiODM = _functionHelper.GetIsSupportWiFiODM();
        }


        public bool GetIsSupportWiFiODM()
        {
            // Null, empty or "0" mean false, and any other string, not only "1", means true.
            // Before InitSource the field is empty, so the result is false.
            if (string.IsNullOrEmpty(wifiODM) || wifiODM.Equals("0")) return false;
            else return true;
        }
    }
}
