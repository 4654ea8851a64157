/*
 * Shows an image inside a scroll viewer and lets the user pan it by dragging with the left mouse
 * button. The button-down handler captures the mouse and records the start point, the move handler
 * scrolls by how far the pointer moved, and the button-up handler releases capture. The mouseDown
 * flag and the mouseXY point are shared by these three handlers, so they only work in the order
 * down, move, up. The path overload of SetImageSource reads the file into memory and builds a
 * frozen bitmap. It then hands that bitmap to the ImageSource overload, which assigns it on the
 * control's own thread through the Dispatcher.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torrolor.LANVATRA.Frame.PluginModels;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Controls
{
    /// <summary>
    /// PictureView.xaml 的交互逻辑
    /// </summary>
    public partial class PictureView : UserControl
    {
        public PictureView()
        {
            InitializeComponent();
        }

        private void Domousemove(ContentControl img, MouseEventArgs e)
        {
            // Both this check and the mouseDown flag must hold, so a move that arrives after the
            // button was released elsewhere does not scroll.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point position = e.GetPosition(img);
                // The scroll offset changes by the pointer's movement divided by 1.2. For example,
                // dragging left from X=100 to X=88 raises the horizontal offset by 12/1.2 = 10, so
                // the content follows the pointer a little slower than the pointer moves.
                mainScrollv.ScrollToHorizontalOffset(mainScrollv.HorizontalOffset + (mouseXY.X - position.X) / 1.2);
                mainScrollv.ScrollToVerticalOffset(mainScrollv.VerticalOffset + (mouseXY.Y - position.Y) / 1.2);
                // The stored point is updated on every move, so each step scrolls only by the new
                // movement, not by the total distance from the start.
                mouseXY = position;
            }
        }

        //鼠标左键是否按下   
        private bool mouseDown = false;

        //鼠标位置
        private Point mouseXY;

        private void ContentControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContentControl img = sender as ContentControl;

            if (img == null)
            {
                return;
            }
            // Capturing the mouse keeps the move and button-up events coming to this control when
            // the pointer leaves it, so a drag is not cut off halfway.
            img.CaptureMouse();
            this.mouseDown = true;
            this.mouseXY = e.GetPosition(img);
        }

        private void ContentControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ContentControl img = sender as ContentControl;

            if (img == null)
            {
                return;
            }
            img.ReleaseMouseCapture();
            this.mouseDown = false;
        }

        private void ContentControl_MouseMove(object sender, MouseEventArgs e)
        {
            ContentControl img = sender as ContentControl;

            if (img == null)
            {
                return;
            }
            else
            {
                if (this.mouseDown)
                {
                    Domousemove(img, e);
                }
            }
        }

        /// <summary>
        /// 打开一张图片，测试用
        /// </summary>
        private void OpenImg_Click(object sender, RoutedEventArgs e)
        {
            // Create OpenFileDialog 
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            // Set filter for file extension and default file extension 
            dlg.Filter = "Files(*.jpg)|*.jpg";
            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();

            // Get the selected file name and display in a TextBox 
            if (result == true)
            {
                // Open document 
                BitmapImage bitmapSource = new BitmapImage(new Uri(dlg.FileName));
                // Loads the picked file straight from its URI, unlike the path overload of
                // SetImageSource, which reads the bytes first.
                IMG.Source = bitmapSource;
            }
        }

        /// <summary>
        /// 设置图像显示的source
        /// </summary>
        public void SetImageSource(ImageSource imageSource)
        {
            // Dispatcher.Invoke runs the assignment synchronously on the control's thread, so a
            // caller on a background thread waits until the image is set; the value the Func
            // returns is discarded.
            this.Dispatcher.Invoke(new Func<ImageSource>(() => IMG.Source = imageSource));
        }

        /// <summary>
        /// 将byte转为Source，之后进行显示
        /// </summary>
        public void SetImageSource(string imagePath)
        {
            // FileShare.ReadWrite lets the file be opened even while another process holds it open
            // for writing.
            BinaryReader photobr = new BinaryReader(File.Open(imagePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            FileInfo pfileinfo = new FileInfo(imagePath);
            byte[] photobyte = photobr.ReadBytes((int)pfileinfo.Length);
            photobr.Close();

            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            // The bitmap is built from a MemoryStream of bytes already read, so it does not need
            // the file, which is closed by this point.
            bmp.StreamSource = new MemoryStream(photobyte);
            bmp.EndInit();
            // Frozen, so the UI thread may use it when this runs on a background thread.
            bmp.Freeze();

            SetImageSource(bmp);
        }
    }
}
