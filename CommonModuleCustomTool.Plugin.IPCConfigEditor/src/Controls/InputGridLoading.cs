using System;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.PluginControls;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    /// <summary>
    /// 软件配置输入表格的加载状态
    /// </summary>
    public static class InputGridLoading
    {
        /// <summary>
        /// 读取设备期间表格不可编辑（可在任意线程调用）
        /// </summary>
        public static void SetLoadingPage(this CommonInputGrid grid, bool isLoading)
        {
            // BeginInvoke queues the change on the grid's UI thread and returns at once, so the
            // grid may still be enabled when this call returns.
            grid.Dispatcher.BeginInvoke(new Action(() =>
            {
                grid.IsEnabled = !isLoading;
                grid.Cursor = isLoading ? Cursors.Wait : null;
            }));
        }
    }
}
