/*
 * Code-behind for the dialog shown after an output is installed. It switches the title, text and
 * buttons between a plain confirmation and an updated-output prompt that offers a restart. The
 * output is set as DataContext before InitializeComponent, so the XAML bindings, including
 * OutputIcon, see it when the markup loads.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using SnagitCommonDotNet.Outputs.Utilities;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace SnagitCommonDotNet.Outputs.Dialogs
{
    public partial class OutputInstalledDialog
    {
        /// <summary>
        /// Casts DataContext back to the output given to the constructor; the helper yields null
        /// when no Icon.ico exists in that output's install folder.
        /// </summary>
        public BitmapSource OutputIcon => ObsaDexOutputUtils.GetIconForOutput((ObsaDexOutput)DataContext);

        public OutputInstalledDialog(ObsaDexOutput output, bool promptForRestart)
        {
            DataContext = output;
            InitializeComponent();

            // In restart mode, Restart Now is the Enter default and closes with DialogResult true,
            // while the other button becomes Restart Later and answers Escape. Otherwise the one
            // remaining button shows OK and answers both keys.
            if (promptForRestart)
            {
                WindowTitle.Text = SnagitCommonDotNetRes.Resources.OutputUpdateWindowTitle;
                WindowDescription.Text = SnagitCommonDotNetRes.Resources.OutputUpdateWindowDescription;
                RestartNowButton.Visibility = Visibility.Visible;
                RestartNowButton.Content = SnagitCommonDotNetRes.Resources.OutputUpdateRestartNow;
                RestartNowButton.Click += (sender, e) => DialogResult = true;
                RestartLaterOkButton.Content = SnagitCommonDotNetRes.Resources.OutputUpdateRestartLater;
                RestartNowButton.IsDefault = true;
                RestartLaterOkButton.IsCancel = true;
            }
            else
            {
                WindowTitle.Text = SnagitCommonDotNetRes.Resources.OutputInstalledWindowTitle;
                RestartNowButton.Visibility = Visibility.Collapsed;
                RestartLaterOkButton.Content = SnagitCommonDotNetRes.Resources.Ok;
                RestartLaterOkButton.IsDefault = true;
                RestartLaterOkButton.IsCancel = true;
            }
        }
    }
}
