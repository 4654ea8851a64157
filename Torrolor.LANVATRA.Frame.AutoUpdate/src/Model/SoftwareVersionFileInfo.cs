/*
 * Pairs one published version record with the list of its module files. The list starts empty
 * rather than null.
 */
using System.Collections.Generic;

namespace Torrolor.LANVATRA.Frame.AutoUpdate.Model
{
    /// <summary>
    /// 应用版本的文件信息
    /// </summary>
    internal class SoftwareVersionFileInfo
    {
        public TSoftwarePublishVersion SoftwarePublishVersion { get; set; }

        /// <summary>
        /// 模块信息集合
        /// </summary>
        public List<VersionFileInfo> ModuleInfoModels = new List<VersionFileInfo>();
    }
}
