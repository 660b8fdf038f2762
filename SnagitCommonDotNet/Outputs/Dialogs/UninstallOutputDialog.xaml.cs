/*
 * Asks whether to uninstall an output and names it in the prompt text. Each of the three buttons
 * records its choice in Result and closes the window, so Result is meaningful once the window has
 * closed through one of them.
 */
using System.CodeDom.Compiler;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SnagitCommonDotNet.Outputs.Dialogs
{
    /// <summary>
    /// Interaction logic for UninstallOutputDialog.xaml
    /// </summary>
    public partial class UninstallOutputDialog : Window
    {
        /// <summary>
        /// Converts the system question icon from its native icon handle into a WPF ImageSource,
        /// using the whole icon and no resizing, once per dialog instance.
        /// </summary>
        public ImageSource QuestionIcon { get; } =
            Imaging.CreateBitmapSourceFromHIcon(
                SystemIcons.Question.Handle,
                Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

        /// <summary>
        /// Construct and intialize an uninstall dialog for ui results.
        /// </summary>
        /// <param name="outputName">The name of the output.</param>
        public UninstallOutputDialog(string outputName)
        {
            InitializeComponent();

            AreYouSureTextBlock.Text = string.Format(
                SnagitCommonDotNetRes.Resources.OptionsOutputsUninstallPrompt, 
                outputName);
        }

        /// <summary>
        /// Keeps the default value of UninstallOutputDialogResult if the window closes any other
        /// way, for example through the title bar close box.
        /// </summary>
        public UninstallOutputDialogResult Result { get; private set; }

        private void OnRemoveAndRestartClicked(object sender, RoutedEventArgs e)
        {
            Result = UninstallOutputDialogResult.UninstallAndRestart;
            Close();
        }

        private void OnRemoveClicked(object sender, RoutedEventArgs e)
        {
            Result = UninstallOutputDialogResult.Uninstall;
            Close();
        }

        private void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            Result = UninstallOutputDialogResult.Cancel;
            Close();
        }
    }
}
