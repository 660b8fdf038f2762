/*
 * Progress window for an output operation. The constructor fills the title and body text from the
 * output name, shows the cancel button only when cancelling is allowed, and picks a determinate or
 * indeterminate bar. The cancel and close buttons both go through Cancel, which invokes the
 * supplied cancel action only when canCancel was true.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace SnagitCommonDotNet.Outputs.Dialogs
{
    /// <summary>
    /// Interaction logic for OutputProgressDialog.xaml
    /// </summary>
    public partial class OutputProgressDialog : Window
    {
        private readonly Action _cancelAction;
        private readonly bool _canCancel;

        public SharingStateViewModel SharingState { get; }

        public OutputProgressDialog(string outputName, bool isDeterminate, bool canCancel, SharingStateViewModel sharingState, 
            Action cancelAction)
        {
            SharingState = sharingState;

            InitializeComponent();

            _canCancel = canCancel;

            WindowTitle.Text = string.Format(SnagitCommonDotNetRes.Resources.OutputProgressBarTitle, outputName);
            ProgressBarBody.Text = string.Format(SnagitCommonDotNetRes.Resources.OutputProgressBarBody, outputName);
            _cancelAction = cancelAction;

            CancelButton.Visibility = canCancel ? Visibility.Visible : Visibility.Collapsed;
            ProgressBarControl.IsIndeterminate = !isDeterminate;
        }

        private void OnCancelButtonClicked(object sender, RoutedEventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Closing cancels first, so dismissing the window also stops a cancellable output; for a
        /// non-cancellable one it just closes.
        /// </summary>
        private void OnCloseButtonClicked(object sender, RoutedEventArgs e)
        {
            Cancel();
            Close();
        }

        private void Cancel()
        {
            if (_canCancel)
            {
                // cancelAction is not null-checked, so it must be supplied whenever canCancel is
                // true.
                _cancelAction.Invoke();
            }
        }
    }
}
