/*
 * Reads the cached system configuration, a list of key/value pairs stored in "systemconfig.utd"
 * under the Global cache data path, and copies its file-sync settings into the Global object for
 * this MagnetID. When the file fails validation, or any step throws, InitSource resets sync to
 * disabled with an empty server name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using NVRModuleCustomTool.Plugin.MergeTest.Dialog;	
using NVRModuleCustomTool.Plugin.MergeTest.Model;	

namespace NVRModuleCustomTool.Plugin.MergeTest.Functions
{
    /// <summary>
    /// 缓存操作
    /// </summary>
    public class CacheHelper
    {
        //构造函数
        public CacheHelper(String magnetId)
        {
            this.MagnetID = magnetId;
        }

        /// <summary>
        /// Global单例
        /// </summary>
        public Global GlobalInstance
        {
            get
            {
                // Looked up through InjectHelper on every access, keyed by MagnetID, rather than
                // kept in a field.
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

        /// <summary>
        /// 磁条ID
        /// </summary>
        public string MagnetID
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取测试系统配置缓存
        /// </summary>
        public void GetSystemConfigCache()
        {
            try
            {
                List<KeyValueModel> systemConfigModelList = new List<KeyValueModel>();
                var result = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<List<KeyValueModel>>(GlobalInstance.CacheDataPath + "systemconfig.utd", true, false);
                // A failed load resets the defaults first, and the returned list is still read
                // below; an exception there lands in the catch, which resets them again.
                if (!result.Item1)
                {
                    InitSource();
                }
                systemConfigModelList = result.Item2;
                // A missing key gives null, which Convert.ToBoolean turns into false; a value it
                // cannot parse throws and ends in the catch.
                GlobalInstance.FileSyncModel.IsEnable = Convert.ToBoolean(systemConfigModelList.Where(x => x.Key.Equals("cbFileSyncEnable")).FirstOrDefault()?.Value);
                bool isServer = Convert.ToBoolean(systemConfigModelList.Where(x => x.Key.Equals("rbIsAsServer")).FirstOrDefault()?.Value);
                bool isClient= Convert.ToBoolean(systemConfigModelList.Where(x => x.Key.Equals("rbIsAsClient")).FirstOrDefault()?.Value);
                // Server wins when both flags are set; when neither is set, SyncType keeps its
                // previous value.
                if (isServer)
                {
                    GlobalInstance.FileSyncModel.SyncType = SyncType.Server;
                }
                else if (isClient)
                {
                    GlobalInstance.FileSyncModel.SyncType = SyncType.Client;
                }
                GlobalInstance.FileSyncModel.ServerIPWithName = systemConfigModelList.Where(x => x.Key.Equals("cbServerIP")).FirstOrDefault()?.Value;
            }
            catch (Exception)
            {
                InitSource();
            }
        }
       
        /// <summary>
        /// 参数初始化
        /// </summary>
        public void InitSource()
        {
            // SyncType is left unchanged.
            GlobalInstance.FileSyncModel.IsEnable = false;
            GlobalInstance.FileSyncModel.ServerIPWithName = "";
        }
    }
}
