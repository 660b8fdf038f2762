using System.Windows.Controls;
using Identity.Product.UI.ViewModel;

namespace Identity.Product.UI.Controls
{
    /// <summary>
    /// The sign-in state a product shows in its own window; bound to a ProfileViewModel.
    /// </summary>
    public partial class SignInControl : UserControl
    {
        public SignInControl()
        {
            InitializeComponent();
        }

        private ProfileViewModel Profile => (ProfileViewModel)DataContext;

        /// <summary>Shows that the sign-in state is being found out.</summary>
        public void BeginUpdate()
        {
            Profile.Loading = true;
        }

        public void Update(bool signedIn, string displayName, string emailAddress, string profilePictureUrl)
        {
            Profile.Update(signedIn, displayName, emailAddress, profilePictureUrl);
        }

        public void SetRegisteredUser(bool registered)
        {
            Profile.Registered = registered;
        }
    }
}
