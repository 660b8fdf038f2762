// Stand-in for the vendor's WPFCommonControls library: the rectangle view model, the
// virtual-screen finder (over WinForms Screen, so it runs under Mono), the theme switcher and the
// UI-culture helper.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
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

namespace WPFCommonControls.Themes
{
    /// <summary>
    /// Loads a dictionary whose merged dictionaries are the themes, and puts the current theme in
    /// the application's resources.
    /// </summary>
    public class ApplicationThemeSwitcher
    {
        private ResourceDictionary _currentTheme;

        public static ApplicationThemeSwitcher Instance { get; } = new ApplicationThemeSwitcher();

        /// <summary>True when WPF runs inside a native host.</summary>
        public bool IsWPFEmbedded { get; set; }

        public IList<ResourceDictionary> AvailableThemes { get; private set; } = new List<ResourceDictionary>();

        public void Load(Uri themes)
        {
            AvailableThemes = ((ResourceDictionary)System.Windows.Application.LoadComponent(themes)).MergedDictionaries.ToList();
        }

        public ResourceDictionary CurrentTheme
        {
            get { return _currentTheme; }
            set
            {
                var resources = System.Windows.Application.Current.Resources.MergedDictionaries;
                resources.Remove(_currentTheme);
                resources.Add(value);
                _currentTheme = value;
            }
        }
    }
}

namespace WPFCommonControls.Utilities
{
    public static class LangHelper
    {
        /// <summary>No language leaves the UI culture as it is.</summary>
        public static void SetUiCulture(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
                return;
            var culture = CultureInfo.GetCultureInfo(languageCode);
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
