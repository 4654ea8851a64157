/*
 * A dialog window built on DialogLight that shows its content and closes itself when its button is
 * clicked.
 */
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using System.Windows;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    public partial class About : DialogLight
    {
        public About()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HsButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog. The click handler does nothing else.
            Close();
        }
    }
}
