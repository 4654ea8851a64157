namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// 校验结果转图片：true 为绿色对勾，false 为红色叉号，null（未校验）无图片。
    /// </summary>
    [ValueConversion(typeof (bool?), typeof (ImageSource))]
    public class ConvertBoolToResultImage : IValueConverter
    {
        private static readonly ImageSource PassImage = CreateImage("M 2,8 L 6,12 L 14,3", Brushes.Green);

        private static readonly ImageSource FailImage = CreateImage("M 3,3 L 13,13 M 13,3 L 3,13", Brushes.Red);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a bool gives no image, not the fail image.
            if (value is bool result)
            {
                return result ? PassImage : FailImage;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; Binding.DoNothing leaves the source unchanged.
            return Binding.DoNothing;
        }

        /// <summary>
        /// 16x16 的线条图标
        /// </summary>
        private static ImageSource CreateImage(string pathData, Brush brush)
        {
            var group = new DrawingGroup();
            // 透明底框固定图标大小
            group.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(new Rect(0d, 0d, 16d, 16d))));
            group.Children.Add(new GeometryDrawing(null, new Pen(brush, 2d) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round },
                                                   Geometry.Parse(pathData)));
            var image = new DrawingImage(group);
            // Frozen so the one static instance can be shared by every binding and used from any
            // thread.
            image.Freeze();
            return image;
        }
    }
}
