/*
 * Holds one cache table in memory as a ConcurrentDictionary of models keyed by each model's
 * PrimaryKey. When the table is marked for local storage, every change is forwarded to
 * CacheDBManager. InitCacheTable must run first, because it creates the dictionary and stores the
 * name, type and manager that every other method uses. InsertOrUpdate and Delete resolve each
 * incoming model's key, apply it to the dictionary and collect the changed models, which
 * DoLocalStorage queues for the background writer. The GodData methods treat the table as a
 * key/value store whose entries carry a string Value.
 */
using Amib.Threading;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.DataCache
{
    internal class CacheTableBase<TModel> : ICacheTableBase
        where TModel : BaseModel, new()
    {
        private DateTime CreateTime;

        public int UpdateData { get; private set; }

        public bool LocalStorage { get; private set; }

        public Type DataType { get; private set; }

        public object Value
        {
            get
            {
                // Each read returns a new list built from the current values.
                return dataCache.Values.ToList();
            }
        }

        /// <summary>
        /// 数据缓存对象
        /// </summary>
        private ConcurrentDictionary<string, TModel> dataCache { get; set; }

        /// <summary>
        /// 缓存数据库管理器对象
        /// </summary>
        private CacheDBManager cacheDBManager;

        /// <summary>
        /// 空对象
        /// </summary>
        private TModel testModel;


        public string Name { get; private set; }

        /// <summary>
        /// 获取本地存储的值
        /// </summary>
        public void GetLocalStorageData()
        {
            // Tables without local storage start empty.
            if (LocalStorage)//判断是否需要本地存储
            {
                //从本地存储中获取数据
                var list = cacheDBManager.GetDataFromDB(new TModel(), Name);

                if (list.Count > 0)
                {
                    // Keys are rebuilt from the loaded fields. When two rows give the same key,
                    // TryAdd keeps the first one.
                    foreach (var item in list)
                    {
                        //生成主键
                        item.UpdatePrimaryKey();
                        //将数据存入缓存对象
                        dataCache.TryAdd(item.PrimaryKey, item);
                    }
                    LoggerHelper.Logger.Debug($"【本地数据读取】【{Name}】获取【{list.Count}】条数据");
                }
            }
        }

        /// <summary>
        /// 初始化缓存表
        /// </summary>
        /// <param name="name"></param>
        /// <param name="localStorage"></param>
        /// <param name="dataType"></param>
        public void InitCacheTable(CacheDBManager helper, string name, Type dataType, bool localStorage = false)
        {
            //初始话缓存数据
            dataCache = new ConcurrentDictionary<string, TModel>();
            DataType = dataType;
            Name = name;
            LocalStorage = localStorage;
            testModel = new TModel();
            // Gets this table's single-concurrency work-item group from Global, creating it on
            // first use.
            workItemsGroup = Global.GetTableItemsGroup(Name);
            CreateTime = DateTime.Now;
            cacheDBManager = helper;
        }

        public void Dispose()
        {
        }

        IWorkItemsGroup workItemsGroup;
        /// <summary>
        /// 插入/更新缓存数据
        /// </summary>
        /// <param name="values"></param>
        public void InsertOrUpdate(List<BaseModel> values, bool syncPush2Kernel)
        {
            var chagedList = new List<TModel>();

            foreach (var msg in values)
            {
                //准备插入数据的主键
                msg.UpdatePrimaryKey();
                // A key of "ERROR" marks a model whose key could not be built. Such a model is
                // logged with the key field names and dropped.
                var key = msg.PrimaryKey;
                //判断是否存在主键
                if (!key.Equals("ERROR"))
                {
                    // An existing entry is updated in place through UnpackValue, so lists returned
                    // by Value hold the changed object.
                    if (dataCache.ContainsKey(key))
                    {
                        //更新已缓存数据
                        dataCache[key].UnpackValue(msg);
                        dataCache[key].UpdateType = UpdateType.Updated;
                    }
                    else
                    {
                        //生成对象副本并更新
                        var tmpModel = msg.Clone<TModel>();
                        // A new entry is built with Clone and UnpackValue from the message, so msg
                        // itself is never stored.
                        tmpModel.UnpackValue(msg);
                        //保存数据
                        tmpModel.UpdatePrimaryKey();
                        tmpModel.UpdateType = UpdateType.Inserted;
                        // If another thread added the same key first, TryAdd fails and the lookup
                        // below returns that entry.
                        dataCache.TryAdd(key, tmpModel);
                    }

                    //将数据添加到本地List中
                    var item = dataCache[key].Clone<TModel>();
                    // The changed list gets the result of Clone on the cached entry, not the live
                    // entry.
                    chagedList.Add(item);
                }
                else
                {
                    string keyString = string.Empty;
                    foreach (var fieldname in new TModel().PrimaryKeyList)
                    {
                        keyString += fieldname + ";";
                    }
                    LoggerHelper.Logger.Debug($"【警告】【本地缓存空间更新】【主动丢包】【{Name}】：发送的数据找不到主键【{keyString}】");
                }
            }
            LoggerHelper.Logger.Debug($"【本地缓存空间更新】【{Name}】：接收到【{chagedList.Count}】条数据");
            // Nothing is queued when no model resolved, or when LocalStorage is false.
            if (chagedList.Count > 0)
            {
                //数据需要本地存储
                if (LocalStorage == true)
                {
                    //将更新的数据入库
                    DoLocalStorage(chagedList, Name);
                }
            }
        }

        /// <summary>
        /// 删除缓存数据
        /// </summary>
        /// <param name="values"></param>
        public void Delete(List<BaseModel> values)
        {
            var chagedList = new List<TModel>();

            foreach (var msg in values)
            {
                //准备删除数据的主键
                msg.UpdatePrimaryKey();
                var key = msg.PrimaryKey;
                //判断缓存中是否包含key
                if (!key.Equals("ERROR") && dataCache.ContainsKey(key))
                {
                    // Unlike InsertOrUpdate, the live instance is marked Deleted and queued before
                    // it is removed.
                    dataCache[key].UpdateType = UpdateType.Deleted;
                    chagedList.Add(dataCache[key]);

                    //从缓存中移除对应的数据
                    var model = new TModel();
                    dataCache.TryRemove(key, out model);
                }
                else
                {
                    string keyString = string.Empty;
                    foreach (var fieldname in new TModel().PrimaryKeyList)
                    {
                        keyString += fieldname + ";";
                    }
                    LoggerHelper.Logger.Debug($"【警告】【本地缓存空间删除】【主动丢包】【{Name}】：发送的数据找不到主键【{keyString}】");
                }
            }
            LoggerHelper.Logger.Debug($"【本地缓存空间删除】【{Name}】：【{chagedList.Count}】条数据");
            if (chagedList.Count > 0)
            {
                //数据需要本地存储
                if (LocalStorage == true)
                {
                    //入库
                    DoLocalStorage(chagedList, Name);
                }
            }
        }

        /// <summary>
        /// 转换本地存储操作，异步处理
        /// </summary>
        /// <param name="list">数据集合</param>
        /// <param name="tableName">表名</param>
        private void DoLocalStorage(List<TModel> list, string tableName)
        {
            // Only queues the batch; the SQLite write happens later on the manager's writer
            // thread.
            cacheDBManager.EnqueueUpdateDBData(list, tableName);
        }

        /// <summary>
        /// 插入/更新单个GodData对象
        /// </summary>
        /// <param name="value"></param>
        public void InsertOrUpdateGodModel(object value)
        {
            // The cast throws InvalidCastException when value is not a BaseModel.
            InsertOrUpdate(new List<BaseModel> { (BaseModel)value }, false);
        }

        /// <summary>
        /// Example: key "abc" is looked up as "key:abc;". It is found only if the stored model's
        /// PrimaryKey has exactly that form.
        /// </summary>
        public bool CheckGodModelValue(string key)
        {
            //生成真实KEY
            string realKey = $"{"key"}:{key};";

            //判断对象里是否包含真实KEY
            return dataCache.ContainsKey(realKey);
        }

        public string GetGodModelValue(string key)
        {
            // A missing key throws KernelException instead of returning null.
            if (CheckGodModelValue(key) == false)
            {
                throw new KernelException($"【GodData获取】：缓存本地缓存空间【{Name}】不存在关键字【{key}】的数据");
            }
            // Returns the entry's Value field, read as a string.
            return dataCache[$"{"key"}:{key};"].GetString("Value");
        }
    }
}
