using Identity.Product.UI.Interfaces.Window;

namespace Identity.Product.UI.Windows
{
    /// <summary>The person's account: shows a ProfileViewModel.</summary>
    public partial class AccountWindow : IdentityWindowBase, IAccount
    {
        public AccountWindow()
        {
            InitializeComponent();
        }
    }
}
