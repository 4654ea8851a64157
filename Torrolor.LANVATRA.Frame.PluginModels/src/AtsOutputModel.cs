/*
 * Carries one output message, its target window name (with a fixed default) and its display color.
 */
using Torrolor.LANVATRA.Frame.Models;

namespace Torrolor.LANVATRA.Frame.PluginModels
{
    public class AtsOutputModel
    {
        public string WindowsName { get; set; } = "运行";

        public string Message { get; set; } = string.Empty;

        public OutputColorType OutputColor { get; set; }
    }
}
