using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace SnagitCommonDotNet.ShareHistory
{
    /// <summary>
    /// Lists the share history, sorted as the person chooses.
    /// </summary>
    public partial class ShareHistoryWindow : Window
    {
        private readonly DotNetShareHistory _history;

        public ShareHistoryWindow(DotNetShareHistory history)
        {
            InitializeComponent();
            _history = history;
            SortingBox.ItemsSource = Enum.GetValues(typeof(SortingType));
            // Date is the order shown by default.
            SortingBox.SelectedItem = SortingType.Date;
        }

        /// <summary>
        /// Reads the history again; callable from any thread.
        /// </summary>
        public void Reload()
        {
            // Invoke blocks a background caller until the list has been rebuilt on the UI thread.
            Dispatcher.Invoke(() =>
            {
                // The XAML binds these anonymous properties by name, so renaming one silently
                // empties its column.
                EventList.ItemsSource = _history.GetShareEvents((SortingType)SortingBox.SelectedItem).Select(e => new
                {
                    e.DocumentName,
                    e.DestinationName,
                    e.DestinationLink,
                    e.Date,
                    Thumbnail = e.Thumbnail == null ? null : Imaging.CreateBitmapSourceFromHBitmap(e.Thumbnail.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions()),
                }).ToList();
            });
        }

        private void OnSortingChanged(object sender, SelectionChangedEventArgs e)
        {
            Reload();
        }

        private void OnOpenLink(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link with the system's default handler.
            Process.Start(e.Uri.ToString());
        }
    }
}
