/*
 * Turns BaseModel rows into parameterised SQLite statements, one pair of SQL text and parameter
 * array per row, for a caller to execute. Each row's UpdateType chooses the statement kind. The
 * row's DataMap keys supply the column names and their order, and PrimaryKeyList supplies the
 * WHERE columns. Every statement, whatever its kind, gets one parameter per DataMap column, built
 * in the same key order as the column lists.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;


using Torrolor.LANVATRA.Frame.Models;

namespace Torrolor.LANVATRA.Frame.DataCache
{
    /// <summary>
    /// Sql生成
    /// </summary>
    class SqlGenerator
    {


        public static List<KeyValuePair<string, SQLiteParameter[]>> BuildSqlScript<T>(IEnumerable<T> data,
            string tableName) where T : BaseModel
        {
            // A null sequence returns null, while an empty sequence returns an empty list.
            if (data == null)
            {
                return null;
            }

            List<KeyValuePair<string, SQLiteParameter[]>> sqlScript = new List<KeyValuePair<string, SQLiteParameter[]>>();
            foreach (var rowData in data)
            {
                // Rows keep their input order, and each row may have a different UpdateType, so
                // one batch can mix inserts, updates and deletes.
                sqlScript.Add(BuildSQL(rowData, tableName));
            }
            return sqlScript;
        }

        /// <summary>
        /// 构建SQL语句
        /// </summary>
        /// <param name="rowData"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private static KeyValuePair<string, SQLiteParameter[]> BuildSQL<T>(T rowData, string tableName) where T : BaseModel
        {
            switch (rowData.UpdateType)
            {
                case UpdateType.Insert:
                    return new KeyValuePair<string, SQLiteParameter[]>(BuildInsertSQL(rowData, tableName), BuildParameterList(rowData));
                case UpdateType.Update:
                    return new KeyValuePair<string, SQLiteParameter[]>(BuildUpdateSQL(rowData, tableName), BuildParameterList(rowData));
                case UpdateType.Delete:
                    return new KeyValuePair<string, SQLiteParameter[]>(BuildDeleteSQL(rowData, tableName), BuildParameterList(rowData));
                // Auto is handled exactly like InsertOrUpdate and becomes a REPLACE statement; any
                // other value throws.
                case UpdateType.Auto:
                case UpdateType.InsertOrUpdate:
                    return new KeyValuePair<string, SQLiteParameter[]>(BuildInsertOrUpdateSQL(rowData, tableName), BuildParameterList(rowData));
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static string BuildInsertSQL<T>(T rowData, string tableName) where T : BaseModel
        {
            var result = new StringBuilder();
            // With DataMap keys ID and NAME and table T, the result is insert into T(`ID`,`NAME`)
            // values (@ID,@NAME); with each column name in backticks.
            result.AppendFormat("insert into {0}(", tableName);
            var paramStrs = new StringBuilder();
            paramStrs.Append(" values (");
            int i = 0;
            foreach (var colName in rowData.DataMap.Keys)
            {
                // The last column closes both the column list and the values list, so no trailing
                // comma is left.
                if (i == rowData.DataMap.Count - 1)
                {
                    result.AppendFormat("`{0}`)", colName);
                    paramStrs.AppendFormat("@{0});", colName);
                }
                else
                {
                    result.AppendFormat("`{0}`,", colName);
                    paramStrs.AppendFormat("@{0},", colName);
                }
                i++;
            }
            return result.Append(paramStrs).ToString();
        }

        private static string BuildInsertOrUpdateSQL<T>(T rowData, string tableName) where T : BaseModel
        {
            if (rowData == null)
            {
                return null;
            }
            var result = new StringBuilder();
            // SQLite's REPLACE removes any row that conflicts on a primary or unique key and then
            // inserts the new one, so a missing row is inserted and an existing row is overwritten
            // in full.
            result.AppendFormat("replace into {0}(", tableName);
            var paramStrs = new StringBuilder();
            paramStrs.Append(" values (");
            int i = 0;
            foreach (var colName in rowData.DataMap.Keys)
            {
                if (i == rowData.DataMap.Count - 1)
                {
                    result.AppendFormat("`{0}`)", colName);
                    paramStrs.AppendFormat("@{0});", colName);
                }
                else
                {
                    result.AppendFormat("`{0}`,", colName);
                    paramStrs.AppendFormat("@{0},", colName);
                }
                i++;
            }
            return result.Append(paramStrs).ToString();
        }

        private static string BuildDeleteSQL<T>(T rowData, string tableName) where T : BaseModel
        {
            if (rowData == null)
            {
                return string.Empty;
            }
            var result = new StringBuilder();
            // The 1 = 1 lets every key be appended with a leading "and"; with the key ID the text
            // is delete from T where 1 = 1 and `ID` = @ID.
            result.AppendFormat("delete from {0} where 1 = 1 ", tableName);
            foreach (var primaryKey in rowData.PrimaryKeyList)
            {
                result.AppendFormat("and `{0}` = @{1} ", primaryKey, primaryKey);
            }
            return result.ToString();
        }

        private static string BuildUpdateSQL<T>(T rowData, string tableName) where T : BaseModel
        {
            var result = new StringBuilder();
            // Every DataMap column is set, primary keys included, and the key columns are then
            // matched in the WHERE part. Columns ID and NAME with key ID give update T set `ID` =
            // @ID, `NAME` = @NAME where `ID` = @ID; and one parameter serves both uses of @ID.
            result.AppendFormat("update {0} set ", tableName);
            int i = 0;
            foreach (var colName in rowData.DataMap.Keys)
            {
                if (i == rowData.DataMap.Count - 1)
                {
                    result.AppendFormat("`{0}` = @{0}", colName);
                }
                else
                {
                    result.AppendFormat("`{0}` = @{0}, ", colName);
                }
                i++;
            }
            result.Append(" where ");
            for (int j = 0; j < rowData.PrimaryKeyList.Count; j++)
            {
                string colName = rowData.PrimaryKeyList[j];
                if (j > 0)
                {
                    result.Append(" and ");
                }
                result.AppendFormat("`{0}` = @{0}", colName);
            }
            result.Append(";");
            return result.ToString();
        }


        /// <summary>
        /// 构建参数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="rowData"></param>
        /// <returns></returns>
        private static SQLiteParameter[] BuildParameterList<T>(T rowData) where T : BaseModel
        {
            // Builds one parameter per DataMap column in key order, named by the bare column name.
            // A delete also receives all of them, though its text uses only the key columns.
            SQLiteParameter[] npgSqlParams = new SQLiteParameter[rowData.DataMap.Count];
            int j = 0;
            foreach (var columnName in rowData.DataMap.Keys)
            {
                var val = rowData.GetValue(columnName);
                npgSqlParams[j] = new SQLiteParameter(columnName, val);

                j++;
            }
            return npgSqlParams;
        }


        /// <summary>
        /// 通过字段名获取对象中的字段
        /// </summary>
        /// <typeparam name="T">数据行类型</typeparam>
        /// <param name="rowData">数据行</param>
        /// <param name="colName">列名</param>
        /// <param name="colType">域类型</param>
        /// <returns>字段值</returns>
        private static object GetParamValue<T>(T rowData, string colName, Type colType) where T : BaseModel
        {
            object value = null;
            if (colType == typeof(string))
            {
                value = rowData.GetString(colName);
            }
            else if (colType == typeof(int))
            {
                value = rowData.GetInt(colName);
            }
            else if (colType == typeof(double))
            {
                value = rowData.GetDouble(colName);
            }
            return value;
        }

    }
}
