/*
 * Gives access to two kinds of storage: cached model tables reached through DataCacheAPI, and
 * SQLite result files in a temp folder that callers open and write to directly. The first part
 * mirrors LocalDataManager, with key-value reads on GodDataManagerInstance and model saves and
 * deletes on RecordTableManagerInstance. The second part creates a database file, opens and closes
 * connections, and runs fixed INSERT and UPDATE statements for the FT_RESULT1, FT_RESULT2 and
 * FT_RESULT3 tables. The caller owns the connection: it gets one from ConnectToDatabase, passes it
 * to each write, and hands it back to CloseConnection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.DataCache
{
    /// <summary>
    /// 本地数据库访问API
    /// </summary>
    public static class RecordDataManager
    {
        private const string PASSWORD = "<PASSWORD>";
        /// <summary>
        /// Every database file created or opened here lives in this folder under the user data
        /// path, written with backslash separators.
        /// </summary>
        private static string basePath = PathConstants.UserDataPath + "Temp\\TempDB\\";
        /// <summary>
        /// This field is replaced on each CreateTestRecordDB call that has a non-null name.
        /// </summary>
        private static SQLiteHelper sQLiteHelper;

        /// <summary>
        /// 取本地数据库行项
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static TModel FetchData<TModel>(string tableName, string key)
        {
            // Reads go through the same key-value store as LocalDataManager, not through the
            // record tables.
            return DataCacheAPI.GodDataManagerInstance.FetchGodData<TModel>(tableName, key);
        }

        /// <summary>
        /// 检查本地数据行是否存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool CheckLocalData(string tableName, string key)
        {
            return DataCacheAPI.GodDataManagerInstance.CheckGodData(tableName, key);
        }

        /// <summary>
        /// 保存数据模型至管理数据库
        /// </summary>
        public static void SaveModels2LocalDB<T>(List<T> values) where T : BaseModel
        {
            // Only the first item picks the table. An empty list writes nothing, and a null list
            // makes FirstOrDefault throw.
            var firstVal = values.FirstOrDefault();
            if (firstVal != null)
            {
                string tableName = firstVal.TableName;
                var lst = new List<BaseModel>();
                foreach (var val in values)
                {
                    var dbVal = (BaseModel)val;
                    lst.Add(dbVal);
                }
                // Writes go to the record table manager, whereas LocalDataManager writes to the
                // cache table manager.
                DataCacheAPI.RecordTableManagerInstance[tableName].InsertOrUpdate(lst);
            }
        }

        /// <summary>
        /// 保存数据模型至管理数据库
        /// </summary>
        public static void SaveModels2LocalDB<T>(T value) where T : BaseModel
        {
            // This call binds to the list overload with T as BaseModel, because a List<BaseModel>
            // does not meet this overload's BaseModel constraint.
            SaveModels2LocalDB(new List<BaseModel>() { value });
        }

        /// <summary>
        /// 从管理数据库删除数据模型
        /// </summary>
        public static void DeleteModels2LocalDB<T>(List<T> values) where T : BaseModel
        {
            var firstVal = values.FirstOrDefault();
            if (firstVal != null)
            {
                string tableName = firstVal.TableName;
                var lst = new List<BaseModel>();
                foreach (var val in values)
                {
                    var dbVal = (BaseModel)val;
                    lst.Add(dbVal);
                }
                DataCacheAPI.RecordTableManagerInstance[tableName].Delete(lst);
            }
        }

        /// <summary>
        /// 从管理数据库删除数据模型
        /// </summary>
        public static void DeleteModels2LocalDB<T>(T value) where T : BaseModel
        {
            DeleteModels2LocalDB(new List<BaseModel>() { value });
        }

        /// <summary>
        /// 获取表中的值
        /// </summary>
        public static List<T> GetTableValue<T>() where T : BaseModel, new()
        {
            T val = new T();
            // Returns null when the table is not registered or when its Value is not a List<T>.
            if (DataCacheAPI.RecordTableManagerInstance.ContainsTable(val.TableName))
            {
                return DataCacheAPI.RecordTableManagerInstance[val.TableName].Value as List<T>;
            }
            return null;
        }

        public static void CreateTestRecordDB(string databaseName)
        {
            // The folder is created even when databaseName is null, and in that case nothing else
            // happens.
            if (!Directory.Exists(basePath))
            {
                Directory.CreateDirectory(basePath);
            }
            if (databaseName != null)
            {
                // The helper receives the full file path, basePath joined with the given name,
                // both when it is constructed and in CreateDB.
                sQLiteHelper = new SQLiteHelper(Path.Combine(basePath, databaseName));
                sQLiteHelper.CreateDB(Path.Combine(basePath, databaseName));
            }
        }

        public static SQLiteConnection ConnectToDatabase(string databaseName,
            SQLiteConnection m_dbConnection)
        {
            // The incoming connection value is overwritten, so only the returned connection,
            // already opened, is live; callers must keep the return value.
            m_dbConnection = new SQLiteConnection("Data Source=" + Path.Combine(basePath, databaseName) +
                                                  ";Version=3;");
            m_dbConnection.Open();
            return m_dbConnection;
        }

        public static void CloseConnection(SQLiteConnection m_dbConnection)
        {
            try
            {
                // A null connection is ignored, and any error from Close or Dispose is swallowed
                // so that this method does not throw.
                if (m_dbConnection != null)
                {
                    m_dbConnection.Close();
                    m_dbConnection.Dispose();
                    m_dbConnection = null;
                }
            }
            catch { }

        }

        public static void CreateTable(string sql, SQLiteConnection m_dbConnection)
        {
            // Runs the statement directly on the connection, outside the ExecuteNonQuery wrapper,
            // so errors such as creating an already existing table reach the caller.
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }

        public static void InsertFTResult1(TFtResult1 ftResult1, SQLiteConnection m_dbConnection)
        {
            // The VALUES list names no columns, so its order must match the column order of
            // FT_RESULT1 exactly. If the key already exists, the constraint error is swallowed by
            // ExecuteNonQuery and the stored row stays as it was; UpdateFTResult1 is needed to
            // change it.
            ExecuteNonQuery("INSERT INTO FT_RESULT1 VALUES(@RESULT1_ID,@ATE_NAME,@SERIAL_NUMBER,@WORK_ORDER,@START_TIME,@STOP_TIME,@RESULT,@OPR_ID,@PRODUCT_LINE," +
                            "@PRODUCT,@TPS_NAME,@TPS_FLAG,@TPS_DESC,@TPS_VER,@WORKING_PROCEDURE,@IS_BOARD,@TR_STATE,@UUT_NAME,@UUT_VER)", m_dbConnection,
                            TextParameter("@RESULT1_ID", ftResult1.RESULT1_ID),
                            TextParameter("@ATE_NAME", ftResult1.ATE_NAME),
                            TextParameter("@SERIAL_NUMBER", ftResult1.SERIAL_NUMBER),
                            TextParameter("@WORK_ORDER", ftResult1.WORK_ORDER),
                            TextParameter("@START_TIME", ftResult1.START_TIME),
                            TextParameter("@STOP_TIME", ftResult1.STOP_TIME),
                            ValueParameter("@RESULT", ftResult1.RESULT),
                            TextParameter("@OPR_ID", ftResult1.OPR_ID),
                            TextParameter("@PRODUCT_LINE", ftResult1.PRODUCT_LINE),
                            TextParameter("@PRODUCT", ftResult1.PRODUCT),
                            TextParameter("@TPS_NAME", ftResult1.TPS_NAME),
                            TextParameter("@TPS_FLAG", ftResult1.TPS_FLAG),
                            TextParameter("@TPS_DESC", ftResult1.TPS_DESC),
                            TextParameter("@TPS_VER", ftResult1.TPS_VER),
                            ValueParameter("@WORKING_PROCEDURE", ftResult1.WORKING_PROCEDURE),
                            ValueParameter("@IS_BOARD", ftResult1.IS_BOARD),
                            ValueParameter("@TR_STATE", ftResult1.TR_STATE),
                            TextParameter("@UUT_NAME", ftResult1.UUT_NAME),
                            TextParameter("@UUT_VER", ftResult1.UUT_VER));
        }

        public static void UpdateFTResult1(TFtResult1 ftResult1, SQLiteConnection m_dbConnection)
        {
            // The row is matched by RESULT1_ID alone and every other column is rewritten.
            // Parameters bind by name, so the key parameter can come last. If no row has that ID,
            // nothing changes and no error is raised.
            ExecuteNonQuery("UPDATE FT_RESULT1 SET ATE_NAME=@ATE_NAME,SERIAL_NUMBER=@SERIAL_NUMBER,WORK_ORDER=@WORK_ORDER,START_TIME=@START_TIME,STOP_TIME=@STOP_TIME," +
                            "RESULT=@RESULT,OPR_ID=@OPR_ID,PRODUCT_LINE=@PRODUCT_LINE,PRODUCT=@PRODUCT,TPS_NAME=@TPS_NAME,TPS_FLAG=@TPS_FLAG,TPS_DESC=@TPS_DESC,TPS_VER=@TPS_VER," +
                            "WORKING_PROCEDURE=@WORKING_PROCEDURE,IS_BOARD=@IS_BOARD,TR_STATE=@TR_STATE,UUT_NAME=@UUT_NAME,UUT_VER=@UUT_VER WHERE RESULT1_ID=@RESULT1_ID", m_dbConnection,
                            TextParameter("@ATE_NAME", ftResult1.ATE_NAME),
                            TextParameter("@SERIAL_NUMBER", ftResult1.SERIAL_NUMBER),
                            TextParameter("@WORK_ORDER", ftResult1.WORK_ORDER),
                            TextParameter("@START_TIME", ftResult1.START_TIME),
                            TextParameter("@STOP_TIME", ftResult1.STOP_TIME),
                            ValueParameter("@RESULT", ftResult1.RESULT),
                            TextParameter("@OPR_ID", ftResult1.OPR_ID),
                            TextParameter("@PRODUCT_LINE", ftResult1.PRODUCT_LINE),
                            TextParameter("@PRODUCT", ftResult1.PRODUCT),
                            TextParameter("@TPS_NAME", ftResult1.TPS_NAME),
                            TextParameter("@TPS_FLAG", ftResult1.TPS_FLAG),
                            TextParameter("@TPS_DESC", ftResult1.TPS_DESC),
                            TextParameter("@TPS_VER", ftResult1.TPS_VER),
                            ValueParameter("@WORKING_PROCEDURE", ftResult1.WORKING_PROCEDURE),
                            ValueParameter("@IS_BOARD", ftResult1.IS_BOARD),
                            ValueParameter("@TR_STATE", ftResult1.TR_STATE),
                            TextParameter("@UUT_NAME", ftResult1.UUT_NAME),
                            TextParameter("@UUT_VER", ftResult1.UUT_VER),
                            TextParameter("@RESULT1_ID", ftResult1.RESULT1_ID));
        }

        public static void InsertFTResult2(TFtResult2 ftResult2, SQLiteConnection m_dbConnection)
        {
            // This insert is positional like the FT_RESULT1 insert, so the order follows the
            // FT_RESULT2 columns. The measured value and the limits go through ValueParameter and
            // keep their own type, while the text columns are stored as strings.
            ExecuteNonQuery("INSERT INTO FT_RESULT2 VALUES(@RESULT1_ID,@RESULT2_ID,@RESULT2_NAME,@START_TIME,@STOP_TIME,@RESULT,@RESULT_DESC,@IS_VALUE,@TEST_VALUE," +
                            "@UPPER_LIMIT,@LOWER_LIMIT,@SERIAL_NUMBER,@IS_BOARD,@TR_STATE)", m_dbConnection,
                            TextParameter("@RESULT1_ID", ftResult2.RESULT1_ID),
                            TextParameter("@RESULT2_ID", ftResult2.RESULT2_ID),
                            TextParameter("@RESULT2_NAME", ftResult2.RESULT2_NAME),
                            TextParameter("@START_TIME", ftResult2.START_TIME),
                            TextParameter("@STOP_TIME", ftResult2.STOP_TIME),
                            ValueParameter("@RESULT", ftResult2.RESULT),
                            TextParameter("@RESULT_DESC", ftResult2.RESULT_DESC),
                            ValueParameter("@IS_VALUE", ftResult2.IS_VALUE),
                            ValueParameter("@TEST_VALUE", ftResult2.TEST_VALUE),
                            ValueParameter("@UPPER_LIMIT", ftResult2.UPPER_LIMIT),
                            ValueParameter("@LOWER_LIMIT", ftResult2.LOWER_LIMIT),
                            TextParameter("@SERIAL_NUMBER", ftResult2.SERIAL_NUMBER),
                            ValueParameter("@IS_BOARD", ftResult2.IS_BOARD),
                            ValueParameter("@TR_STATE", ftResult2.TR_STATE));
        }

        public static void UpdateFTResult2(TFtResult2 ftResult2, SQLiteConnection m_dbConnection)
        {
            // The row is found by the pair RESULT1_ID and RESULT2_ID. The SET list writes those
            // two columns back with the same values, so only the remaining columns actually
            // change.
            ExecuteNonQuery("UPDATE FT_RESULT2 SET RESULT1_ID=@RESULT1_ID,RESULT2_ID=@RESULT2_ID,RESULT2_NAME=@RESULT2_NAME,START_TIME=@START_TIME,STOP_TIME=@STOP_TIME," +
                            "RESULT=@RESULT,RESULT_DESC=@RESULT_DESC,IS_VALUE=@IS_VALUE,TEST_VALUE=@TEST_VALUE,UPPER_LIMIT=@UPPER_LIMIT,LOWER_LIMIT=@LOWER_LIMIT," +
                            "SERIAL_NUMBER=@SERIAL_NUMBER,IS_BOARD=@IS_BOARD,TR_STATE=@TR_STATE WHERE RESULT1_ID=@RESULT1_ID AND RESULT2_ID=@RESULT2_ID", m_dbConnection,
                            TextParameter("@RESULT1_ID", ftResult2.RESULT1_ID),
                            TextParameter("@RESULT2_ID", ftResult2.RESULT2_ID),
                            TextParameter("@RESULT2_NAME", ftResult2.RESULT2_NAME),
                            TextParameter("@START_TIME", ftResult2.START_TIME),
                            TextParameter("@STOP_TIME", ftResult2.STOP_TIME),
                            ValueParameter("@RESULT", ftResult2.RESULT),
                            TextParameter("@RESULT_DESC", ftResult2.RESULT_DESC),
                            ValueParameter("@IS_VALUE", ftResult2.IS_VALUE),
                            ValueParameter("@TEST_VALUE", ftResult2.TEST_VALUE),
                            ValueParameter("@UPPER_LIMIT", ftResult2.UPPER_LIMIT),
                            ValueParameter("@LOWER_LIMIT", ftResult2.LOWER_LIMIT),
                            TextParameter("@SERIAL_NUMBER", ftResult2.SERIAL_NUMBER),
                            ValueParameter("@IS_BOARD", ftResult2.IS_BOARD),
                            ValueParameter("@TR_STATE", ftResult2.TR_STATE));
        }

        public static void InsertFTResult3(TFtResult3 ftResult3, SQLiteConnection m_dbConnection)
        {
            // Inserts nine positional values into FT_RESULT3; a duplicate key is skipped by
            // ExecuteNonQuery in the same way as for the other inserts.
            ExecuteNonQuery("INSERT INTO FT_RESULT3 VALUES(@RESULT1_ID,@RESULT2_ID,@RESULT3_ID,@RESULT3_NAME,@RESULT,@SERIAL_NUMBER,@RESULT_DESC,@IS_BOARD,@TR_STATE)", m_dbConnection,
                            TextParameter("@RESULT1_ID", ftResult3.RESULT1_ID),
                            TextParameter("@RESULT2_ID", ftResult3.RESULT2_ID),
                            TextParameter("@RESULT3_ID", ftResult3.RESULT3_ID),
                            TextParameter("@RESULT3_NAME", ftResult3.RESULT3_NAME),
                            ValueParameter("@RESULT", ftResult3.RESULT),
                            TextParameter("@SERIAL_NUMBER", ftResult3.SERIAL_NUMBER),
                            TextParameter("@RESULT_DESC", ftResult3.RESULT_DESC),
                            ValueParameter("@IS_BOARD", ftResult3.IS_BOARD),
                            ValueParameter("@TR_STATE", ftResult3.TR_STATE));
        }

        /// <summary>
        /// Stores the value as text. Convert.ToString turns null into an empty string and formats
        /// numbers and dates with the current culture, so a null field is saved as an empty string
        /// rather than NULL.
        /// </summary>
        private static SQLiteParameter TextParameter(string name, object value)
        {
            return new SQLiteParameter(name, Convert.ToString(value));
        }

        /// <summary>
        /// Passes the value unchanged, so the provider binds it with its own .NET type instead of
        /// as text.
        /// </summary>
        private static SQLiteParameter ValueParameter(string name, object value)
        {
            return new SQLiteParameter(name, value);
        }

        private static void ExecuteNonQuery(string sql, SQLiteConnection m_dbConnection, params SQLiteParameter[] parameters)
        {
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddRange(parameters);
            // Each call gets its own transaction, so each statement commits on its own, and a
            // later failure does not undo earlier calls on the same connection. The connection
            // must already be open, as it is when returned by ConnectToDatabase.
            SQLiteTransaction trans = m_dbConnection.BeginTransaction();
            //加入异常处理，当主键重复时，跳过错误继续执行
            try
            {
                command.ExecuteNonQuery();
                trans.Commit();
            }
            catch (System.Exception ex)
            {
                // Any exception is rolled back; only a duplicate key is swallowed, all others
                // are passed on to the caller.
                trans.Rollback();
                SQLiteException sqlEx = ex as SQLiteException;
                // Constraint, Constraint_PrimaryKey and Constraint_Unique are the codes treated as
                // duplicates. For every other case the command is disposed and the bare throw
                // rethrows with the original stack trace.
                if (sqlEx == null || (sqlEx.ResultCode != SQLiteErrorCode.Constraint &&
                                      sqlEx.ResultCode != SQLiteErrorCode.Constraint_PrimaryKey &&
                                      sqlEx.ResultCode != SQLiteErrorCode.Constraint_Unique))
                {
                    command.Dispose();
                    throw;
                }
            }
            // Reached after a commit or after a swallowed constraint error, so the command is also
            // disposed on those paths.
            command.Dispose();
        }

        /// <summary>
        /// 生成建表语句
        /// </summary>
        public static string CreateTableSql(string tableName, BaseModel value)
        {
            // Each key name is appended with a leading comma and the first comma is then trimmed,
            // so the keys ID and NAME give ",ID,NAME" and then "ID,NAME".
            string primaryKeyStr = string.Empty;
            value.PrimaryKeyList.ForEach(x =>
            {
                primaryKeyStr = primaryKeyStr + "," + x;
            });
            primaryKeyStr = primaryKeyStr.TrimStart(',');
            StringBuilder columns = new StringBuilder();
            // Columns follow DataMap enumeration order, and each entry maps a column name to its
            // .NET type.
            foreach (string columnName in value.DataMap.Keys)
            {
                string columnStr = GetColumnStr(value.DataMap[columnName], false, columnName);
                if (columns.Length == 0)
                {
                    columns.Append(columnStr);
                }
                else
                {
                    columns.Append("," + columnStr);
                }
            }
            // Worked example: table T, DataMap {ID: string, COUNT: int, VAL: double} and key ID
            // give CREATE TABLE T([ID] NVARCHAR,[COUNT] INT,[VAL] DOUBLE,primary key(ID)).
            return string.Format("CREATE TABLE {0}({1},primary key({2}))", tableName, columns, primaryKeyStr);
        }

        private static string GetColumnStr(Type columnType, bool autoIncrement, string columnName)
        {
            string columnStr = "";
            try
            {
                // CreateTableSql always passes autoIncrement as false, so the type name comes from
                // GetDbType. When GetDbType throws for an unsupported type, the catch leaves the
                // column text empty instead of passing the exception on.
                columnStr = string.Format("[{0}] {1}", columnName, autoIncrement ? "INTEGER" : GetDbType(columnType));
            }
            catch (Exception)
            {
            }
            return columnStr;
        }

        private static string GetDbType(Type fieldType)
        {
            // Only exact types match. Nullable forms such as int?, and types such as bool, float
            // or DateTime, fall through to the exception. long maps to INT and decimal to DOUBLE.
            if (fieldType == typeof(int) || fieldType == typeof(long))
            {
                return "INT";
            }
            if (fieldType == typeof(string))
            {
                return "NVARCHAR";
            }
            if (fieldType == typeof(double) || fieldType == typeof(decimal))
            {
                return "DOUBLE";
            }
            throw new ArgumentOutOfRangeException(string.Format("缓存实体类字段类型({0})超出范围", fieldType.FullName));
        }
    }
}
