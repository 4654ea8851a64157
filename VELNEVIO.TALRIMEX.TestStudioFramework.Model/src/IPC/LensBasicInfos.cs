/*
 * Lists lens entries with a count kept beside the list; the count is not derived from it.
 */
using System.Collections.Generic;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class LensBasicInfos
    {
        /// <summary>
        /// 镜头个数
        /// </summary>
        public int LensInfoNum { set; get; }

        /// <summary>
        /// 镜头信息
        /// </summary>
        public List<LensInfos> LensInfoList { set; get; }
    }
}
