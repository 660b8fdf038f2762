/*
 * Picks the DataContext for an output's options panel: the output's Options view model when
 * present, otherwise the output itself, and null for any value that is not an OutputViewModel.
 * ConvertBack always throws, so bindings must be one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WPFCommonViewModel.ViewModel;

namespace SnagitCommonDotNet.Outputs.Options
{
    [ValueConversion(typeof(OutputViewModel), typeof(ViewModelBase))]
    internal class OutputOptionsContextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var vm = value as OutputViewModel;
            if (vm != null)
            {
                return vm.Options ?? (object)vm;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
