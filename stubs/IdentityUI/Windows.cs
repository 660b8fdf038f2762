// Stand-in for the vendor's Identity UI library: the window base and the factory of its windows.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Interop;
using Identity.Product.UI.Interfaces;

namespace Identity.Product.UI
{
    /// <summary>
    /// A WPF window of the identity workflow. Shutdown closes it without raising Closed; a person
    /// closing it raises Closed once, and closing it without choosing counts as Cancel.
    /// </summary>
    public class IdentityWindowBase : System.Windows.Window, IWindow
    {
        private bool _shuttingDown;
        private bool _closed;

        public IdentityWindowBase()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
        }

        public IntPtr ParentHwnd
        {
            set { new WindowInteropHelper(this).Owner = value; }
        }

        public new event EventHandler Closed;

        public object ViewModel
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        public Outcome ModalResult { get; set; } = Outcome.Completed;

        public void Shutdown()
        {
            _shuttingDown = true;
            if (!_closed)
                Close();
        }

        /// <summary>Blocks until the window closes; true when the person confirmed.</summary>
        public bool ShowModal()
        {
            return ShowDialog() == true;
        }

        public void ShowModeless()
        {
            Show();
        }

        /// <summary>Closes the window as the person's confirmation.</summary>
        protected void Confirm()
        {
            ModalResult = Outcome.Ok;
            DialogResult = true;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!_shuttingDown && ModalResult == Outcome.Completed)
                ModalResult = Outcome.Cancel;
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            _closed = true;
            base.OnClosed(e);
            if (!_shuttingDown)
                Closed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class WindowFactory : IWindowFactory
    {
        public IWindow GetWindow(WindowType windowType)
        {
            switch (windowType)
            {
                case WindowType.Account:
                    return new Windows.AccountWindow();
                case WindowType.Identity:
                    return new Windows.IdentityWindow();
                case WindowType.Message:
                    return new Windows.MessageWindow();
                default:
                    return new Windows.SelectionWindow();
            }
        }
    }

    /// <summary>Visible when the bound value's text equals the parameter, such as "True" or a view state.</summary>
    public class VisibleWhenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Equals(value?.ToString(), parameter?.ToString(), StringComparison.Ordinal) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
