/*
 * Maps a distance comparison result to an image path for a WPF binding. -1, 1 and 0 each select a
 * resource inside this assembly, and null or any other integer gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CommonModuleCustomTool.Plugin.VideoStudio
{
    public class ConvertDistanceResultToResultImage: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
            if (value == null)
            {
                return "";
            }
            // The value must be null or a boxed int, because any other type makes this cast throw
            // InvalidCastException.
            if ((int)value == -1)
            {
                return "/CommonModuleCustomTool.Plugin.VideoStudio;component/Resources/DistanceUp.png";
            }
            if ((int)value == 1)
            {
                return "/CommonModuleCustomTool.Plugin.VideoStudio;component/Resources/DistanceDown.png";
            }
            if((int)value == 0)
            {
                return "/CommonModuleCustomTool.Plugin.VideoStudio;component/Resources/FlagOk.png";
            }
            return "";

        }

        /// <summary>
        /// Only the forward direction is mapped, so this always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

    }
}
