/*
 * Keeps TestBoardModel objects keyed by GUID strings in a ConcurrentDictionary, reached through
 * the Singleton<TestBoardManager> base. CreateTestBoardModel stores a model under a fresh key,
 * GetTestBoardModel returns or creates the model for a key, and RemoveBoardModel drops a key.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common
{
    public   class TestBoardManager:Singleton<TestBoardManager>
    {
        /// <summary>
        /// 业务模块集合
        /// </summary>
        private ConcurrentDictionary<string, TestBoardModel> TestBoardModelDictionary { get; set; } =
          new ConcurrentDictionary<string, TestBoardModel>();

        /// <summary>
        /// 创建模块
        /// </summary>
        /// <returns></returns>
        public TestBoardModel CreateTestBoardModel()
        {
            var guid = Guid.NewGuid().ToString();
            TestBoardModel viewModel = new TestBoardModel() {  Id=guid };
            TestBoardModelDictionary.TryAdd(guid, viewModel);

            // Reading back through GetTestBoardModel returns the instance just stored, since the
            // new key is already present.
            return GetTestBoardModel(guid);
        }

        public   TestBoardModel GetTestBoardModel(string guid)
        {
            TestBoardModel result;
            // If another thread adds the same key between this check and TryAdd, TryAdd returns
            // false and TryGetValue still returns the single stored instance. A null guid throws
            // ArgumentNullException.
            if (!TestBoardModelDictionary.ContainsKey(guid))
            {
                TestBoardModel moduleViewModel = new TestBoardModel() {  Id = guid };
                TestBoardModelDictionary.TryAdd(guid, moduleViewModel);
            }

            TestBoardModelDictionary.TryGetValue(guid, out result);
            return result;
        }

        /// <summary>
        /// 移除模块
        /// </summary>
        /// <param name="guid"></param>
        public void RemoveBoardModel(string guid)
        {
            // An unknown key is a no-op, and the removed model is discarded.
            if (TestBoardModelDictionary.ContainsKey(guid))
            {
                TestBoardModel removeValue;
                TestBoardModelDictionary.TryRemove(guid, out removeValue);

            }
        }

    }
}
