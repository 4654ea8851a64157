/*
 * Pairs a device type name with its list of local test entries. TestList starts null until it is
 * assigned.
 */
using System.Collections.Generic;

namespace CommonModuleCustomTool.Plugin.MergeTest
{
    public class TestSolution
    {
        /// <summary>
        /// 设备类型
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// 测试列表
        /// </summary>
        public List<LocalTestUnitModel> TestList { get; set; }
    }
}
