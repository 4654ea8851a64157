/*
 * Describes one entry of a local test list: a key and a value, flags for enabled and automatic
 * runs, and a list of key-value test parameters.
 */
using System.Collections.Generic;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace CommonModuleCustomTool.Plugin.MergeTest
{
    public class LocalTestUnitModel
    {
        /// <summary>
        /// Starts as an empty list, so it is not null unless reassigned.
        /// </summary>
        public List<KeyValueModel> TestParamList { get; set; } = new List<KeyValueModel>();

        public LocalTestUnitModel(string key, string value, bool isEnable, bool autoTest)
        {
            Key = key;
            Value = value;
            IsEnable = isEnable;
            AutoTest = autoTest;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public bool IsEnable { get; set; }

        public bool AutoTest { get; set; }
    }
}
