using Identity.Product.Services.Model;
using Identity.Product.UI.ViewModel;

namespace Identity.Product.Services.Impl
{
    /// <summary>
    /// Fills the identity windows' view models from the product and the profile.
    /// </summary>
    internal static class ViewModelCopy
    {
        /// <summary>
        /// Only the name and icon are copied; nothing else on the product reaches the view model.
        /// </summary>
        public static void Copy(this ProductViewModel vm, ProductData product)
        {
            vm.ProductName = product.Name;
            vm.Icon = product.Icon;
        }

        public static void Copy(this ProfileViewModel vm, UserProfile profile)
        {
            // profile.User is read without a null check, so every profile must carry a user, even
            // a signed-out one.
            vm.Update(profile.IsSignedIn, profile.User.DisplayName, profile.User.EmailAddress, profile.User.ProfilePictureUrl);
            vm.Registered = profile.IsRegistered;
            vm.ShowLostKey = profile.CanFindLostKey;
        }

        /// <summary>
        /// The purchase view model takes only the registration and trial fields, and nothing from
        /// the product.
        /// </summary>
        public static void Copy(this PurchaseViewModel vm, UserProfile profile)
        {
            vm.CanRegister = profile.CanRegister;
            vm.TrialDaysLeft = profile.TrialDaysLeft;
            vm.TrialIsExtended = profile.TrialIsExtended;
        }
    }
}
