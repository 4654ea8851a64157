namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 图像场景匹配获取情况(获取匹配的场景列表)
    /// </summary>
    public class ImageScenceInfo
    {
        /// <summary>
        /// 是否开启自动切换
        /// </summary>
        public int AutoSwitch { set; get; }

        /// <summary>
        /// 场景ID
        /// </summary>
        public int SceneID { set; get; }

        /// <summary>
        /// 场景名称
        /// </summary>
        public string SceneName { set; get; }

        /// <summary>
        /// 场景类型
        /// </summary>
        public string SceneType { set; get; }
    }
}
