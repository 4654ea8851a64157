/*
 * Describes a named cache table by its value, element type, local-storage flag and an int
 * UpdateData, and lets callers insert, update or delete batches of BaseModel rows.
 */
using System;
using System.Collections.Generic;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 缓存表接口
    /// </summary>
    public interface ICacheTableInfo
    {
        object Value { get; }

        string Name { get; }

        Type DataType { get; }

        bool LocalStorage { get; }

        int UpdateData { get; }

        /// <summary>
        /// 插入或更新数据（当进程间缓存时，syncPush2Kernel所有实参为true；当进程内缓存时，syncPush2Kernel所有实参为false。）
        /// </summary>
        void InsertOrUpdate(List<BaseModel> values, bool syncPush2Kernel = false);

        /// <summary>
        /// 删除缓存数据
        /// </summary>
        void Delete(List<BaseModel> values);
    }
}
