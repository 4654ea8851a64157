namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 嵌套使用的用户控件接口
    /// </summary>
    public interface IUCFControl
    {
        /// <summary>
        /// 磁铁ID
        /// </summary>
        string MagnetID { get; set; }
    }
}
