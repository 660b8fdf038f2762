using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using SnagitCommonDotNet.Utilities;

namespace SnagitCommonDotNet
{
    /// <summary>
    /// Shows a toast in the corner of the screen: the title, the text and the output's icon, with
    /// a button that copies the output's location and one that views the output.
    /// </summary>
    public class DotNetToaster : IToaster, IToasterInterop
    {
        public void ShowToaster(string title, string body, BitmapSource icon, string clipboardStr, Action viewOutputAction)
        {
            UtilityMethods.CallOnUIThread(() => new ToasterWindow(title, body, icon, clipboardStr, viewOutputAction).Show());
        }

        /// <summary>
        /// The icon handle stays the caller's.
        /// </summary>
        public void ShowToaster(string title, string body, IntPtr iconHandle, string clipboardStr)
        {
            var icon = iconHandle == IntPtr.Zero ? null : Imaging.CreateBitmapSourceFromHIcon(iconHandle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // Frozen, so the toast can show it on the UI thread.
            icon?.Freeze();
            ShowToaster(title, body, icon, clipboardStr, null);
        }
    }
}
