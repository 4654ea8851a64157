/*
 * A lock screen window that records whether it is locked and reports each change to
 * LockScreenHelper. ShowDialog and Hide are replaced so the state is set before the base call
 * runs. The unlock button accepts any non-blank password, raises UnLocked and hides the window.
 * Afterwards the controls are re-enabled and the password box is cleared.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Models.Models;
using Torrolor.LANVATRA.Frame.Models.Helpers;
using Torrolor.LANVATRA.Frame.Models.DbEngine;
using Torrolor.LANVATRA.Frame.Utility.DbEngine;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// LockWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LockWindow : Window
    {
        /// <summary>
        /// Only NotifyLockStatusUpdate writes this field. It becomes true in ShowDialog and false
        /// in Hide.
        /// </summary>
        private bool _isLocked;

        public bool IsLocked
        {
            get { return _isLocked; }
        }

        /// <summary>
        /// 当要解锁成功后调用
        /// </summary>
        public event EventHandler UnLocked;

        public string _logoSource;
        public string _toolTipStr;

        public LockWindow()
        {
            InitializeComponent();

            // Keeps the lock window from getting its own taskbar entry.
            this.ShowInTaskbar = false;
        }

        public string LogoSource
        {
            get { return _logoSource; }
            set
            {
                this._logoSource = value;
                // Subscribers refresh any binding to LogoSource. If nothing is subscribed, no
                // event is raised.
                NotifyPropertyChanged("LogoSource");
            }
        }

        public string ToolTipStr
        {
            get { return _toolTipStr; }
            set
            {
                this._toolTipStr = value;
                NotifyPropertyChanged("ToolTipStr");
            }
        }
        /// <summary>
        /// Because this method hides ShowDialog with new, it only runs when called through a
        /// LockWindow reference. The state is set before the base call because ShowDialog blocks
        /// until the window closes.
        /// </summary>
        public new bool? ShowDialog()
        {
            NotifyLockStatusUpdate(true);

            return base.ShowDialog();
        }

        /// <summary>
        /// Same as ShowDialog: this only runs through a LockWindow reference, and IsLocked becomes
        /// false before the window hides.
        /// </summary>
        public new void Hide()
        {
            NotifyLockStatusUpdate(false);

            base.Hide();
        }

        /// <summary>
        /// 通知锁定状态变化
        /// </summary>
        /// <param name="islocked"></param>
        private void NotifyLockStatusUpdate(bool islocked)
        {
            this._isLocked = islocked;
            // Passes the same flag on so code outside this window can react to a lock or unlock.
            LockScreenHelper.NotifyLockStatusUpdate(this._isLocked);
        }

        /// <summary>
        /// 效验密码是否为空
        /// </summary>
        /// <returns></returns>
        private bool Check()
        {
            //1.NOTE 判断解锁密码是否为空
            if (string.IsNullOrWhiteSpace(this.txtPassword.Password))
            {
                // A password of only spaces also counts as empty.
                MessageLightDialog.Show("密码不能为空", "提示");
                this.txtPassword.Focus();
                return false;
            }

            return true;
        }

        #region 事件

        private void btnUnLock_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //NOTE 第一步：效验密码是否为空
                if (!this.Check())
                {
                    return;
                }

                // The finally block re-enables these controls on every exit path, including the
                // early return from the failed check.
                this.Site_Controls.IsEnabled = false;

                //NOTE 第二步：解锁（无密码校验，非空即解锁），通知并隐藏锁屏
                UnLocked?.Invoke(this, EventArgs.Empty);
                this.Hide();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                //NOTE 三、解锁和密码数据初始化操作
                this.Site_Controls.IsEnabled = true;
                // Also runs after an empty-password return, so the box is always cleared and
                // focused again.
                this.txtPassword.Clear();
                this.txtPassword.Focus();
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name, but only when at least one handler is
        /// attached.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
