namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// 布尔取反（双向）
    /// </summary>
    [ValueConversion(typeof (bool), typeof (bool))]
    public class ConvertInvertBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a bool, including null, counts as false and comes out true.
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
