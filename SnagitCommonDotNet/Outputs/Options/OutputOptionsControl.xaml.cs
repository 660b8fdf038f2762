/*
 * Options control bound to the output manager's shared OutputsViewModel, assigned before
 * InitializeComponent so the bindings resolve against it.
 */
using System.Windows.Controls;
using static ObsaDex.DependencyInjection.Dependency;

namespace SnagitCommonDotNet.Outputs.Options
{
    public partial class OutputOptionsControl : UserControl
    {
        public OutputOptionsControl()
        {
            DataContext = DependencyContainer.Resolve<IOutputManager>().ViewModel;
            InitializeComponent();
        }
    }
}
