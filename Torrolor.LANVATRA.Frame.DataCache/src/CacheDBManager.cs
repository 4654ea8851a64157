/*
 * Keeps a SQLite database in step with in-memory cache tables: it builds CREATE TABLE scripts from
 * the configured models, rebuilds any table whose stored definition differs, and writes changed
 * rows on a background thread. Callers queue a table name with its changed models through
 * EnqueueUpdateDBData. The SignalThread running StartHandleMsg drains that queue and hands each
 * batch to UpdateDBData, which turns it into SQL through SqlGenerator. Schema syncing and queued
 * writes both take _objLock, so a table is never rebuilt while a batch is being written. Loading
 * reads whole tables back into models by column name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Threading;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.DataCache
{
    internal class CacheDBManager
    {
        /// <summary>
        /// Shared by SyncDBStructures and the writer loop in StartHandleMsg, so the two run one at
        /// a time.
        /// </summary>
        private readonly object _objLock = new object();

        /// <summary>
        /// 缓存操作类
        /// </summary>
        public CacheTableManager CacheTableManager { get; set; }

        private const string LOG_ENTITY_TABLE_NAME = "logentity";
        /// <summary>
        /// 消息队列
        /// </summary>
        private readonly ConcurrentQueue<Dictionary<string, IEnumerable<BaseModel>>> _messageQueue;

        /// <summary>
        /// Runs StartHandleMsg and is signalled through SetResetEvent each time a batch is queued.
        /// </summary>
        private readonly SignalThread _updateThread;

        public CacheDBManager(SQLiteHelper helper)
        {
            _messageQueue = new ConcurrentQueue<Dictionary<string, IEnumerable<BaseModel>>>();
            _updateThread = new SignalThread(StartHandleMsg);
            sqliteHelper = helper;
        }

        private SQLiteHelper sqliteHelper;
        /// <summary>
        /// Set by every enqueue and cleared by the writer loop just before it waits on an empty
        /// queue.
        /// </summary>
        public bool IsUpdating = false;
        /// <summary>
        /// 同步数据库的表结构
        /// </summary>
        public void SyncDBStructures()
        {
            lock (_objLock)
            {
                Dictionary<string, string> dic = null;
                // Needs CacheTableManager and its MemoryCacheTable to be set. CACHE_LOG is checked
                // next, before the other tables, because CheckCacheTable deletes rows from it.
                dic = GenerateTableStructureSQL();

                //检查Cache_Log表结构
                CheckLogTable();
                //检查其他表结构
                foreach (var tableName in dic.Keys)
                {
                    // Each value is the full CREATE TABLE text generated for its table name.
                    CheckCacheTable(dic[tableName], tableName);
                }
            }
        }

        /// <summary>
        /// 将更新数据压队
        /// </summary>
        /// <param name="data"></param>
        /// <param name="tableName"></param>
        public void EnqueueUpdateDBData(IEnumerable<BaseModel> data, string tableName)
        {
            // Each queued item holds one table name with its rows.
            var dic = new Dictionary<string, IEnumerable<BaseModel>> { { tableName, data } };
            // Set before the enqueue and the signal, so the flag is already true when the writer
            // wakes.
            IsUpdating = true;
            _messageQueue.Enqueue(dic);
            // Signals the event that StartHandleMsg waits on when the queue is empty.
            _updateThread.SetResetEvent();
        }

        /// <summary>
        /// 开始处理消息，队列为空则挂起线程
        /// </summary>
        /// <param name="resetEvent">挂起信号</param>
        private void StartHandleMsg(AutoResetEvent resetEvent)
        {
            // The loop has no exit and runs for the life of the thread.
            while (true)
            {
                if (_messageQueue.Count <= 0)
                {
                    IsUpdating = false;
                    // Blocks until EnqueueUpdateDBData signals again.
                    resetEvent.WaitOne();
                }

                Dictionary<string, IEnumerable<BaseModel>> data;
                // A dequeue can still fail after a wake-up; the else branch then sleeps 500 ms and
                // the loop checks again.
                if (_messageQueue.TryDequeue(out data))
                {
                    // Holding the lock keeps SyncDBStructures from dropping and recreating a table
                    // while its rows are being written.
                    lock (_objLock)
                    {
                        foreach (var key in data.Keys)
                        {
                            // The returned row count is ignored here; a failure is only logged
                            // inside UpdateDBData.
                            UpdateDBData(data[key], key);
                        }
                    }
                }
                else
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="tableName">需要更新的数据库</param>
        /// <returns>执行的行数（成功）/0（失败）</returns>
        public int UpdateDBData<T>(IEnumerable<T> data, string tableName) where T : BaseModel
        {
            try
            {
                var comandTextList = SqlGenerator.BuildSqlScript(data, tableName);
                // The whole command list runs as one batch call on the helper.
                return sqliteHelper.ExecuteNonQueryBatch(comandTextList);
            }
            catch (Exception ex)
            {
                // An error in script building or in execution is logged and returned as 0, the
                // same value a batch that changed no rows can return.
                LoggerHelper.DefaultLogger.Error(ex);
                return 0;
            }
        }

        internal List<T> GetDataFromDB<T>(T entity, string tableName) where T : BaseModel, new()
        {
            // The where clause is always true, so every row of the table is read.
            string selectSQL = "SELECT * FROM " + tableName + " where 1 = 1 ";
            var result = sqliteHelper.ExecuteQuery(selectSQL);
            return ConvertDataTable<T>(result);
        }

        internal List<T> ConvertDataTable<T>(DataTable dataTable) where T : BaseModel, new()
        {
            var ret = new List<T>();
            // A null or empty table gives an empty list, not null.
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                foreach (DataRow drRow in dataTable.Rows)
                {
                    var model = new T();
                    if (model != null)
                    {
                        foreach (DataColumn dcColumn in dataTable.Columns)
                        {
                            // Each column value goes to SetValue under the column's own name.
                            model.SetValue(dcColumn.ColumnName, drRow[dcColumn.ColumnName]);
                        }
                        ret.Add(model);
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// 检查表结构
        /// </summary>
        /// <param name="newDDL"></param>
        /// <param name="tableName"></param>
        private void CheckCacheTable(string newDDL, string tableName)
        {
            // A null or empty name skips the check.
            if (string.IsNullOrEmpty(tableName)) return;
            var ddl = GetDDLFromSqlite(tableName);
            // The compare is on exact text. For example, a stored "CREATE TABLE t([A] INT)"
            // against a generated "CREATE TABLE t([A] INT,[B] NVARCHAR)" differs, so the table is
            // rebuilt.
            if (newDDL != ddl)
            {
                string cacheLogSql = "DELETE FROM CACHE_LOG WHERE CACHE_NO = @cacheNo";
                // Clears the table's CACHE_LOG row whenever the table is created or rebuilt.
                sqliteHelper.ExecuteNonQuery(cacheLogSql, new SQLiteParameter("@cacheNo", tableName));

                // null means sqlite_master has no table by this name, so the table is only
                // created.
                if (ddl == null)
                {
                    //执行新表语句
                    sqliteHelper.ExecuteNonQuery(newDDL);
                }
                else
                {
                    // Dropping the table loses all of its stored rows. Both statements are sent as
                    // one command text.
                    sqliteHelper.ExecuteNonQuery($"DROP TABLE {tableName};{newDDL};");
                }
            }
        }

        /// <summary>
        /// 检查Log表结构
        /// </summary>
        private void CheckLogTable()
        {
            // Unless this text equals what sqlite_master holds for CACHE_LOG, the table is dropped
            // and recreated on every sync.
            string newDDL = @"CREATE TABLE CACHE_LOG([CACHE_NO] varchar(50) NOT NULL COLLATE NOCASE,[SERVER] varchar(20) NOT NULL,[FILTER_VALUE] varchar(50)  NOT NULL,[LAST_MODIFY_TIME] varchar(200),[LAST_MODIFY_COUNT] int(8),[MODIFY_DESC] varchar(200),[UNHANLDE_MSG_COUNT] int(8) NOT NULL DEFAULT 0, Primary Key(CACHE_NO))";
            var ddl = GetDDLFromSqlite("CACHE_LOG");
            if (newDDL != ddl)
            {
                if (ddl == null)
                {
                    //执行新表语句
                    sqliteHelper.ExecuteNonQuery(newDDL);
                }
                else
                {
                    sqliteHelper.ExecuteNonQuery($"DROP TABLE {"CACHE_LOG"};{newDDL};");
                }
            }
        }

        /// <summary>
        /// 从SQLITE获取表结构
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        private string GetDDLFromSqlite(string tableName)
        {
            // Looks up the CREATE statement that sqlite_master keeps for a table entry with this
            // name.
            var table = sqliteHelper.ExecuteQuery("Select sql From MAIN.[sqlite_master] WHERE type = 'table' and tbl_name = @tableName;", new SQLiteParameter("@tableName", tableName));
            // Returns that statement, or null when no such table exists.
            return table.Rows.Count > 0 ? table.Rows[0][0] as string : null;
        }

        /// <summary>
        /// 根据缓存配置生成表结构脚本
        /// </summary>
        /// <returns>表名和表结构脚本的字典</returns>
        private Dictionary<string, string> GenerateTableStructureSQL()
        {
            var dic = new Dictionary<string, string>();
            foreach (var item in CacheTableManager.MemoryCacheTable.Tables)
            {
                // Entries not marked LocalStorage get no SQLite table.
                if (item.LocalStorage)
                {
                    // The model type is loaded from its assembly file under
                    // PathConstants.RootPath. It is instantiated only to read PrimaryKeyList and
                    // DataMap.
                    var model = Activator.CreateInstance(Assembly.LoadFile(PathConstants.RootPath + item.Assembly).GetType(item.Class)) as BaseModel;
                    var tableName = item.TableName;
                    var primaryKeyStr = string.Empty;
                    model.PrimaryKeyList.ForEach(x => primaryKeyStr = primaryKeyStr + "," + x);
                    // Example: PrimaryKeyList ["ID","CODE"] builds ",ID,CODE", which is trimmed to
                    // "ID,CODE".
                    primaryKeyStr = primaryKeyStr.TrimStart(',');
                    var sb = new System.Text.StringBuilder();
                    foreach (var ikey in model.DataMap.Keys)
                    {
                        var columnType = model.DataMap[ikey];
                        // autoIncrement is passed as false, so every column type comes from
                        // GetDbType.
                        var columnStr = GetColumnStr(columnType, false, ikey);
                        if (sb.Length == 0)
                        {
                            sb.Append(columnStr);
                        }
                        else
                        {
                            sb.Append("," + columnStr);
                        }
                    }
                    var tableScript = string.Empty;
                    if (string.IsNullOrWhiteSpace(primaryKeyStr))
                    {
                        tableScript = $@"CREATE TABLE {tableName}({sb.ToString()})";
                    }
                    else
                    {
                        // Example: DataMap {ID: int, NAME: string} with key ID gives "CREATE TABLE
                        // t([ID] INT,[NAME] NVARCHAR,primary key(ID))".
                        tableScript = $@"CREATE TABLE {tableName}({sb.ToString()}{",primary key(" + primaryKeyStr + ")"})";
                    }
                    // Dictionary.Add throws if two LocalStorage entries share a table name.
                    dic.Add(tableName, tableScript);
                }
            }
            return dic;
        }

        /// <summary>
        /// 清除数据库日志
        /// </summary>
        public void ClearCacheLog()
        {
            // Deletes every CACHE_LOG row and keeps the table.
            string clearMaxUnhandleMesageSql = $"delete from cache_log;";
            sqliteHelper.ExecuteNonQuery(clearMaxUnhandleMesageSql);
        }

        string GetColumnStr(Type columnType, bool autoIncrement, string columnName)
        {
            var columnScript = "";
            try
            {
                // When autoIncrement is true the column is INTEGER, whatever its CLR type.
                columnScript = $@"[{columnName}] {(autoIncrement ? "INTEGER" : GetDbType(columnType))}";
            }
            catch (Exception)
            {
            }
            // The exception from GetDbType is caught, so an unsupported type yields an empty
            // string that the caller still appends.
            return columnScript;
        }

        string GetDbType(Type fieldType)
        {
            // int and Int64 map to INT, string to NVARCHAR, and double and decimal to DOUBLE. Any
            // other type, nullable forms included, throws.
            if (fieldType == typeof(int) || fieldType == typeof(Int64))
                return "INT";
            if (fieldType == typeof(string))
                return "NVARCHAR";
            if (fieldType == typeof(double) || fieldType == typeof(decimal))
                return "DOUBLE";
            throw new ArgumentOutOfRangeException($"缓存实体类字段类型({fieldType.FullName})超出范围");
        }
    }
}
