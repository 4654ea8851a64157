using System.Collections.Generic;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 系统配置文件的Model
    /// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// TestRecord集合
        /// </summary>
        public List<KeyValueModel> TestRecord { get; set; }
    }
}
