/*
 * Holds the node names and index values that locate ISP entries, with IPC and IspNode as the
 * default node names and -1 as the node index until it is set.
 */
using System.Collections.Generic;

namespace CommonModuleCustomTool.Plugin.MergeTest.Model
{
    public class IspManagerInfo
    {
        public string IspRootNodeName = "IPC";

        public string IspNodeName = "IspNode";

        public int IspNodeIndex = -1;

        public string IspImageIndex { get; set; }

        public string IspIntenceIndex { get; set; }

        public string IspScheduleIndex { get; set; }

        public string IspTimeTableIndex { get; set; }

        public List<string> IspPointIndex { get; set; }

        public string IspNextIntenceIndex { get; set; }
    }
}
