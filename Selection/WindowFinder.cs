using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using ObsaDex.Win32;
using Rect = System.Windows.Rect;
using Point = System.Windows.Point;

namespace Selection
{
    /// <summary>
    /// Builds a flat list of visible, non-minimized windows and their children, down to a set
    /// depth, each clipped to its parent, for hit-testing under the cursor.
    /// </summary>
    public class WindowFinder : IWindowFinder
    {
        private readonly List<WindowInfo> _windows;
        private readonly Stack<Rect> _parentRects;
        private int MaxWindowDepthToSearch { get; set; } = 2;

        public WindowFinder()
        {
            _windows = new List<WindowInfo>();
            _parentRects = new Stack<Rect>();
        }

        /// <summary>
        /// Clears the previous list first, so each call fully rebuilds the snapshot. A depth of 2
        /// takes top-level windows and one level of children.
        /// </summary>
        public void Refresh(int maxWindowDepthToSearch = 2)
        {
            _windows.Clear();
            MaxWindowDepthToSearch = maxWindowDepthToSearch;
            User32.EnumWindows(EvalWindow, IntPtr.Zero);
        }

        /// <summary>
        /// Enumeration callback used at every level. The depth travels in the lParam slot.
        /// Returning true keeps enumeration going, so a skipped window never ends the walk.
        /// </summary>
        private bool EvalWindow(IntPtr hWnd, IntPtr depth)
        {

            if (User32.IsWindowVisible(hWnd) &&
                !User32.IsIconic(hWnd) &&
                _windows.All(window => window.HWnd != hWnd))
            {
                // Bounds come in physical pixels from DWM or GetWindowRect and are used as given.
                var windowBounds = FromInteropCompatibleRect(GetWindowBounds(hWnd));

                // Windows 10 Uwp apps create top level windows that appear as 
                // 1x1 boxes in the corner or virtual top level windows that
                // are the size of the desktop.  They're hidden from view by
                // Windows and if we try to snap to them they steal the focus 
                // and screw everything up.  The best way to detect them 
                // is by using a Desktop Window Manager native method.
                if (NativeMethods.IsWindowCloaked(hWnd))
                    return true;

                //hack to add maximized window padding
                if (IsTopLevelMaximizedWindow(hWnd, (int)depth))
                    windowBounds = GetBoundsOfScreenWorkspace(windowBounds);

                // Children are clipped to the rect on top of the parent stack, so a scrolled-off
                // child can't claim area outside its parent.
                windowBounds = GetWindowBoundsClippedToParentWindow(windowBounds);

                // Children are enumerated and added before their parent, so the list holds deeper
                // windows first.
                if ((int)depth < MaxWindowDepthToSearch)
                {
                    // The push and pop bracket the recursive call so the stack always holds
                    // exactly the chain of ancestors of the window being checked.
                    _parentRects.Push(windowBounds);
                    // This delegate is created per call and used only for the duration of the
                    // synchronous EnumChildWindows call.
                    var evalWindowProc = new User32.EnumWindowsProc(EvalWindow);
                    User32.EnumChildWindows(hWnd, evalWindowProc, depth + 1);
                    _parentRects.Pop();
                }

                // The window is added after its children so that GetWindowAtPoint, which returns
                // the first match, picks the innermost window.
                var window = new WindowInfo(windowBounds, hWnd);
                _windows.Add(window);
            }

            return true;
        }

        private Rect GetWindowBoundsClippedToScreen(Rect windowBounds)
        {
            var screenBounds = new Rect(ScaleUI.ConvertPixelToPointX(SystemParameters.VirtualScreenLeft),
                                        ScaleUI.ConvertPixelToPointY(SystemParameters.VirtualScreenTop),
                                        ScaleUI.ConvertPixelToPointX(SystemParameters.VirtualScreenWidth),
                                        ScaleUI.ConvertPixelToPointY(SystemParameters.VirtualScreenHeight));
            windowBounds.Intersect(screenBounds);
            return windowBounds;
        }

        private Rect GetWindowBoundsClippedToParentWindow(Rect windowBounds)
        {
            if (_parentRects.Count > 0)
            {
                var parentBounds = _parentRects.Peek();
                windowBounds.Intersect(parentBounds);
            }

            return windowBounds;
        }

        /// <summary>
        /// Returns the working area of the screen that contains the window's center, for example a
        /// 1920x1080 window at (0,0) with center (960,540). If no screen contains the center, the
        /// result is Rect.Empty. If several screens match, the last one wins.
        /// </summary>
        private static Rect GetBoundsOfScreenWorkspace(Rect bounds)
        {
            // compute center of window rect
            var center = new System.Drawing.Point((int)(bounds.Left + bounds.Width / 2),
                (int)(bounds.Top + bounds.Height / 2));

            var workspace = Rect.Empty;

            foreach (var scr in Screen.AllScreens)
            {
                if (scr.Bounds.Contains(center))
                {
                    workspace = new Rect(scr.WorkingArea.X, scr.WorkingArea.Y, scr.WorkingArea.Width, scr.WorkingArea.Height);
                }
            }

            return workspace;
        }

