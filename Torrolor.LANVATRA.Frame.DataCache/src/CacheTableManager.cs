/*
 * Registry of cache tables for one configuration. Each configured model type is loaded from its
 * assembly file, wrapped by reflection in a CacheTableBase<T>, and kept in CacheTable under its
 * table name. Init replaces the whole registry and configuration, while Add and AppendPlugin
 * extend them. All three end in InitFrame, which builds and initializes only tables whose names
 * are not yet registered. Every table gets the same CacheDBManager, so their local-storage writes
 * share one queue. The GodData methods store JSON-serialized values in tables whose DataType is
 * CMGodData and read them back.
 */
using System.Collections.Generic;
using System.Linq;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using System;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Reflection;

namespace Torrolor.LANVATRA.Frame.DataCache
{
    /// <summary>
    /// 缓存管理
    /// </summary>
    internal class CacheTableManager : ICacheTableManager, IGodDataManager
    {
        /// <summary>
        /// 缓存SQLite管理器
        /// </summary>
        private CacheDBManager cacheDBManager;

        /// <summary>
        /// Keyed by table name. InitFrame fills it and Init empties it.
        /// </summary>
        public ConcurrentDictionary<string, ICacheTableBase> CacheTable = new ConcurrentDictionary<string, ICacheTableBase>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="manager">缓存SQLite管理器</param>
        public CacheTableManager(CacheDBManager manager)
        {
            cacheDBManager = manager;
        }

        //     /// <summary>
        //     /// 获取表对象
        //     /// </summary>
        //     /// <param name="tableName">表名</param>
        //     /// <returns></returns>
        public ICacheTableInfo this[string tableName]
        {
            get
            {
                // An unknown name throws KernelException instead of returning null.
                if (!ContainsTable(tableName))
                {
                    throw new KernelException(string.Format("【CacheSpace获取】：缓存中不存在本地缓存空间【{0}】", tableName));
                }
                return CacheTable[tableName];
            }
        }

        //     /// <summary>
        //     /// 判断表是否已缓存
        //     /// </summary>
        //     /// <param name="tableName">表名</param>
        //     /// <returns>true：存在，false:不存在</returns>
        public bool ContainsTable(string tableName)
        {
            return CacheTable.ContainsKey(tableName);
        }

        /// <summary>
        /// 内存缓存结构组态
        /// </summary>
        public MemoryCacheModel MemoryCacheTable { get; private set; }


        /// <summary>
        /// 在已有缓存配置中添加缓存项
        /// </summary>
        /// <param name="memoryCacheModel">新的缓存组中</param>
        /// <returns></returns>
        public void Add(MemoryCacheModel memoryCacheModel)
        {
            // Needs Init to have set MemoryCacheTable. No duplicate check happens here. InitFrame
            // skips names that are already registered, so a duplicate stays in the configuration
            // list but gets no new table.
            MemoryCacheTable.Tables.AddRange(memoryCacheModel.Tables);
            InitFrame(memoryCacheModel);
        }

        //     /// <summary>
        //     /// 初始化缓存配置
        //     /// </summary>
        //     /// <param name="memoryCacheModel"></param>
        //     /// <returns></returns>
        public void Init(MemoryCacheModel memoryCacheModel)
        {
            //清空已缓存的
            foreach (var key in CacheTable.Keys)
            {
                ICacheTableBase tmpItem;
                CacheTable.TryRemove(key, out tmpItem);
                // Each removed table is disposed; CacheTableBase.Dispose does nothing.
                tmpItem.Dispose();
            }

            //保存新的配置
            MemoryCacheTable = memoryCacheModel;
            // Builds a table for every entry of the new configuration.
            InitFrame(memoryCacheModel);
        }

        //     /// <summary>
        //     /// 加载插件配置
        //     /// </summary>
        //     /// <param name="memoryCacheModel">插件配置</param>
        public void AppendPlugin(MemoryCacheModel memoryCacheModel)
        {
            foreach (var item in memoryCacheModel.Tables)
            {
                //预加载验证表名是否重名
                if (ContainsTable(item.TableName))
                {
                    //重名则获取已存在的值
                    var originalItem = MemoryCacheTable.Tables.Where(x => x.TableName.Equals(item.TableName)).FirstOrDefault();
                    // Throws only when the name is both registered and listed in
                    // MemoryCacheTable.Tables. All entries are checked before any is added, so one
                    // clash rejects the whole plugin.
                    if (originalItem != null)
                    {
                        throw new KernelException(string.Format("【CacheSpace初始化】：需要加载的本地缓存空间【{0}({1})({2})】与已加载的本地缓存空间【{3}（{4}）({5})】本地缓存空间名重复，预加载失败", item.TableName, item.Assembly, item.HostAssembly, originalItem.TableName, originalItem.Assembly, originalItem.HostAssembly));
                    }
                }
            }
            // Needs Init to have set MemoryCacheTable.
            MemoryCacheTable.Tables.AddRange(memoryCacheModel.Tables);

            InitFrame(memoryCacheModel);
        }

