/*
 * Bundles the two IDllATSPort links a test step uses: one for the UUT and one for a tool.
 */
using VELNEVIO.ATSProject.Common.Port;

namespace Torrolor.LANVATRA.ATS.Model
{
    public class DeviceCommunicationInput
    {
        /// <summary>
        /// 多媒体
        /// </summary>
        public IDllATSPort UUTCmdPort { get; set; }

        /// <summary>
        /// 山特电源
        /// </summary>
        public IDllATSPort ToolCmdPort { set; get; }
    }
}
