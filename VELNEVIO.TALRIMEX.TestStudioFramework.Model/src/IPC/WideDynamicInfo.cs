namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// Current wide dynamic settings. The open and close sensitivities are held as separate values,
    /// and AntiFlicker is a plain int.
    /// </summary>
    public class WideDynamicInfo
    {
        /// <summary>
        /// 模式
        /// </summary>
        public int Mode { set; get; }
        /// <summary>
        /// 级别
        /// </summary>
        public int Level { set; get; }
        /// <summary>
        /// 打开灵敏度
        /// </summary>
        public int OpenSensitivity { set; get; }
        /// <summary>
        /// 关闭灵敏度
        /// </summary>
        public int CloseSensitivity { set; get; }
        /// <summary>
        /// 防闪烁频率
        /// </summary>
        public int AntiFlicker { set; get; }
    }

}
