/*
 * Extends the cache table contract with storing a single object, loading local storage data, and
 * reading or checking a value by string key, and makes tables disposable.
 */
using System;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 缓存表交易接口
    /// </summary>
    public interface ICacheTableBase : ICacheTableInfo, IDisposable
    {
        /// <summary>
        /// 插入或更新
        /// </summary>
        void InsertOrUpdateGodModel(object value);

        /// <summary>
        /// 获取本地存储数据
        /// </summary>
        void GetLocalStorageData();

        string GetGodModelValue(string key);

        bool CheckGodModelValue(string key);
    }
}
