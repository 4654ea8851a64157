using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    /// <summary>
    /// 视频控件全屏：全屏时把控件从WindowsFormsHost中取出，放进一个无边框、置顶、最大化的窗体；
    /// 退出全屏时关闭该窗体，把控件放回原来的宿主
    /// </summary>
    public class FullScreenHelper
    {
        private readonly Control control;
        private readonly WindowsFormsHost host;
        private Form fullScreenForm;

        public FullScreenHelper(Control control, WindowsFormsHost host)
        {
            this.control = control;
            this.host = host;
        }

        public void FullScreen(bool isFullScreen)
        {
            if (isFullScreen)
            {
                // Repeated requests for the current state are ignored, so the control is never
                // moved twice.
                if (fullScreenForm != null)
                    return;
                // Detach from the host first, because a WinForms control can have only one parent.
                host.Child = null;
                fullScreenForm = new Form
                {
                    FormBorderStyle = FormBorderStyle.None,
                    WindowState = FormWindowState.Maximized,
                    TopMost = true,
                    ShowInTaskbar = false
                };
                control.Dock = DockStyle.Fill;
                fullScreenForm.Controls.Add(control);
                fullScreenForm.Show();
                control.Focus();
            }
            else
            {
                if (fullScreenForm == null)
                    return;
                // Take the control out before Dispose, which would otherwise dispose it along with
                // the form's child controls.
                fullScreenForm.Controls.Remove(control);
                fullScreenForm.Close();
                fullScreenForm.Dispose();
                fullScreenForm = null;
                host.Child = control;
            }
        }
    }
}
