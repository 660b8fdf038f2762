/*
 * Turns an item count into visibility: a positive count shows the element, while zero, a negative
 * count or null collapses it. Converting back is not supported and throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SnagitCommonDotNet.Controls
{
    public class RecentFontVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;
            var size = (int)value;
            return (size > 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