        private static bool IsTopLevelMaximizedWindow(IntPtr hWnd, int depth)
        {
            // Only top-level windows (depth 0) get the maximized-bounds replacement.
            return depth == 0 && User32.IsZoomed(hWnd);
        }

        public static Rect FromInteropCompatibleRect(RECT sourceRect)
        {
            return new Rect(
                    sourceRect.Left,
                    sourceRect.Top,
                    sourceRect.Right - sourceRect.Left,
                    sourceRect.Bottom - sourceRect.Top);
        }

        /// <summary>
        /// Prefers the DWM extended frame bounds, which leave out the invisible resize border.
        /// Falls back to GetWindowRect if composition is off, the DWM library is missing, or the
        /// query fails.
        /// </summary>
        private static RECT GetWindowBounds(IntPtr hWnd)
        {
            bool extendedQuerySucceeded = false;
            RECT windowRect = new RECT();

            try
            {
                NativeMethods.DwmIsCompositionEnabled(out var compositionEnabled);

                if (compositionEnabled)
                {
                    var dwmrc = NativeMethods.DwmGetWindowAttribute(
                        hWnd,
                        (uint)DwmWindowAttribute.ExtendedFrameBounds,
                        out windowRect,
                        (uint)Marshal.SizeOf(typeof(RECT)));
                    extendedQuerySucceeded = SystemCallSucceeded(dwmrc);
                }
            }
            catch (DllNotFoundException)
            {
            }

            if (!extendedQuerySucceeded)
                windowRect = GetNormalWindowBounds(hWnd);

            return windowRect;
        }

        private static RECT GetNormalWindowBounds(IntPtr hWnd)
        {
            var rect = new RECT();
            User32.GetWindowRect(hWnd, out rect);
            return rect;
        }

        /// <summary>
        /// DwmGetWindowAttribute returns an HRESULT, where zero (S_OK) means success.
        /// </summary>
        private static bool SystemCallSucceeded(IntPtr methodResult)
        {
            return methodResult.Equals(IntPtr.Zero);
        }

        /// <summary>
        /// Linear scan in list order, so child windows take precedence over their parents. When
        /// nothing is hit, the result is an empty rect with a zero handle rather than null.
        /// </summary>
        public WindowInfo GetWindowAtPoint(Point point)
        {
            foreach (var window in _windows)
            {
                if (IsPointInWindow(window, point))
                    return window;
            }
            return new WindowInfo(Rect.Empty, IntPtr.Zero);
        }

        /// <summary>
        /// The rect test comes first. A window region, if one exists, then refines the hit for
        /// shaped windows.
        /// </summary>
        private bool IsPointInWindow(WindowInfo window, Point pt)
        {
            if (window.Rect.Contains(pt))
            {

                var hRgn = GetWindowRgnInScreenCoords(window.HWnd);
                if (hRgn == IntPtr.Zero)
                    return true; // window not clipped by region

                // GDI PtInRegion seems to use virtual screen coords
                var contains = GDI32.PtInRegion(hRgn, (int)(pt.X), (int)(pt.Y));
                // The region returned by GetWindowRgnInScreenCoords belongs to this caller and
                // must be deleted on every path that receives one.
                GDI32.DeleteObject(hRgn);
                return contains;
            }

            return false;
        }

        #region Window Clipping Regions

        /// <summary>
        /// Returns IntPtr.Zero when the window has no usable region. Otherwise it returns a GDI
        /// region handle that the caller must delete.
        /// </summary>
        private IntPtr GetWindowRgnInScreenCoords(IntPtr hWnd)
        {
            var hWndRgn = IntPtr.Zero;
            var hRgn = GDI32.CreateRectRgn(0, 0, 0, 0);
            var result = User32.GetWindowRgn(hWnd, hRgn);

            // RegionType  Value  Meaning
 
            //  ERROR           0   An error occurred (no handle exists, 
            //                      invalid parameters, hWnd is not a window,
            //                      hRgn is not a valid region handle, 
            //                      or the window does not have a region).
            //    
            //  NULLREGION      1   The region is empty.
            //   
            //  SIMPLEREGION    2   There is one rectangle in this region.
            //
            //  COMPLEXREGION   3   There is more than one rectangle in this region.
            
            if (result == RegionType.Error || result == RegionType.NullRegion)
            {
                GDI32.DeleteObject(hRgn);
            }
            else
            {
                // GetWindowRgn gives coordinates relative to the window. Offsetting by the window
                // rect's top-left moves them into screen space.
                User32.GetWindowRect(hWnd, out var rect);

                // convert to Screen Coordinates
                // from DWM WindowRegion Sample:
                // These functions assumes that the window has a NULLREGION Window Region.
                GDI32.OffsetRgn(hRgn, rect.Left, rect.Top);

                // caller responsible to delete it
                hWndRgn = hRgn;
            }

            return hWndRgn;
        }

       #endregion // Window Clipping Regions
    }
}
