namespace CommonModuleCustomTool.Plugin.MergeTest.Model
{
    /// <summary>
    /// 本机器信息
    /// </summary>
    public class LocalMachine
    {
        /// <summary>
        /// IP地址
        /// </summary>
        public string MachineIP { get; set; }

        /// <summary>
        /// MAC地址
        /// </summary>
        public string MachineMAC { get; set; }

        /// <summary>
        /// 计算机名称
        /// </summary>
        public string MachineName { get; set; }
    }
}
