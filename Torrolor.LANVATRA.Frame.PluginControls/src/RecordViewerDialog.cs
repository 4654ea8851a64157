using System.Windows;
using Torrolor.LANVATRA.Frame.PluginControls.Controls;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.PluginControls
{
    /// <summary>
    /// 测试记录查看对话框：承载 RecordViewerControl，只列出该测试配置平台（TPS）的记录
    /// </summary>
    public class RecordViewerDialog : DialogLight
    {
        /// <summary>
        /// SizeToContent is set to Manual so that the fixed 1000 by 640 size applies instead of the
        /// content's own size.
        /// </summary>
        public RecordViewerDialog(string tpsName)
        {
            Title = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.PluginControls.RecordViewerDialog.Title");
            SizeToContent = SizeToContent.Manual;
            Width = 1000;
            Height = 640;
            Content = new RecordViewerControl(tpsName);
        }
    }
}
