using System;
using Identity.Product.UI.Interfaces.Window;

namespace Identity.Product.UI.Windows
{
    /// <summary>An IdentityViewModel, shown by its CurrentViewState.</summary>
    public partial class IdentityWindow : IdentityWindowBase, IIdentity
    {
        public IdentityWindow()
        {
            InitializeComponent();
        }

        public void InvokeOnMainThread(Action action)
        {
            Dispatcher.Invoke(action);
        }

        public void Update(bool signedIn, bool trialExpired, string displayName, string emailAddress, string profilePictureUrl)
        {
            AccountText.Text = (signedIn ? $"Signed in as {displayName} ({emailAddress})" : "Not signed in") +
                (trialExpired ? ". Your trial has expired." : string.Empty);
        }

        public void UpdateTrial(int trialLength, int trialDaysLeft, bool trialIsExtended, bool trialExpired)
        {
            TrialText.Text = trialExpired ? "Your trial has expired."
                : $"{trialDaysLeft} of {trialLength} trial days left" + (trialIsExtended ? " (extended)." : ".");
        }
    }
}
