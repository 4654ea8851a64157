using System;

namespace Torrolor.LANVATRA.Frame.AutoUpdate.Model
{
    /// <summary>
    /// 软件发布版本表实体类
    /// </summary>
    internal class TSoftwarePublishVersion
    {
        /// <summary>
        /// Properties start at type defaults: strings null, PublishDate DateTime.MinValue, IsEnable
        /// and MustUpgrade false.
        /// </summary>
        public TSoftwarePublishVersion()
        {
        }

        /// <summary>
        /// 全局唯一ID/版本ID
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 模块Id
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime PublishDate { get; set; }

        public string Creator { get; set; }

        /// <summary>
        /// 发布日志/日志
        /// </summary>
        public string ChangeLog { get; set; }

        /// <summary>
        /// 发布版本
        /// </summary>
        public string Version { get; set; }

        public string Md5 { get; set; }

        /// <summary>
        /// 是否生效，并不是全部发送成功
        /// </summary>
        public bool IsEnable { get; set; }

        /// <summary>
        /// 是否强制升级
        /// </summary>
        public bool MustUpgrade { get; set; }
    }
}
