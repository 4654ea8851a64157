/*
 * Creates and caches one SQLiteHelper per database file name, with the files placed under a base
 * directory that defaults to PathConstants.UserDataPath. Two names are used, a user-data database
 * and a record database, and each property returns the cached helper or the path for one of them.
 * The record database gets an empty password and any other name gets the PASSWORD constant.
 */
using System.Collections.Generic;
using System.IO;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.DataCache
{
    internal class DatabaseManager
    {
        private static string _userDataDatabaseName = "DataCache.db3";
        private static string _recordDatabaseName = "TestRecord.db3";
        private static string _baseDirectory = PathConstants.UserDataPath;

        private static readonly object objLock = new object();
        private const string PASSWORD = "DB_PASSWORD_PLACEHOLDER";

        public static Utility.SQLiteHelper UseDataDB
        {
            get
            {
                return GetFileDB(_userDataDatabaseName);
            }
        }

        public static string UseDataDBPath
        {
            get
            {
                return GetDatabsePath(_userDataDatabaseName);
            }
        }

        public static Utility.SQLiteHelper RecodeDB
        {
            get
            {
                return GetFileDB(_recordDatabaseName);
            }
        }

        public static string RecodeDBPath
        {
            get
            {
                return GetDatabsePath(_recordDatabaseName);
            }
        }

        /// <summary>
        /// 数据库根目录
        /// </summary>
        internal static string BaseDirectory
        {
            get
            {
                return _baseDirectory;
            }
            set
            {
                // The folder is created before the value is stored, so paths built later point
                // into an existing folder.
                if (!Directory.Exists(value)) Directory.CreateDirectory(value);
                _baseDirectory = value;
            }
        }

        private static readonly Dictionary<string, Utility.SQLiteHelper> sqliteHelperDict = new Dictionary<string, Utility.SQLiteHelper>();
        private static readonly Dictionary<string, Utility.SQLiteHelper> sqliteHelperFileDict = new Dictionary<string, Utility.SQLiteHelper>();

        /// <summary>
        /// 获取一个SQLIteHelper实例
        /// </summary>
        /// <param name="databaseName">数据库名称</param>
        /// <returns></returns>
        internal static Utility.SQLiteHelper GetFileDB(string databaseName)
        {
            // The outer check skips the lock once a helper exists. The inner check under objLock
            // keeps two first callers from both adding, which would make Dictionary.Add throw.
            if (!sqliteHelperFileDict.ContainsKey(databaseName))
            {
                lock (objLock)
                {
                    if (!sqliteHelperFileDict.ContainsKey(databaseName))
                    {
                        var path = GetDatabsePath(databaseName);
                        var password = PASSWORD;
                        if (databaseName.Equals(_recordDatabaseName))
                        {
                            password = string.Empty;
                        }
                        // The third argument is passed through unchanged to SQLiteHelper.
                        sqliteHelperFileDict.Add(databaseName, new Utility.SQLiteHelper(path, password, 3));
                    }
                }
            }
            // Every call with the same name returns the same helper instance.
            return sqliteHelperFileDict[databaseName];
        }

        internal static string GetDatabsePath(string databaseName)
        {
            // Creates the folder the returned path lies in.
            if (!Directory.Exists(_baseDirectory)) Directory.CreateDirectory(_baseDirectory);
            // Example: base "Data" and "DataCache.db3" give "Data\DataCache.db3" on Windows.
            return Path.Combine(_baseDirectory, databaseName);
        }
    }
}
