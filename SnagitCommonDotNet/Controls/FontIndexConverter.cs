/*
 * Converts between a font family name and its position in a combo box's item collection, so a
 * SelectedIndex binding can be driven by a name. Null or empty names map to index -1, and -1
 * converts back to an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SnagitCommonDotNet.Controls
{
    public class FontIndexConverter : IValueConverter
    {
        ItemCollection _collection;

        public FontIndexConverter(ItemCollection collection)
        {
            _collection = collection;
        }

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || (string)value == string.Empty) return -1;
            var family = (string)value;
            // IndexOf returns -1 for a name that is not among the items.
            return _collection.IndexOf(family);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var index = (int)value;
            if (index == -1) return string.Empty;
            return _collection[index];
        }
        #endregion
    }
}
