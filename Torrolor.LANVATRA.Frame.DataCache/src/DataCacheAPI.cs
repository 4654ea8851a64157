/*
 * Static entry point over two cache setups held in SingtonPool, one for user data and one for
 * record data, each with its own table manager and SQLite manager. InitCacheTable loads both
 * configurations from XML, appends an optional plugin configuration to the user setup, and then
 * sets FinishInit. SyncLocalDB aligns each SQLite schema with its configuration and loads stored
 * rows into the tables, so it depends on InitCacheTable having run first. GodDataManagerInstance
 * returns the same user table manager as CacheTableManagerInstance.
 */
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Models;

namespace Torrolor.LANVATRA.Frame.DataCache
{
    /// <summary>
    /// DataCacheAPI类
    /// </summary>
    public class DataCacheAPI
    {
        public static ICacheTableManager CacheTableManagerInstance
        {
            get
            {
                return SingtonPool.UserCacheTableManager;
            }
        }

        public static ICacheTableManager RecordTableManagerInstance
        {
            get
            {
                return SingtonPool.RecordCacheTableManager;
            }
        }
        public static bool IsUserDBManagerUpdating
        {
            get
            {
                // True while the user-data writer has queued batches it has not yet drained.
                return SingtonPool.UserDataManager.IsUpdating;
            }
        }
        public static bool IsRecordDBManagerUpdating
        {
            get
            {
                return SingtonPool.RecordDataManager.IsUpdating;
            }
        }

        static DataCacheAPI()
        {
            FinishInit = false;
        }

        /// <summary>
        /// 初始化DataCacheAPI
        /// </summary>
        private static void InitCore()
        {
            //加载用户数据整体内存架构
            var memoryCacheConfig = XmlSerializer<MemoryCacheModel>.Read(PathConstants.FrameConfigPath + "MemoryCacheConfig.xml");
            // Init first clears any tables from an earlier call, so calling InitCacheTable again
            // rebuilds the tables from the files.
            SingtonPool.UserCacheTableManager.Init(memoryCacheConfig);

            //加载记录类数据整体内存架构
            memoryCacheConfig = XmlSerializer<MemoryCacheModel>.Read(PathConstants.FrameConfigPath + "TestRecordDBConfig.xml");
            SingtonPool.RecordCacheTableManager.Init(memoryCacheConfig);
        }

        /// <summary>
        /// 初始化本地内存结构，加载插件
        /// </summary>
        /// <param name="path">插件地址</param>
        public static void InitCacheTable(string path = "")
        {
            //加载核心功能
            InitCore();
            //加载核心外的插件
            if (!string.IsNullOrWhiteSpace(path))
            {
                var pluginCacheConfig = XmlSerializer<MemoryCacheModel>.Read(path);
                // Plugins extend only the user-data tables. A duplicate table name throws here,
                // which leaves FinishInit false.
                SingtonPool.UserCacheTableManager.AppendPlugin(pluginCacheConfig);
            }
            // Reached only after core and plugin loading both succeed.
            FinishInit = true;
        }

        /// <summary>
        /// 同步数据库结构并初始化缓存池
        /// </summary>
        public static void SyncLocalDB()
        {
            //同步用户数据对应的SQLite结构
            SingtonPool.UserDataManager.SyncDBStructures();
            //加载本地用户数据
            SingtonPool.UserCacheTableManager.GetLocalStorageData();

            //同步记录类数据对应的SQLite结构
            SingtonPool.RecordDataManager.SyncDBStructures();
            //加载本地缓存数据
            SingtonPool.RecordCacheTableManager.GetLocalStorageData();
        }
        public static bool FinishInit { get; private set; }

        public static IGodDataManager GodDataManagerInstance
        {
            get
            {
                return SingtonPool.UserCacheTableManager;
            }
        }
    }
}
