/*
 * Loads the cached system-configuration key/value list from disk and copies each recognised key
 * onto the shared settings reached through GlobalInstance, such as file sync, on-screen display
 * flags, login overrides, IP range, WiFi, lamp and version checking. GetSystemConfigCache is the
 * entry point, and InitSource is the fallback it calls when the load reports failure or any step
 * throws. Both methods work only on the object that MagnetID resolves to, so the CacheHelper must
 * be built with the same id as the parts of the plugin that read those settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using CommonModuleCustomTool.Plugin.MergeTest.ViewModels;
using Newtonsoft.Json;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public class CacheHelper
    {
        #region Property
        /// <summary>
        /// Stores the id; GlobalInstance resolves through it on every access rather than being
        /// captured here.
        /// </summary>
        public CacheHelper(string magnetId)
        {
            MagnetID = magnetId;
        }
        /// <summary>
        /// 全局数据实例
        /// </summary>
        public Global GlobalInstance => MagnetID.GetInstance<Global>();
        /// <summary>
        /// MagnetId
        /// </summary>
        public string MagnetID { get; private set; }
        #endregion Property

        #region Func

        /// <summary>
        /// 读取全局配置参数
        /// </summary>
        public void GetSystemConfigCache()
        {
            try
            {
                var value = new List<KeyValueModel>();
                // The file name is appended straight onto CacheDataPath, so that path must already
                // end with a directory separator.
                var loadResult = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<List<KeyValueModel>>(GlobalInstance.CacheDataPath + "systemconfig.utd", true, false);
                // A failed load resets the sync defaults first, then the method still reads from
                // whatever list the load returned.
                if (!loadResult.Item1)
                    InitSource();
                value = loadResult.Item2;
                // Convert.ToBoolean turns a missing key (null) into false and accepts
                // "true"/"false" in any case. Any other text, such as "1", throws FormatException,
                // which jumps to the catch, so the keys after it are not applied.
                GlobalInstance.SystemConfigModel.FileSyncModel.IsEnable = 
                    Convert.ToBoolean(value.Where(x => x.Key.Equals("cbFileSyncEnable")).FirstOrDefault()?.Value);
                var isAsServer = Convert.ToBoolean(value.Where(x => x.Key.Equals("rbIsAsServer")).FirstOrDefault()?.Value);
                var isAsClient = Convert.ToBoolean(value.Where(x => x.Key.Equals("rbIsAsClient")).FirstOrDefault()?.Value);
                // If both radio keys are true, Server wins; if neither is true, SyncType keeps its
                // previous value.
                if (isAsServer)
                    GlobalInstance.SystemConfigModel.FileSyncModel.SyncType =SyncType.Server;
                else if (isAsClient)
                    GlobalInstance.SystemConfigModel.FileSyncModel.SyncType = SyncType.Client;
                // Left null when the key is absent.
                GlobalInstance.SystemConfigModel.FileSyncModel.ServerIPWithName =
                    value.Where(x => x.Key.Equals("cbServerIP")).FirstOrDefault()?.Value;

                GlobalInstance.SystemConfigModel.IsShowVersionOSD = Convert.ToBoolean(value.Where(x => x.Key.Equals("chkShowVersion")).FirstOrDefault()?.Value);

                GlobalInstance.SystemConfigModel.IsShowTestItemOSD = Convert.ToBoolean(value.Where(x => x.Key.Equals("chkShowTestItem")).FirstOrDefault()?.Value);

                GlobalInstance.SystemConfigModel.IsSpecificUserName = Convert.ToBoolean(value.Where(x => x.Key.Equals("chkUserName")).FirstOrDefault()?.Value);
                // The stored user name replaces the current one only when the flag is on and the
                // stored text is non-empty; otherwise the existing Username stays.
                if (GlobalInstance.SystemConfigModel.IsSpecificUserName)
                {
                    var user = value.Where(x => x.Key.Equals("txtUserName")).FirstOrDefault()?.Value;
                    GlobalInstance.Username = string.IsNullOrEmpty(user) ? GlobalInstance.Username : user;
                }

                // Follows the same rule as the user name: the password is overridden only when the
                // flag is set and the stored value is non-empty.
                GlobalInstance.SystemConfigModel.IsSpecificPassword = Convert.ToBoolean(value.Where(x => x.Key.Equals("chkPassword")).FirstOrDefault()?.Value);
                if (GlobalInstance.SystemConfigModel.IsSpecificPassword)
                {
                    var pwd = value.Where(x => x.Key.Equals("txtPassword")).FirstOrDefault()?.Value;
                    GlobalInstance.Password = string.IsNullOrEmpty(pwd) ? GlobalInstance.Password : pwd;
                }

                GlobalInstance.SystemConfigModel.IPSegmentEnable = Convert.ToBoolean(value.Where(x => x.Key.Equals("chkIPSegment")).FirstOrDefault()?.Value);

                GlobalInstance.SystemConfigModel.StartIP = value.Where(x => x.Key.Equals("txtStartIP")).FirstOrDefault()?.Value;
                GlobalInstance.SystemConfigModel.EndIP = value.Where(x => x.Key.Equals("txtEndIP")).FirstOrDefault()?.Value;
                var tmpwifi = value.Where(x => x.Key.Equals("txt_WiFiSSID")).FirstOrDefault()?.Value;
                // Each WiFi value falls back to its current setting when the key is missing or
                // empty, so a blank cache never clears it.
                GlobalInstance.WiFi_SSID = string.IsNullOrEmpty(tmpwifi) ? GlobalInstance.WiFi_SSID : tmpwifi;
                tmpwifi = value.Where(x => x.Key.Equals("txt_WiFiKey")).FirstOrDefault()?.Value;
                GlobalInstance.WiFi_Key = string.IsNullOrEmpty(tmpwifi) ? GlobalInstance.WiFi_Key : tmpwifi;

                var tmpOpenLamp = value.Where(x => x.Key.Equals("chkOpenLamp")).FirstOrDefault()?.Value;
                // The lamp defaults to on: only an explicit "false" (any case) turns it off, so a
                // missing key or "no" both leave IsOpenLamp true.
                if (tmpOpenLamp != null && tmpOpenLamp.Equals("false", StringComparison.InvariantCultureIgnoreCase))
                {
                    GlobalInstance.SystemConfigModel.IsOpenLamp = false;
                }
                else GlobalInstance.SystemConfigModel.IsOpenLamp = true;
                GlobalInstance.SystemConfigModel.IsCheckVersion = Convert.ToBoolean(value.Where(x => x.Key.Equals("chkCheckVersion")).FirstOrDefault()?.Value);
                GlobalInstance.SystemConfigModel.Version = value.Where(x => x.Key.Equals("txtVersion")).FirstOrDefault()?.Value;
            }
            catch (Exception)
            {
                // Any exception, including a bad boolean string or a null list, ends reading at
                // that key and resets the sync defaults. Settings already assigned before the
                // failure keep their new values.
                InitSource();
            }
        }
        /// <summary>
        /// 初始化配置参数
        /// </summary>
        public void InitSource()
        {
            // Resets only the file-sync enable flag and server address; every other setting keeps
            // its current value.
            GlobalInstance.SystemConfigModel.FileSyncModel.IsEnable = false;
            GlobalInstance.SystemConfigModel.FileSyncModel.ServerIPWithName = "";
        }

        #endregion
    }
}
