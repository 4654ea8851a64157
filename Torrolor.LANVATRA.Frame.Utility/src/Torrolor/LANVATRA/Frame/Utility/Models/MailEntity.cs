using System.Collections.Generic;

namespace Torrolor.LANVATRA.Frame.Utility.Models
{
    /// <summary>
    /// 邮件内容
    /// </summary>
    public class MailEntity
    {
        /// <summary>
        /// 收件人
        /// </summary>
        public List<string> RecipientArry { get; set; }

        /// <summary>
        /// 抄送人
        /// </summary>
        public List<string> MailCcArray { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string MailTitle { get; set; }

        /// <summary>
        /// 正文
        /// </summary>
        public string MailBody { get; set; }

        /// <summary>
        /// 正文是否为HTML
        /// </summary>
        public bool IsbodyHtml { get; set; }

        /// <summary>
        /// 附件路径
        /// </summary>
        public List<string> Files { get; set; } = new List<string>();
    }
}
