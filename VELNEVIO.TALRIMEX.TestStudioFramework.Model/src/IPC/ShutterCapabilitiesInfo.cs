using System;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 快门能力配置信息
    /// </summary>
    public class ShutterCapabilitiesInfo
    {
        /// <summary>
        /// 支持快门时间配置
        /// </summary>
        public Boolean SupportShutterTimeCfg { set; get; }

        /// <summary>
        /// 快门时间单位
        /// </summary>
        public int ShtterTimeUnit { set; get; }

        /// <summary>
        /// 快门时间范围个数
        /// </summary>
        public int ShutterTimeRangeNum { set; get; }

        /// <summary>
        /// 快门时间范围列表
        /// </summary>
        public Array[] ShutterTimeRangeList { set; get; }

        /// <summary>
        /// 支持慢速快门配置
        /// </summary>
        public Boolean SupportSlowShutterCfg { set; get; }

        /// <summary>
        /// 慢速快门时间范围个数
        /// </summary>
        public int SlowShutterTimeRangeNum { set; get; }

        /// <summary>
        /// 慢速快门时间.范围列表(1：禁用，2：1/25秒，3：1/12秒,4：1/6秒,5：1/3秒,6：1/2秒,7：1秒,8：2秒,9：3秒,10：4秒)
        /// </summary>
        public int[] SlowShutterTimeRangeList { set; get; }
    }
}
