using System.Windows;
using System.Windows.Media.Imaging;
using SnagitCommonDotNet.Outputs.Utilities;
using TechSmith.ExtensibilityFramework.Outputs;

namespace SnagitCommonDotNet.Outputs.Dialogs
{
    public partial class OutputInstalledDialog
    {
        public BitmapSource OutputIcon => TechSmithOutputUtils.GetIconForOutput((TechSmithOutput)DataContext);

        public OutputInstalledDialog(TechSmithOutput output, bool promptForRestart)
        {
            DataContext = output;
            InitializeComponent();

            if (promptForRestart)
            {
                WindowTitle.Text = SnagitCommonDotNetRes.Resources.OutputUpdateWindowTitle;
                WindowDescription.Text = SnagitCommonDotNetRes.Resources.OutputUpdateWindowDescription;
                RestartNowButton.Visibility = Visibility.Visible;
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
