// Stand-in for the vendor's WPFCommonControls library: the rectangle view model and the
// virtual-screen finder (over WinForms Screen, so it runs under Mono).
using System.Drawing;
using System.Windows.Forms;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

namespace WPFCommonControls.ViewModels
{
    public class RectangleViewModel
    {
        public RectangleViewModel(Rect rect)
        {
            Rect = rect;
        }

        public Rect Rect { get; }
    }
}

namespace WPFCommonControls.VirtualScreen
{
    public interface IScreenFinder
    {
        /// <summary>Width of the virtual screen in window units (device-independent pixels).</summary>
        double VirtualScreenWidth { get; }
        double VirtualScreenHeight { get; }
        /// <summary>The bounds, in screen pixels, of the monitor under a screen point.</summary>
        Rect GetScreenRectFromPoint(Point ptScreen);
    }

    public class ScreenFinder : IScreenFinder
    {
        private static double PixelsPerUnit
        {
            get
            {
                using (var graphics = Graphics.FromHwnd(System.IntPtr.Zero))
                    return graphics.DpiX / 96.0;
            }
        }

        public double VirtualScreenWidth => SystemInformation.VirtualScreen.Width / PixelsPerUnit;

        public double VirtualScreenHeight => SystemInformation.VirtualScreen.Height / PixelsPerUnit;

        public Rect GetScreenRectFromPoint(Point ptScreen)
        {
            var bounds = Screen.FromPoint(new System.Drawing.Point((int)ptScreen.X, (int)ptScreen.Y)).Bounds;
            return new Rect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
        }
    }
}
