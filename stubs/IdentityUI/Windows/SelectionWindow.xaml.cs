using System.Windows;
using Identity.Product.UI.Interfaces.Window;
using Identity.Product.UI.ViewModel;

namespace Identity.Product.UI.Windows
{
    /// <summary>An ItemSelectionViewModel; ShowModal is false on cancel.</summary>
    public partial class SelectionWindow : IdentityWindowBase, ISelection
    {
        public SelectionWindow()
        {
            InitializeComponent();
        }

        public string SelectedItem { get; private set; }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            if (ItemList.SelectedItem is Item item)
            {
                SelectedItem = item.Name;
                Confirm();
            }
        }
    }
}
