using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SnagitCommonDotNet
{
    /// <summary>
    /// The toast: it closes by itself after a few seconds.
    /// </summary>
    public partial class ToasterWindow : Window
    {
        private readonly string _clipboardStr;
        private readonly Action _viewOutputAction;

        public ToasterWindow(string title, string body, BitmapSource icon, string clipboardStr, Action viewOutputAction)
        {
            InitializeComponent();
            Title = title;
            TitleText.Text = title;
            BodyText.Text = body;
            IconImage.Source = icon;
            _clipboardStr = clipboardStr;
            _viewOutputAction = viewOutputAction;
            // Each button is hidden when it has nothing to do, so OnCopy and OnView only run with
            // text and an action present.
            CopyButton.Visibility = string.IsNullOrEmpty(clipboardStr) ? Visibility.Collapsed : Visibility.Visible;
            ViewButton.Visibility = viewOutputAction == null ? Visibility.Collapsed : Visibility.Visible;
            Loaded += (sender, e) =>
            {
                // Placed in Loaded because ActualWidth and ActualHeight are known only after
                // layout. It sits 12 units inside the work area's bottom-right corner, clear of
                // the taskbar.
                Left = SystemParameters.WorkArea.Right - ActualWidth - 12;
                Top = SystemParameters.WorkArea.Bottom - ActualHeight - 12;
            };
            // Closes after six seconds unless a button closed it first. The timer is stopped so
            // Tick does not fire again.
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(6) };
            timer.Tick += (sender, e) => { timer.Stop(); Close(); };
            timer.Start();
        }

        private void OnCopy(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(_clipboardStr);
            Close();
        }

        private void OnView(object sender, RoutedEventArgs e)
        {
            _viewOutputAction();
            Close();
        }
    }
}
