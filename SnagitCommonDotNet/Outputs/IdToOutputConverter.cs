/*
 * Two-way WPF converter between an output's string id and its OutputViewModel, looking the id up
 * in the output manager's current list resolved from the dependency container.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using static ObsaDex.DependencyInjection.Dependency;

namespace SnagitCommonDotNet.Outputs
{
    [ValueConversion(typeof(string), typeof(OutputViewModel))]
    public class IdToOutputConverter : IValueConverter
    {
        #region Implementation of IValueConverter
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var id = (string)value;
            // The None sentinel returns before the container is touched, and an unknown id also
            // falls back to None, so Convert never returns null.
            if (id == OutputViewModel.None.Id)
            {
                return OutputViewModel.None;
            }
            var outputManager = DependencyContainer.Resolve<IOutputManager>();
            var allOutputs = outputManager.ViewModel.Outputs;
            var selectedOutput = allOutputs.FirstOrDefault(x => x.Id == id);
            return selectedOutput ?? OutputViewModel.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var vm = (OutputViewModel)value;
            // A null selection maps back to the None id, mirroring Convert.
            return vm != null ? vm.Id : OutputViewModel.None.Id;
        }
        #endregion
    }
}
