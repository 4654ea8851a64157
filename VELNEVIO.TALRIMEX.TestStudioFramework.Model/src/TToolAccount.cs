/*
 * Account record for tool authentication: id, name, password, enabled flag, company, remark and
 * creator, all plain settable properties.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.WinFormControls;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// 工具认证账号Bean
    /// </summary>
    public class TToolAccount
    {
        public string Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Holds whatever string is assigned; this class applies no transformation or check.
        /// </summary>
        public string Pwd { get; set; }

        public bool IsEnable { get; set; }

        public string Company { get; set; }

        public string Remark { get; set; }

        public string Creator { get; set; }
    }
}
