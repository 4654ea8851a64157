/*
 * Holds only a login name string; IPv4 embeds it.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// （未用该配置生效）
    /// </summary>
    public class PPPoECFG
    {
        public string LoginName { set; get; }
    }
}
