/*
 * Static entry points for the local data store, each forwarding to an instance exposed by
 * DataCacheAPI. Key-value calls go to GodDataManagerInstance by table name and key. Model calls go
 * to the table object that CacheTableManagerInstance returns for the model's TableName. The list
 * methods copy typed models into a List<BaseModel> and send the whole batch to one table, so an
 * empty list does nothing and a single model is first wrapped into a one-item list.
 */
using System.Collections.Generic;
using System.Linq;
using Torrolor.LANVATRA.Frame.Models;


namespace Torrolor.LANVATRA.Frame.DataCache
{
    /// <summary>
    /// 本地数据库访问API
    /// </summary>
    public static class LocalDataManager
    {
        /// <summary>
        /// 存储数据至本地数据库
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void StoreData<TModel>(string tableName, string key, TModel value)
        {
            DataCacheAPI.GodDataManagerInstance.StoreGodData(tableName, key, value);
        }

        /// <summary>
        /// 取本地数据库行项
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="tableName"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static TModel FetchData<TModel>(string tableName, string key)
        {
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
            // Only the first element decides the target table, and every other item goes to that
            // same table whatever its own TableName is. A null list makes FirstOrDefault throw,
            // while an empty list skips the write.
            var firstVal = values.FirstOrDefault();
            if (firstVal != null)
            {
                string tableName = firstVal.TableName;
                // Generic lists are invariant, so a List<T> cannot be passed where a
                // List<BaseModel> is expected; the items are copied into a new list of the base
                // type.
                var lst = new List<BaseModel>();
                foreach (var val in values)
                {
                    var dbVal = (BaseModel)val;
                    lst.Add(dbVal);
                }
                DataCacheAPI.CacheTableManagerInstance[tableName].InsertOrUpdate(lst);
            }
        }

        /// <summary>
        /// 保存数据模型至管理数据库
        /// </summary>
        public static void SaveModels2LocalDB<T>(T value) where T : BaseModel
        {
            // This call resolves to the list overload with T as BaseModel, because a
            // List<BaseModel> does not meet this overload's BaseModel constraint.
            SaveModels2LocalDB(new List<BaseModel>() { value });
        }

        /// <summary>
        /// 从管理数据库删除数据模型
        /// </summary>
        public static void DeleteModels2LocalDB<T>(List<T> values) where T : BaseModel
        {
            // Deletes follow the same batching rule as saves: the first item picks the table, and
            // an empty list does nothing.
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
                DataCacheAPI.CacheTableManagerInstance[tableName].Delete(lst);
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
            // The new instance is only used to read the table name its type declares.
            T val = new T();
            if (DataCacheAPI.CacheTableManagerInstance.ContainsTable(val.TableName))
            {
                // The result is null both when no table of that name is registered and when the
                // stored Value is not a List<T>.
                return DataCacheAPI.CacheTableManagerInstance[val.TableName].Value as List<T>;
            }
            return null;
        }

    }
}
