/*
 * Lazily creates one shared CacheDBManager for each database, user data and record data, and one
 * CacheTableManager on top of each. A table manager is built through its data manager's property,
 * which creates that data manager first if needed. The data manager then gets a back-reference to
 * the table manager, so the two are linked only after the table manager property has been read
 * once. Once created, the instances are kept and not reset.
 */
namespace Torrolor.LANVATRA.Frame.DataCache
{
    /// <summary>
    /// 单例模式管理类
    /// </summary>
    internal static class SingtonPool
    {

        private static CacheDBManager _UserDataManager;

        private static CacheDBManager _RecordDataManager;

        private static CacheTableManager _UserCacheTableManager;

        private static CacheTableManager _RecordCacheTableManager;




        public static CacheDBManager UserDataManager
        {
            get
            {
                if (_UserDataManager == null)
                {
                    // Created on the first read from DatabaseManager.UseDataDB; later reads return
                    // the same instance.
                    _UserDataManager = new CacheDBManager(DatabaseManager.UseDataDB);
                }

                return _UserDataManager;
            }
        }

        public static CacheDBManager RecordDataManager
        {
            get
            {
                if (_RecordDataManager == null)
                {
                    // Created on the first read from DatabaseManager.RecodeDB; later reads return
                    // the same instance.
                    _RecordDataManager = new CacheDBManager(DatabaseManager.RecodeDB);

                }

                return _RecordDataManager;
            }
        }


        public static CacheTableManager UserCacheTableManager
        {
            get
            {
                if (_UserCacheTableManager == null)
                {
                    _UserCacheTableManager = new CacheTableManager(UserDataManager);
                    // This back-reference is set only here, when the table manager is first
                    // created.
                    UserDataManager.CacheTableManager = _UserCacheTableManager;
                }
                return _UserCacheTableManager;
            }
        }

        public static CacheTableManager RecordCacheTableManager
        {
            get
            {
                if (_RecordCacheTableManager == null)
                {
                    _RecordCacheTableManager = new CacheTableManager(RecordDataManager);
                    // The record data manager is linked to its table manager only here, on first
                    // creation.
                    RecordDataManager.CacheTableManager = _RecordCacheTableManager;
                }
                return _RecordCacheTableManager;
            }
        }

    }
}
