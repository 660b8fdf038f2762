using System.Windows;
using Identity.Product.UI.Interfaces.Window;

namespace Identity.Product.UI.Windows
{
    /// <summary>A BrandedMessageViewModel; ShowModal is true when the person chooses to enter a key.</summary>
    public partial class MessageWindow : IdentityWindowBase, IMessage
    {
        public MessageWindow()
        {
            InitializeComponent();
        }

        private void OnEnterKey(object sender, RoutedEventArgs e)
        {
            Confirm();
        }
    }
}
