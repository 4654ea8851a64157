/*
 * Hosts a Windows Forms picture box inside WPF as one magnet's video surface, with a WPF image
 * control that can be shown in its place. Double-click toggles full screen through
 * FullScreenHelper and shows three draggable overlay labels; their dragged positions are reused
 * the next time full screen is entered. Esc also leaves full screen, and leaving by Esc or
 * double-click sends a focus message through Global's messenger, while a right click sends a Space
 * hotkey message. ReNewPictureBox swaps in a fresh picture box, moves the labels to it and
 * re-attaches its events. MagnetID, set by VideoPlayerControlInit, keys the Global lookup and
 * every message token.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Torrolor.LANVATRA.Frame.Utility;

namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// VideoPlayerControl.xaml 的交互逻辑
    /// </summary>
    public partial class VideoPlayerControl : UserControl
    {
        //的依赖属性
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(string), typeof(VideoPlayerControl), new PropertyMetadata(""));
        /// <summary>
        /// Set only by a left-button press on a label and cleared by a left-button release;
        /// lbl_MouseMove moves a label only while it is true. mouseOffset stores the cursor
        /// position inside the label at press time, so the grab point stays under the cursor.
        /// </summary>
        private bool isMouseDown = false; //鼠标是否按下
        private System.Drawing.Point mouseOffset;

        //时间、版本等显示位置
        private System.Drawing.Point label_Test_Point;
        /// <summary>
        /// These three points, label_Test_Point above included, are the last dragged positions in
        /// picture box coordinates. They stay at (0,0) until a drag and are read again when full
        /// screen is entered.
        /// </summary>
        private System.Drawing.Point label_Version_Point;
        private System.Drawing.Point label_Schedule_Point;

        private int width;
        private int height;

        /// <summary>
        /// 标签运动过程中,鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Windows.Forms.Label la = sender as System.Windows.Forms.Label;
            if (isMouseDown)//如果鼠标左键是按下状态才进行鼠标移动处理   
            {
                //水平限制
                int curLeft = la.Left + (e.X - mouseOffset.X);
                // The label is kept fully inside the box. Example: box width 800, label width 100,
                // Left 750 and a move of +20 gives 770, and 770 + 100 > 800, so the value is
                // clamped to 700; a result below 0 becomes 0.
                if (curLeft + la.Width > PictureBox.Width)
                {
                    curLeft = PictureBox.Width - la.Width;
                }
                else if (curLeft < 0)
                {
                    curLeft = 0;
                }

                //垂直限制
                int curTop = la.Top + (e.Y - mouseOffset.Y);
                if (curTop + la.Height > PictureBox.Height)
                {
                    curTop = PictureBox.Height - la.Height;
                }
                else if (curTop < 0)
                {
                    curTop = 0;
                }

                // Only these three names record a remembered position; the label is moved either
                // way.
                if (la.Name.Equals("label_Test"))
                {
                    label_Test_Point = new System.Drawing.Point(curLeft, curTop);
                }
                else if (la.Name.Equals("label_Schedule"))
                {
                    label_Schedule_Point = new System.Drawing.Point(curLeft, curTop);
                }
                else if (la.Name.Equals("label_Version"))
                {
                    label_Version_Point = new System.Drawing.Point(curLeft, curTop);
                }

                //label的位置状态
                la.Location = new System.Drawing.Point(curLeft, curTop);
            }
        }

        /// <summary>
        /// 标签运动过程中,鼠标松开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only the left button ends a drag, matching lbl_MouseDown, which starts one only on
            // the left button.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                isMouseDown = false;
            }
        }

        /// <summary>
        /// 标签运动过程中,鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                mouseOffset.X = e.X;
                mouseOffset.Y = e.Y;
                isMouseDown = true;
            }
        }

        //当前视频的播放ID 也是磁铁ID
        public string MagnetID { get; set; }

        /// <summary>
        /// Raised after every click is handled, whether or not the control is in full screen.
        /// </summary>
        public event EventHandler PictureBoxClick;

        /// <summary>
        /// Must run before anything reaches GlobalInstance or sends a message, since both use
        /// MagnetID.
        /// </summary>
        public void VideoPlayerControlInit(string magnetID)
        {
            MagnetID = magnetID;
        }

        /// <summary>
        /// The labels are created once per control and outlive any picture box replaced by
        /// ReNewPictureBox.
        /// </summary>
        private System.Windows.Forms.Label label_Test = new System.Windows.Forms.Label();
        private System.Windows.Forms.Label label_Version = new System.Windows.Forms.Label();
        private System.Windows.Forms.Label label_Schedule = new System.Windows.Forms.Label();
        public VideoPlayerControl() : base()
        {
            InitializeComponent();
            this.DataContext = this;

            // Starts the click clock at construction, so the first click has a previous time to
            // compare against.
            ClickOldTime = DateTime.UtcNow;

            // The helper is given this particular picture box instance; replacing the box later
            // creates a new helper for the new box.
            fullScreenHelper = new FullScreenHelper(RealplayPictureBox, WindowsFormsHost);
            RealplayPictureBox.Click += RealplayPictureBox_Click;
            RealplayPictureBox.DoubleClick += RealplayPictureBox_DoubleClick;
            RealplayPictureBox.KeyUp += RealplayPictureBox_KeyUp;

            //全屏定制化显示
            //label_Test
            label_Test.Name = "label_Test";
            label_Test.BackColor = System.Drawing.Color.Transparent;
            label_Test.BringToFront();
            label_Test.Font = new System.Drawing.Font("微软雅黑", 13, System.Drawing.FontStyle.Regular);
            label_Test.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // This second BackColor assignment wins, so label_Test ends up white like the other
            // two labels.
            label_Test.BackColor = System.Drawing.Color.White;
            label_Test.ForeColor = System.Drawing.Color.Green;
            label_Test.AutoSize = true;
            label_Test.Text = "";
            label_Test.Visible = false; //全屏显示时再显示
            label_Test.MouseMove += new System.Windows.Forms.MouseEventHandler(lbl_MouseMove);
            label_Test.MouseDown += new System.Windows.Forms.MouseEventHandler(lbl_MouseDown);
            label_Test.MouseUp += new System.Windows.Forms.MouseEventHandler(lbl_MouseUp);
            // Added through the PictureBox property, which goes through Dispatcher.Invoke; in the
            // constructor this already runs on the UI thread.
            PictureBox.Controls.Add(label_Test);

            //label_Version
            label_Version.Name = "label_Version";
            label_Version.BackColor = System.Drawing.Color.White;
            label_Version.Font = new System.Drawing.Font("微软雅黑", 13, System.Drawing.FontStyle.Regular);
            label_Version.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label_Version.ForeColor = System.Drawing.Color.Green;
            label_Version.AutoSize = true;
            label_Version.Text = "";
            label_Version.Visible = false; //全屏显示时再显示
            label_Version.MouseMove += new System.Windows.Forms.MouseEventHandler(lbl_MouseMove);
            label_Version.MouseDown += new System.Windows.Forms.MouseEventHandler(lbl_MouseDown);
            label_Version.MouseUp += new System.Windows.Forms.MouseEventHandler(lbl_MouseUp);
            PictureBox.Controls.Add(label_Version);

            //label_Schedule
            label_Schedule.Name = "label_Schedule";
            label_Schedule.BackColor = System.Drawing.Color.White;
            // Parent already places the label on RealplayPictureBox, which is the same box
            // PictureBox returns for the Add below.
            label_Schedule.Parent = RealplayPictureBox;
            label_Schedule.Font = new System.Drawing.Font("微软雅黑", 13, System.Drawing.FontStyle.Regular);
            label_Schedule.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label_Schedule.ForeColor = System.Drawing.Color.Green;
            label_Schedule.AutoSize = true;
            label_Schedule.Text = "";
            label_Schedule.Visible = false; //全屏显示时再显示
            label_Schedule.MouseMove += new System.Windows.Forms.MouseEventHandler(lbl_MouseMove);
            label_Schedule.MouseDown += new System.Windows.Forms.MouseEventHandler(lbl_MouseDown);
            label_Schedule.MouseUp += new System.Windows.Forms.MouseEventHandler(lbl_MouseUp);
            PictureBox.Controls.Add(label_Schedule);

            // PictureBox returns RealplayPictureBox, so the right-click hotkey is attached to the
            // same box as the handlers above.
            PictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(RealplayPictureBox_MouseClick);
        }

        public DateTime ClickOldTime { get; set; }//当前按下时间
        /// <summary>
        /// Replaced together with the picture box in ReNewPictureBox, so it always wraps the
        /// current box.
        /// </summary>
        public FullScreenHelper fullScreenHelper { get; set; }
        public CommonModuleCustomTool.Plugin.MergeTest.Functions.Global GlobalInstance
        {
            get
            {
                // Resolved on every access from MagnetID, so it is only meaningful after
                // VideoPlayerControlInit.
                return InjectHelper.GetInstance<CommonModuleCustomTool.Plugin.MergeTest.Functions.Global>(MagnetID);
            }
        }
        //需要实时更新，是否全屏状态的变量
        public bool isFullScreen = false;
        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RealplayPictureBox_Click(object sender, EventArgs e)
        {
            //如果在全屏状态下单击则退出全屏
            if (isFullScreen)
            {
                //判断是否是双击
                TimeSpan ts = DateTime.UtcNow.Subtract(ClickOldTime);
                // The time since the previous click is checked level by level. A click leaves full
                // screen only when TotalDays, TotalHours and TotalMinutes all equal exactly 0.0
                // and the whole seconds are under 2.
                if (ts.TotalDays.Equals(0.0))
                {
                    if (ts.TotalHours.Equals(0.0))
                    {
                        if (ts.TotalMinutes.Equals(0.0) && Math.Abs((int)ts.TotalSeconds) < 2)
                        {
                            //2021-02-20 退出全屏时，去掉时间等窗口 
                            fullScreenHelper.FullScreen(false);
                            PictureBox.Controls.Remove(label_Test);
                            isFullScreen = false;
                        }
                    }
                }
            }
            // Updated on every click, in or out of full screen, so the next click is timed from
            // this one.
            ClickOldTime = DateTime.UtcNow;
            PictureBoxClick?.Invoke(this, e);
        }

        /// <summary>
        /// Esc has an effect only while in full screen; other keys and windowed mode are ignored.
        /// </summary>
        private void RealplayPictureBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //如果在全屏状态下 按下 Esc 则退出全屏
            if (isFullScreen)
            { 
                if(e.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    fullScreenHelper.FullScreen(false);
                    label_Test.Visible =false;
                    label_Version.Visible = false;
                    label_Schedule.Visible = false;
                    // isFullScreen is cleared before the focus message goes out. Its token is
                    // MagnetID followed directly by SetFocusNow, with no underscore.
                    isFullScreen = false;

                    //执行设置当前焦点
                    GlobalInstance.CMMessenger.Send("", MagnetID + "SetFocusNow");
                }
            }
        }





        /// <summary>
        /// Raised before the full-screen toggle, so handlers see the state from before the change.
        /// </summary>
        public event EventHandler PictureBoxDoubleClick;
        /// <summary>
        /// 鼠标双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RealplayPictureBox_DoubleClick(object sender, EventArgs e)
        {
            //响应外部
            PictureBoxDoubleClick?.Invoke(this, e);

            if (!isFullScreen)
            {
                //获取系统屏幕分辨率
                int width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                // Default positions stack the labels up from the bottom-right, each step based on
                // label_Test.Height. Example: a 1920x1080 screen and a height of 26 give x 1520
                // and y 982, 1010 and 1039 for time, version and schedule.
                int height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

                //时间
                if (label_Test_Point.IsEmpty)
                {
                    // Point.IsEmpty is true only for (0,0), so a label dragged exactly to the
                    // top-left corner gets its default position again.
                    label_Test.Location = new System.Drawing.Point(width - 400, height - label_Test.Height * 3 - 20);
                }
                else
                {
                    label_Test.Location = label_Test_Point;
                }
                label_Test.Visible = true;

                //型号
                if (label_Version_Point.IsEmpty)
                {
                    label_Version.Location = new System.Drawing.Point(width - 400, height - label_Test.Height * 2 - 18);
                }
                else
                {
                    label_Version.Location = label_Version_Point;
                }
                label_Version.Visible = true;

                //进度
                if (label_Schedule_Point.IsEmpty)
                {
                    label_Schedule.Location = new System.Drawing.Point(width - 400, height - label_Test.Height - 15);
                }
                else
                {
                    label_Schedule.Location = label_Schedule_Point;
                }
                label_Schedule.Visible = true;

                // The labels are placed and shown before FullScreen(true), so they are already on
                // the box when it expands.
                fullScreenHelper.FullScreen(true);
                isFullScreen = true;
            }
            else
            {
                // Double-click while in full screen hides all three labels and restores the normal
                // layout.
                fullScreenHelper.FullScreen(false);
                label_Test.Visible = false;
                label_Version.Visible = false;
                label_Schedule.Visible = false;
                isFullScreen = false;

                //执行设置当前焦点
                GlobalInstance.CMMessenger.Send("", MagnetID + "SetFocusNow");
            }
        }

        /// <summary>
        /// 获得或设置图片路径  显示一张图片 
        /// </summary>
        public string ImageSource
        {
            // Backed by ImageSourceProperty, whose default is an empty string.
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// 释放图片内容
        /// </summary>
        public void ReNewPictureBox()
        {
            // Dispatcher.Invoke makes callers on any thread wait until the swap has finished.
            this.Dispatcher.Invoke(() =>
            {
                // The labels are taken off the old box before it is disposed and moved to the new
                // box.
                RealplayPictureBox.Controls.Remove(label_Test);
                RealplayPictureBox.Controls.Remove(label_Version);
                RealplayPictureBox.Controls.Remove(label_Schedule);
                // The old box is disposed only after the labels have been removed from it.
                RealplayPictureBox.Dispose();
                RealplayPictureBox = new System.Windows.Forms.PictureBox()
                {
                    Visible = true,
                    BackColor = System.Drawing.Color.Black,
                    Dock = System.Windows.Forms.DockStyle.Fill
                }; 
                // Click, DoubleClick, KeyUp and MouseClick are attached to the new box.
                RealplayPictureBox.Click += RealplayPictureBox_Click;
                RealplayPictureBox.DoubleClick += RealplayPictureBox_DoubleClick;
                RealplayPictureBox.KeyUp += RealplayPictureBox_KeyUp;
                RealplayPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(RealplayPictureBox_MouseClick);
                RealplayPictureBox.Controls.Add(label_Test);
                RealplayPictureBox.Controls.Add(label_Version);
                RealplayPictureBox.Controls.Add(label_Schedule);
                // Making the new box the host's child shows it; the old handlers were attached to
                // the disposed box.
                WindowsFormsHost.Child = RealplayPictureBox;
                fullScreenHelper = new FullScreenHelper(RealplayPictureBox, WindowsFormsHost);
            });
        }

        //取出播放器对象
        public System.Windows.Forms.PictureBox PictureBox
        {
            get
            {
                // Lets other threads read the box, and returns the box that is current at that
                // moment. A reference taken before ReNewPictureBox still points to the disposed
                // box.
                return this.Dispatcher.Invoke(() =>
                    {
                        return RealplayPictureBox;
                    }
                );
            }
        }

        //取出播放器的Handle
        public IntPtr PictureBoxHandle
        {
            get
            {
                // Handle is read on the UI thread; in Windows Forms, reading Handle creates the
                // window handle if it does not exist yet.
                return this.Dispatcher.Invoke(() =>
                    {
                        return RealplayPictureBox.Handle;
                    }
                );
            }
        }

        public void RealplayPictureBoxShowImage(string url)
        {
            // Not sent through the dispatcher, unlike the other members here, and it loads a new
            // Bitmap from the file path on each call.
            RealplayPictureBox.Image = new Bitmap(url);
        }

        public void ShowImage(bool showImage,string source = "")
        {
            // BeginInvoke queues the change and returns before the visibility has switched.
            this.Dispatcher.BeginInvoke(new Action(()=>
            {
                if(showImage)
                {
                    //显示图片，播放器不显示
                    PictureBox.Visible = false;
                    // The picture box is hidden and the WPF image shows ImageSource; the false
                    // branch reverses this and leaves ImageSource unchanged.
                    ImageControl.Visibility = Visibility.Visible;
                    ImageSource = source;
                }
                else
                {
                    PictureBox.Visible = true;
                    ImageControl.Visibility = Visibility.Hidden;
                }
            }));
        }

        /// <summary>
        /// user32 P/Invoke declarations, with the window handles passed as int.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern int ShowWindow(int hwnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Win32 ShowWindow command values: 0 hides a window, 9 restores it.
        /// </summary>
        private const int SW_HIDE = 0x00;
        private const int SW_RESTORE = 0x09;

        private bool isMax = false;

        //鼠标点击PictureBox 实现热键
        private void RealplayPictureBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        { 
            // Only the right button counts; the hotkey message is sent from a queued UI-thread
            // call.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            { 
                this.WPFDispatcherBeginInvoke(() =>
                {
                    // A right click is reported as the Space hotkey on this magnet's
                    // HotKeyDownEventToken_ channel.
                    GlobalInstance.CMMessenger.Send("Space", string.Format("HotKeyDownEventToken_{0}", MagnetID));
                });
            }
        }




    }
}
