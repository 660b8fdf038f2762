using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SnagitCommonDotNet.Utilities
{
    /// <summary>
    /// A collection of static utility methods that can be distributed to all managed code in extensions
    /// If this class gets too large, please subdivide into separate topical classes
    /// </summary>
    public static class UtilityMethods
    {
        /// <summary>
        /// Set this variable true to suppress AssertFail.
        /// This should only be set true prior to running an automated test process
        /// and then set false immediately after the autotest is complete
        /// </summary>
        public static bool DontAssertFail { get; set; }

        /// <summary>
        /// Calls the given delegate on the UI thread.
        /// </summary>
        /// <param name="action">The delegate to call</param>
        /// <param name="callSynchronously">If on a non-UI thread, whether or not the given delegate should be dispatched synchronously</param>
        public static void CallOnUIThread(Action action, bool callSynchronously = false)
        {
            // Can't use VerifyAccess() here because it calls into unicode and has a slightly 
            // different threading model, see http://stackoverflow.com/a/3356636
            var dispatcher = Application.Current?.Dispatcher;
            // With no WPF Application, or when already on the UI thread, the action runs inline,
            // synchronously and on the caller's thread.
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
                return;
            }

            // WPF renders child windows on the main thread
            if (callSynchronously)
            {
                dispatcher.Invoke(action);
            }
            else
            {
                // Fire-and-forget: exceptions surface on the dispatcher rather than to the caller,
                // and the action may run after this method returns.
                dispatcher.BeginInvoke(action);
            }
        }

        public static BitmapSource RenderVisualAsBitmap(Visual target, double dpiX, double dpiY)
        {
            if (target == null)
                return null;

            // WPF device-independent units are 1/96 inch; at 144 dpi a 200-unit-wide visual
            // becomes 300 pixels.
            const double dotsBased = 96.0;

            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            // Size is truncated toward zero; an empty visual gives zero width or height, which
            // RenderTargetBitmap rejects.
            var rtb = new RenderTargetBitmap((int)(bounds.Width * dpiX / dotsBased), (int)(bounds.Height * dpiY / dotsBased), dpiX, dpiY, PixelFormats.Pbgra32);

            var dv = new DrawingVisual();
            using (DrawingContext ctx = dv.RenderOpen())
            {
                var vb = new VisualBrush(target);
                // Drawing through a VisualBrush at the origin removes any offset of the descendant
                // bounds, so content is not clipped or shifted.
                ctx.DrawRectangle(vb, null, new Rect(new Point(), bounds.Size));
            }

            rtb.Render(dv);
            return rtb;
        }

        /// <summary>
        /// A wrapper function for the given Assert implementation
        /// Use this to assert in managed code
        /// </summary>
        /// <param name="msg">A message to display with the assert</param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void AssertFail(string msg)
        {
            if (DontAssertFail) { return; }
        }

        public struct DpiValues
        {
            public double DpiX;
            public double DpiY;
        }

        /// <summary>
        /// Returns zeros when the visual is not connected to a presentation source; callers must
        /// not pass those zeros as dpi values.
        /// </summary>
        public static DpiValues GetDpiOfVisual(Visual visual)
        {
            var source = PresentationSource.FromVisual(visual);
            if (source == null)
            {
                return default(DpiValues);
            }

            if (source.CompositionTarget == null)
            {
                return default(DpiValues);
            }

            // 96.0 is the standard value ("96.0" value is because WPF is based on 96 dots per inch)
            var dpiX = 96.0 * source.CompositionTarget.TransformToDevice.M11;
            var dpiY = 96.0 * source.CompositionTarget.TransformToDevice.M22;
            return new DpiValues { DpiX = dpiX, DpiY = dpiY };
        }
    }
}
