using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Selection;
using Selection.UI;
using WPFCommonControls.VirtualScreen;

namespace Tests.Selection
{
    /// <summary>
    /// Plays the caller: a window that maps coordinates one to one over a 1920x1080 screen, and
    /// the provider's events recorded.
    /// </summary>
    internal class SelectionTestHost : ISelectionWindow, ISelectionWindowFactory, IScreenFinder
    {
        public readonly List<SelectionEventArgs> Completed = new List<SelectionEventArgs>();
        public int Canceled;
        public bool Closed;

        public SelectionTestHost(SelectionWindowSettings settings, IWindowFinder windowFinder = null, IObjectFinder objectFinder = null, IScrollDetector scrollDetector = null)
        {
            // The host passes itself as both window factory and screen finder, so every window the
            // provider creates is this object and every coordinate maps one to one.
            Provider = new RegionSelectionProvider(this, settings, this, windowFinder ?? new WindowFinder(), objectFinder, scrollDetector);
            // Handlers are attached before Start, so events raised from Start onward are recorded.
            Provider.SelectionCompleted += (sender, e) => Completed.Add(e);
            Provider.SelectionCanceled += (sender, e) => Canceled++;
            Provider.Start();
        }

        public RegionSelectionProvider Provider { get; }

        /// <summary>Moves the mouse over an autodetecting window, as SelectionWindow reports it.</summary>
        public void MoveTo(Point pt)
        {
            Provider.CommonViewModel.SelectionPoint = pt;
            // The point is set on the common view model before the command runs, matching the
            // order in which SelectionWindow reports a move.
            ViewModel<SelectionAutodetectRegionViewModel>().UpdateSelectionAreaForWindowAtPointCommand.Execute(pt);
        }

        /// <summary>
        /// Throws InvalidCastException when DataContext holds another type, and returns null when
        /// it is null.
        /// </summary>
        public T ViewModel<T>() where T : class => (T)DataContext;

        public object DataContext { get; set; }
        public void Show() { }
        public void Close() => Closed = true;
        public ISelectionWindow CreateSelectionWindow() => this;
        public Rect ScreenToWindow(Rect rectScreen) => rectScreen;
        public Point ScreenToWindow(Point ptScreen) => ptScreen;
        public Size ScreenToWindow(Size sizeScreen) => sizeScreen;
        public Rect WindowToScreen(Rect rectWindow) => rectWindow;
        public Point WindowToScreen(Point ptWindow) => ptWindow;
        public Size WindowToScreen(Size sizeWindow) => sizeWindow;

        public double VirtualScreenWidth => 1920;
        public double VirtualScreenHeight => 1080;
        /// <summary>
        /// Every point falls on a single screen that covers the whole 1920x1080 virtual screen.
        /// </summary>
        public Rect GetScreenRectFromPoint(Point ptScreen) => new Rect(0, 0, VirtualScreenWidth, VirtualScreenHeight);

        /// <summary>Runs the dispatcher, as the window's thread would, for the given time.</summary>
        public static void Pump(int milliseconds)
        {
            var frame = new DispatcherFrame();
            // The timer belongs to the calling thread's dispatcher, so Pump only returns on a
            // thread that has one.
            var stop = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            // Stopping the timer keeps a late second tick from touching a frame that has already
            // ended.
            stop.Tick += (sender, e) => { stop.Stop(); frame.Continue = false; };
            stop.Start();
            Dispatcher.PushFrame(frame);
        }
    }
}
