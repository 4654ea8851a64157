/*
 * Gives each cache table a work-item group with concurrency 1, all taken from one shared
 * SmartThreadPool capped at 1000 threads, so work queued for a table runs one item at a time.
 * Groups are created on first request and reused by name.
 */
using Amib.Threading;
using System.Collections.Concurrent;

namespace Torrolor.LANVATRA.Frame.DataCache
{
    /// <summary>
    /// 缓存数据使用封装对象
    /// </summary>
    internal static class Global
    {
        private static readonly SmartThreadPool TableSmartThreadPool = new SmartThreadPool();
        private static readonly ConcurrentDictionary<string, IWorkItemsGroup> tableWorkItemsGroup = new ConcurrentDictionary<string, IWorkItemsGroup>();
        static Global()
        {
            TableSmartThreadPool.MaxThreads = 1000;
            TableSmartThreadPool.Name = "TableSmartThreadPool";
        }
        /// <summary>
        /// 获取缓存表使用的线程池
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static IWorkItemsGroup GetTableItemsGroup(string name)
        {
            if (!tableWorkItemsGroup.ContainsKey(name))
            {
                var wi = TableSmartThreadPool.CreateWorkItemsGroup(1);
                wi.Name = "TableThread" + name;
                // If two callers race, the losing TryAdd discards its group and both return the
                // stored one.
                tableWorkItemsGroup.TryAdd(name, wi);
            }
            return tableWorkItemsGroup[name];
        }
    }
}
