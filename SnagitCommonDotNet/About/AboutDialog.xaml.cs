/*
 * Code-behind for the about window; it only loads its XAML, and AboutDialogViewModel supplies the
 * content as DataContext.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Markup;

namespace SnagitCommonDotNet.About
{
    /// <summary>
    /// Interaction logic for AboutDialog.xaml
    /// </summary>
    public partial class AboutDialog : Window
    {
        public AboutDialog()
        {
            InitializeComponent();
        }
    }
}
