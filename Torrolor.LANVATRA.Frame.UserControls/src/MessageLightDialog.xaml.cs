namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// 轻量消息框：Show（普通）、ShowTip（提示）、ShowError（错误）、ShowConfirm（确认），
    /// 模态显示并返回所按的按钮。可在任意线程调用（转到界面线程显示）。
    /// </summary>
    public partial class MessageLightDialog : DialogLight
    {
        private enum DialogKind
        {
            Plain,
            Tip,
            Error,
            Confirm
        }

        private MessageBoxResult result;

        private MessageLightDialog(string text, string caption, MessageBoxButton buttons, DialogKind kind)
        {
            this.InitializeComponent();
            this.Title = caption;
            this.txtMessage.Text = text ?? string.Empty;
            this.SetIcon(kind);
            switch (buttons)
            {
                case MessageBoxButton.OK:
                    this.AddButton("确定", MessageBoxResult.OK, true, false);
                    break;
                case MessageBoxButton.OKCancel:
                    this.AddButton("确定", MessageBoxResult.OK, true, false);
                    this.AddButton("取消", MessageBoxResult.Cancel, false, true);
                    break;
                case MessageBoxButton.YesNo:
                    this.AddButton("是", MessageBoxResult.Yes, true, false);
                    this.AddButton("否", MessageBoxResult.No, false, false);
                    break;
                case MessageBoxButton.YesNoCancel:
                    this.AddButton("是", MessageBoxResult.Yes, true, false);
                    this.AddButton("否", MessageBoxResult.No, false, false);
                    this.AddButton("取消", MessageBoxResult.Cancel, false, true);
                    break;
            }
            this.result = ClosedResult(buttons);
        }

        /// <summary>
        /// 普通消息
        /// </summary>
        public static MessageBoxResult Show(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OK, bool topMost = false, Window owner = null)
        {
            return ShowDialog(text, caption, buttons, topMost, owner, DialogKind.Plain);
        }

        /// <summary>
        /// 提示消息
        /// </summary>
        public static MessageBoxResult ShowTip(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OK, bool topMost = false, Window owner = null)
        {
            return ShowDialog(text, caption, buttons, topMost, owner, DialogKind.Tip);
        }

        /// <summary>
        /// 错误消息
        /// </summary>
        public static MessageBoxResult ShowError(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OK, bool topMost = false, Window owner = null)
        {
            return ShowDialog(text, caption, buttons, topMost, owner, DialogKind.Error);
        }

        /// <summary>
        /// 确认消息（默认“确定/取消”）
        /// </summary>
        public static MessageBoxResult ShowConfirm(string text, string caption = "提示", MessageBoxButton buttons = MessageBoxButton.OKCancel, bool topMost = false, Window owner = null)
        {
            return ShowDialog(text, caption, buttons, topMost, owner, DialogKind.Confirm);
        }

        private static MessageBoxResult ShowDialog(string text, string caption, MessageBoxButton buttons, bool topMost, Window owner, DialogKind kind)
        {
            Application application = Application.Current;
            if (application != null && !application.Dispatcher.CheckAccess())
            {
                return application.Dispatcher.Invoke(() => ShowDialog(text, caption, buttons, topMost, owner, kind));
            }

            var dialog = new MessageLightDialog(text, caption, buttons, kind) { Topmost = topMost };
            Window ownerWindow = owner ?? application?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w.IsVisible);
            if (ownerWindow != null && ownerWindow != dialog && ownerWindow.IsVisible)
            {
                dialog.Owner = ownerWindow;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            dialog.ShowDialog();
            return dialog.result;
        }

        /// <summary>
        /// 不按按钮直接关闭时的结果：有“取消”为 Cancel，只有“确定”为 OK，“是/否”为 No。
        /// </summary>
        private static MessageBoxResult ClosedResult(MessageBoxButton buttons)
        {
            switch (buttons)
            {
                case MessageBoxButton.OK:
                    return MessageBoxResult.OK;
                case MessageBoxButton.YesNo:
                    return MessageBoxResult.No;
                default:
                    return MessageBoxResult.Cancel;
            }
        }

        private void AddButton(string text, MessageBoxResult buttonResult, bool isDefault, bool isCancel)
        {
            var button = new Button
            {
                Content = text,
                MinWidth = 80d,
                Height = 28d,
                Margin = new Thickness(8d, 0d, 0d, 0d),
                IsDefault = isDefault,
                IsCancel = isCancel
            };
            button.Click += (sender, e) =>
            {
                this.result = buttonResult;
                this.Close();
            };
            this.buttonPanel.Children.Add(button);
        }

        private void SetIcon(DialogKind kind)
        {
            switch (kind)
            {
                case DialogKind.Tip:
                    this.iconBorder.Background = Brushes.SteelBlue;
                    this.iconText.Text = "i";
                    break;
                case DialogKind.Error:
                    this.iconBorder.Background = Brushes.Firebrick;
                    this.iconText.Text = "!";
                    break;
                case DialogKind.Confirm:
                    this.iconBorder.Background = Brushes.DarkOrange;
                    this.iconText.Text = "?";
                    break;
                default:
                    this.iconBorder.Visibility = Visibility.Collapsed;
                    break;
            }
        }
    }
}
