/*
 * User configuration naming a test unit source and holding lists of config entries and test units.
 * Each list starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    public class UserConfigModel
    {
        /// <summary>
        /// 视频源名称
        /// </summary>
        public string TestUnitSource { get; set; }
        /// <summary>
        /// 配置测试项目
        /// </summary>
        public List<ConfigModel> ConfigModelList { get; set; } = new List<ConfigModel>();
        /// <summary>
        /// 被弃用字段
        /// </summary>
        [Obsolete]
        public List<string> TestunitList { get; set; } = new List<string>();
        /// <summary>
        /// Holds TestUnitModel entries with enable flags, next to the obsolete list of plain
        /// strings.
        /// </summary>
        public List<TestUnitModel> TestUnitModelList { get; set; } = new List<TestUnitModel>();
    }
}
