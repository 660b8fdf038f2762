using System.Windows.Controls;
using TechSmith.DependencyInjection.Dependency;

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
