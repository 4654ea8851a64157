// Stand-in for SmartThreadPool (Amib.Threading, not served): a named pool that hands out named
// work-item groups; only the members this tree calls.
using System;

namespace Amib.Threading
{
    public interface IWorkItemsGroup
    {
        string Name { get; set; }
    }

    public class SmartThreadPool
    {
        private class WorkItemsGroup : IWorkItemsGroup
        {
            public string Name { get; set; }
        }

        public int MaxThreads { get; set; } = 25;

        public string Name { get; set; }

        /// <summary>A group may not run more work items at once than the pool has threads.</summary>
        public IWorkItemsGroup CreateWorkItemsGroup(int concurrency)
        {
            if (concurrency < 1 || concurrency > MaxThreads)
            {
                throw new ArgumentOutOfRangeException(nameof(concurrency));
            }
            return new WorkItemsGroup { Name = Name };
        }
    }
}