        //     /// <summary>
        //     /// 将需要存在本地数据库的数据取出，写会缓存
        //     /// </summary>
        public void GetLocalStorageData()
        {
            foreach (var key in CacheTable.Keys)
            {
                // Each table decides for itself whether to read SQLite; tables without
                // LocalStorage load nothing.
                CacheTable[key].GetLocalStorageData();
            }
        }

        //     /// <summary>
        //     /// 验证访问表是否为GodData
        //     /// </summary>
        //     /// <param name="tableName">表名</param>
        private void CheckGodTable(string tableName)
        {
            //不含则抛异常
            if (!ContainsTable(tableName))
            {
                throw new KernelException(string.Format("【CacheSpace获取】：缓存中不存在本地缓存空间【{0}】", tableName));
            }

            //判断类型是否为CMGodData
            if (CacheTable[tableName].DataType != typeof(CMGodData))
            {
                // Only registered tables whose DataType is CMGodData pass this check.
                throw new KernelException(string.Format("【GodData获取】：本地缓存空间【{0}】不是指定类型", tableName));
            }
        }

        //     /// <summary>
        //     /// 初始化内存框架
        //     /// </summary>
        //     /// <param name="memoryCacheModel">框架配置</param>
        internal void InitFrame(MemoryCacheModel memoryCacheModel)
        {
            foreach (var item in memoryCacheModel.Tables)
            {
                //动态程序集
                Assembly assembly = Assembly.LoadFile(PathConstants.RootPath + item.Assembly);
                if (assembly == null)
                {
                    // Assembly paths in the configuration are relative to PathConstants.RootPath.
                    throw new KernelException(string.Format("【CacheSpace初始化】：找不到本地缓存空间【{0}({2})】所需的程序集【{1}】", item.TableName, item.Assembly, item.HostAssembly));
                }
                //表类型
                Type t = assembly.GetType(item.Class);
                if (t == null)
                {
                    // GetType returns null for an unknown class name, which is reported here.
                    throw new KernelException(string.Format("【CacheSpace初始化】：找不到本地缓存空间【{0}({2})】所需的类【{1}】", item.TableName, item.Class, item.HostAssembly));
                }

                //创建缓存实例对象
                var cacheType = typeof(CacheTableBase<>);
                // Example: a model class Foo gives CacheTableBase<Foo>. MakeGenericType throws if
                // Foo does not satisfy the BaseModel and new() constraints.
                cacheType = cacheType.MakeGenericType(t);
                // The instance is registered before InitCacheTable runs. If the name is already
                // taken, the new instance is dropped without being initialized and the existing
                // table stays.
                var instance = Activator.CreateInstance(cacheType);

                //将对象添加到缓存中
                if (CacheTable.TryAdd(item.TableName, instance as ICacheTableBase))
                {
                    //初始化缓存表
                    cacheType.InvokeMember("InitCacheTable"
                        , System.Reflection.BindingFlags.InvokeMethod
                        , null
                        , instance
                        , new object[] { cacheDBManager, item.TableName, t, item.LocalStorage });
                }
            }
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="key">关键字</param>
        /// <param name="value">值</param>
        public void StoreGodData<TModel>(string tableName, string key, TModel value)
        {
            //检查表名
            CheckGodTable(tableName);
            //对象转Json
            var jsonValue = value.JsonSerialize();
            //构造CMGodData
            var gd = new CMGodData()
            {
                Key = key,
                Value = jsonValue
            };

            //对象转对象
            CacheTable[tableName].InsertOrUpdateGodModel(gd);
        }

        public bool CheckGodData(string tableName, string key)
        {
            // Unlike StoreGodData and FetchGodData, this skips CheckGodTable, so an unknown table
            // name throws KeyNotFoundException from the dictionary indexer.
            return CacheTable[tableName].CheckGodModelValue(key);
        }

        /// <summary>
        /// 获取值
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="key">关键字</param>
        /// <returns></returns>
        public TModel FetchGodData<TModel>(string tableName, string key)
        {
            //检查表名
            CheckGodTable(tableName);

            //从缓存中获取Json对象
            var jsonValue = CacheTable[tableName].GetGodModelValue(key);

            // A null or empty string gives default(TModel). A missing key has already thrown
            // inside GetGodModelValue.
            if (jsonValue != null && !string.IsNullOrEmpty(jsonValue))
            {
                //反序列化为对象
                return jsonValue.JsonDeserialize<TModel>();
            }
            return default(TModel);
        }

    }


}
