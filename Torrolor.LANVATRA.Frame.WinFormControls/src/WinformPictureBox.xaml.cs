/*
 * A WPF user control that hosts a WinForms PictureBox for live frames and a separate image control
 * for static pictures, switching between the two with ShowImage. Clicks on the PictureBox are
 * re-raised as this control's own events. ReNewPictureBox swaps in a fresh PictureBox and wires it
 * up again. The property getters and most methods marshal to the UI thread through the Dispatcher.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;

namespace Torrolor.LANVATRA.Frame.WinFormControls
{
    /// <summary>
    /// WinformPictureBox.xaml 的交互逻辑
    /// </summary>
    public partial class WinformPictureBox : UserControl
    {
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register(nameof(ImageSource), typeof(string), typeof(WinformPictureBox),
                new PropertyMetadata(""));

        public WinformPictureBox()
        {
            InitializeComponent();

            // Bindings with no explicit source then resolve against this control's properties,
            // such as ImageSource.
            DataContext = this;
            RealplayPictureBox.Click += RealplayPictureBox_Click;
            RealplayPictureBox.DoubleClick += RealplayPictureBox_DoubleClick;
        }

        // 用户点击Realplaypicturebox
        public event EventHandler PictureBoxClick;

        private void RealplayPictureBox_Click(object sender, EventArgs e)
        {
            // Raised with this control as sender, so subscribers never see the inner PictureBox.
            PictureBoxClick?.Invoke(this, e);
        }

        // 双击RealplayPictureBox
        public event EventHandler PictureBoxDoubleClick;

        private void RealplayPictureBox_DoubleClick(object sender, EventArgs e)
        {
            PictureBoxDoubleClick?.Invoke(this, e);
        }

        /// <summary>
        /// 视频控件上的图片路径
        /// </summary>
        public string ImageSource
        {
            get => (string)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        /// <summary>
        /// 生成新的Realplaypicturebox
        /// </summary>
        public void ReNewPictureBox()
        {
            // Invoke blocks until the swap finishes on the UI thread, which owns the host and the
            // WinForms control.
            Dispatcher.Invoke(() =>
            {
                // Any handle read earlier from PictureBoxHandle belongs to this disposed box, so
                // callers must read it again after renewal.
                RealplayPictureBox.Dispose();
                RealplayPictureBox = new System.Windows.Forms.PictureBox
                {
                    Visible = true,
                    BackColor = Color.Black,
                    Dock = System.Windows.Forms.DockStyle.Fill
                };
                // The new instance starts with no handlers, so without this PictureBoxClick and
                // PictureBoxDoubleClick would stop firing.
                RealplayPictureBox.Click += RealplayPictureBox_Click;
                RealplayPictureBox.DoubleClick += RealplayPictureBox_DoubleClick;
                WindowsFormsHost.Child = RealplayPictureBox;
            });
        }

        /// <summary>
        /// 获取画面句柄
        /// </summary>
        public System.Windows.Forms.PictureBox PictureBox => Dispatcher.Invoke(() => RealplayPictureBox);

        /// <summary>
        /// 获取画面句柄
        /// </summary>
        public IntPtr PictureBoxHandle => Dispatcher.Invoke(() => RealplayPictureBox.Handle);


        /// <summary>
        /// 加载图片
        /// </summary>
        public void RealplayPictureBoxShowImage(string url)
        {
            // Not dispatched, so the caller must already be on the UI thread; the argument is used
            // as a file path.
            RealplayPictureBox.Image = new Bitmap(url);
            return;
        }

        /// <summary>
        /// 显示静态图片
        /// </summary>
        public void ShowImage(bool showImage, string source = "")
        {
            // BeginInvoke only queues the switch, so ShowImage returns before it takes effect.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (showImage)
                {
                    PictureBox.Visible = false;
                    ImageControl.Visibility = Visibility.Visible;
                    // The path is set only when showing; hiding leaves the last one in place.
                    ImageSource = source;
                }
                else
                {
                    PictureBox.Visible = true;
                    ImageControl.Visibility = Visibility.Hidden;
                }
            }));
        }
    }
}
