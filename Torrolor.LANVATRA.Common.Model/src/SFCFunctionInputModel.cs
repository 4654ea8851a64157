using System;
using System.Collections.Generic;

namespace Torrolor.LANVATRA.Common.Model
{
    /// <summary>
    /// 上传SFC数据输入模型
    /// </summary>
    public class SFCFunctionInputModel
    {
        /// <summary>
        /// 条码号
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// 作业号
        /// </summary>
        public string Taskcode { get; set; }
        /// <summary>
        /// 测试时间
        /// </summary>
        public DateTime Testdate {get;set;}
        /// <summary>
        /// 项目
        /// </summary>
        public string Project { get; set; }
        /// <summary>
        /// 是否OK
        /// </summary>
        public string IsOK { get; set; }
        /// <summary>
        /// 结果信息
        /// </summary>
        public string ResultInfo { get; set; }
        /// <summary>
        /// 附加信息
        /// </summary>
        public Dictionary<string, string> AppendList = new Dictionary<string, string>();
    }
}
