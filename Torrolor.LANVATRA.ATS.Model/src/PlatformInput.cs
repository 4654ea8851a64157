using System;

namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// Fixed platform input passed to every test call; the delegates are supplied by the client
    /// platform and may be unset.
    /// </summary>
    public class PlatformInput
    {
        /// <summary>
        /// 此委托为生成结果到SFC中的子项委托。
        /// </summary>
        public Func<string, int, string, string, int, bool> SaveSubItem { set; get; }

        /// <summary>
        /// 输出自定义的Run到客户端平台
        /// </summary>
        public Action<string, ColorType> OutputToRun { get; set; }

        /// <summary>
        /// 输出自定义的Debug到客户端平台
        /// </summary>
        public Action<string, ColorType> OutputToDebug { get; set; }

        /// <summary>
        /// 此委托为SFC调用委托。委托说明如下：
        /// action从Xml文件中读取获得。
        /// obj为各table（约定好的数据结果，在库中的Xml查看与action相同的项）需要填充的数据。
        /// retrun"",成功；异常时return异常信息。
        /// </summary>
        public Func<string, string, object[], string> SFC { set; get; }

        /// <summary>
        /// 测试板位号
        /// </summary>
        public int UUTID { get; set; }
    }
}
