namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 恢复出厂
    /// </summary>
    public class FactoryResetInfo
    {
        /// <summary>
        /// 恢复出厂设置方式
        /// 0：部分恢复，1：全部恢复
        /// </summary>
        public int Mode { set; get; }
    }
}
