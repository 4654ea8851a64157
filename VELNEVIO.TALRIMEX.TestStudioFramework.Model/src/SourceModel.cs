/*
 * Named view source that gets a new random Guid string per instance, so two sources with equal
 * TestName still differ. ToString returns TestName.
 */
using System;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility.WPF;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// 视图源模型
    /// </summary>
    public class SourceModel
    {
        public SourceModel(string testName)=>TestName = testName;
        public string Guid { get; } = System.Guid.NewGuid().ToString();
        public string TestName { get; set; }
        public override string ToString()
        {
            return TestName;
        }
    }
}
