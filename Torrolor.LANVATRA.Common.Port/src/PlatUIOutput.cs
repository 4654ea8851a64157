using VELNEVIO.ATSProject.TPS;

namespace VELNEVIO.ATSProject.Common.Port.PortHelpers
{
    /// <summary>
    /// 把端口的输出/清空回调转到ATS平台的输出窗口(IDllPlatUI.AddOutput/Output/ClearOutput)。
    /// </summary>
    public class PlatUIOutput
    {
        private readonly IDllPlatUI platUI;

        /// <summary>
        /// 平台输出窗口号
        /// </summary>
        public int OutputID { get; private set; }

        public PlatUIOutput(IDllPlatUI iPlatUI, string name)
        {
            platUI = iPlatUI;
            OutputID = platUI.AddOutput(name);
        }

        public void Output(string name, string text)
        {
            // The name argument is ignored; text always goes to the window created in the
            // constructor.
            platUI.Output(OutputID, text);
        }

        public void Clear(string name)
        {
            platUI.ClearOutput(OutputID);
        }

        /// <summary>
        /// 平台日志目录(以目录分隔符结尾，PortLog直接在其后拼接文件名)
        /// </summary>
        public string LogDirectory()
        {
            string dir = platUI.GetLogDirectory();
            if (string.IsNullOrEmpty(dir))
                return string.Empty;
            // Example: on Windows "logs" becomes "logs\", while a path already ending in either
            // slash is returned unchanged.
            return dir.EndsWith("\\") || dir.EndsWith("/") ? dir : dir + System.IO.Path.DirectorySeparatorChar;
        }
    }
}
