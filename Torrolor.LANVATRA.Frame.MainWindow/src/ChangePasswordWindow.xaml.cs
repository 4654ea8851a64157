/*
 * A modal dialog for changing a password that only validates what was typed. The Update button
 * runs Check. If the new password is non-blank, differs from the old one and matches the
 * confirmation, the button sets DialogResult to true and closes, and the caller reads the password
 * boxes. The cancel button starts hidden and appears only after ShowCancelButton is called.
 */
using Torrolor.LANVATRA.Frame.UserControls;

using System;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Common.BasicModel;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// Interaction logic for ChangePasswordWindow.xaml
    /// </summary>
    public partial class ChangePasswordWindow : DialogLight
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ChangePasswordWindow()
        {
            InitializeComponent();
            // Hidden by default, so the cancel path exists only for callers that call
            // ShowCancelButton.
            this.btnCancle.Visibility = Visibility.Hidden;
        }
        public void ShowCancelButton()
        {
            this.btnCancle.Visibility = Visibility.Visible;
            // Besides the cancel button, this also sets the inherited CloseVisible property so the
            // window's close control shows.
            this.CloseVisible = Visibility.Visible;
        }
        #region Event 通告

        #region Private Method 私有方法




        #region Private Method 私有方法
        /// <summary>
        /// 判空检测。
        /// </summary>
        /// <returns>判断结果</returns>
        private bool Check()
        {
            
            // The checks run in order and stop at the first failure, each showing a tip and
            // focusing the box to correct. For example, new "abc" with old "abc" fails the second
            // check before the confirmation is compared.
            if (string.IsNullOrWhiteSpace(txtNewPassword.Password))
            {
                MessageLightDialog.ShowTip("新密码不能为空", "提示");
                this.txtNewPassword.Focus();
                return false;
            }
            if (txtNewPassword.Password.Equals(this.txtPassword.Password))
            {
                    MessageLightDialog.ShowTip("新密码不能老密码相同", "提示");
                this.txtNewPassword.Focus();
                return false;
            }
            if (!txtNewPassword.Password.Equals(this.txtConfirmPassword.Password))
            {
                MessageLightDialog.ShowTip("新密码不一致", "提示");
                this.txtConfirmPassword.Focus();
                return false;
            }
            return true;
        }
        #endregion

        #endregion
        #endregion

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Check())
                {
                    return;
                }
                // Controls are disabled before closing; the catch below enables them again if
                // closing throws.
                Site_Controls.IsEnabled = false;

                // A true DialogResult tells the ShowDialog caller that the values passed Check,
                // and closing right after ends the modal loop.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                Site_Controls.IsEnabled = true;

                throw ex;
            }
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so the caller does not get a true result.
            this.Close();
        }
    }
}
