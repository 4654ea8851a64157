/*
 * Turns a test result into a brush for binding: green for Pass, red for Fail, and white for any
 * other non-null value. A null value gives an empty string instead of a brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Torrolor.LANVATRA.Frame.PluginModels;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Converts
{
    /// <summary>
    /// 测试结果转换为颜色
    /// </summary>
    public class ConvertTestResultToColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "";
            }
            else if (value.Equals(TestResult.Pass))
            {
                // Equals compares the boxed value with the enum member, so only an actual
                // TestResult value matches; anything else falls through to white.
                return new SolidColorBrush(Color.FromRgb(57, 227, 101));
            }
            else if (value.Equals(TestResult.Fail))
            {
                return new SolidColorBrush(Color.FromRgb(255, 92, 92));
            }
            else
            {
                return new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way; binding back always yields null.
            return null;
        }
    }
}
