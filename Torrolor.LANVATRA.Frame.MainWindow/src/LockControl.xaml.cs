/*
 * A lock-screen panel that collects a password and raises UnLocked once the box is non-blank. It
 * never compares the password itself, so the handlers of UnLocked decide whether to unlock.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Common.BasicModel;
namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// Interaction logic for LockControl.xaml
    /// </summary>
    public partial class LockControl : UserControl
    {
        public event System.EventHandler UnLocked;
         /// <summary>
        /// 构造函数
        /// </summary>
        public LockControl()
        {
            InitializeComponent();
            lbOperatorLock.Text = string.Format("{0}用户已被锁定", "UserName");
        }
        /// <summary>
        ///  判空检测。
        /// </summary>
        /// <returns>判空结果</returns>
        private bool Check()
        {
            if (string.IsNullOrWhiteSpace(txtPassword.Password))
            {
                MessageLightDialog.ShowTip("密码不能为空", "提示");
                this.txtPassword.Focus();
                return false;
            }
            return true;
        }

        #region Event 通告

        #region Event 处理

        private void btnUnLock_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Check())
                {
                    return;
                }
                Site_Controls.IsEnabled = false;
                // Handlers must read txtPassword.Password while handling this event, because the
                // finally block clears the box as soon as the event returns.
                UnLocked(this, EventArgs.Empty);
                return;
            }
            catch(Exception ex)
            {            	
            	throw ex;
            }
            finally
            {
                // The finally block runs on every path, including the early return after a failed
                // Check. Each time, controls are enabled again and the box is cleared and
                // refocused.
                Site_Controls.IsEnabled = true;
                this.txtPassword.Clear();
                this.txtPassword.Focus();
            }
        }
        #endregion
        #endregion
    }
}
