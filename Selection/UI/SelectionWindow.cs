using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using WPFCommonControls.ViewModels;
using WPFCommonControls.VirtualScreen;

namespace Selection.UI
{
    /// <summary>
    /// Creates the overlay window the provider uses when the caller has no window of its own.
    /// </summary>
    public class SelectionWindowFactory : ISelectionWindowFactory
    {
        private readonly IScreenFinder _screenFinder;

        public SelectionWindowFactory(IScreenFinder screenFinder)
        {
            _screenFinder = screenFinder;
        }

        public ISelectionWindow CreateSelectionWindow()
        {
            return new SelectionWindow(_screenFinder);
        }
    }

    /// <summary>
    /// A borderless overlay over the virtual screen. It draws the current state's view model and
    /// forwards the mouse and keys to its commands. Window units are device-independent pixels
    /// with the origin at the virtual screen's top-left corner.
    /// </summary>
    public class SelectionWindow : Window, ISelectionWindow
    {
        private readonly IScreenFinder _screenFinder;
        /// <summary>
        /// Top-left of the virtual screen in screen units. It is negative when a monitor sits left
        /// of or above the primary one.
        /// </summary>
        private readonly Point _screenOrigin;
        private readonly Canvas _canvas = new Canvas();
        private readonly StackPanel _buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top };
        private readonly StackPanel _help = new StackPanel { Background = Brushes.White, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        private bool _helpShown;
        private INotifyPropertyChanged _observed;
        private Point? _dragStart;
        private List<Point> _dragPoints;
        private bool _dragging;

        public SelectionWindow(IScreenFinder screenFinder)
        {
            _screenFinder = screenFinder;
            var virtualScreen = System.Windows.Forms.SystemInformation.VirtualScreen;
            _screenOrigin = new Point(virtualScreen.Left, virtualScreen.Top);
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            AllowsTransparency = true;
            // Alpha 1 instead of fully transparent. With AllowsTransparency, fully transparent
            // pixels are not hit-tested, so clicks would fall through to the windows below.
            Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
            Topmost = true;
            ShowInTaskbar = false;
            Cursor = Cursors.Cross;
            // Only scaled, not shifted, since the window is placed at the origin itself. For
            // example, an origin of (-1920, 0) at scale 1.5 gives Left -1280.
            var origin = ScreenToWindow(new Vector(_screenOrigin.X, _screenOrigin.Y));
            Left = origin.X;
            Top = origin.Y;
            Width = screenFinder.VirtualScreenWidth;
            Height = screenFinder.VirtualScreenHeight;
            var grid = new Grid();
            grid.Children.Add(_canvas);
            grid.Children.Add(_buttons);
            grid.Children.Add(_help);
            // Marking the click handled stops it bubbling to the window, so clicking the help
            // panel never starts a drag.
            _help.MouseLeftButtonDown += (sender, e) => e.Handled = true;
            Content = grid;
            // Each selection state arrives as a new DataContext, so the subscriptions are rewired
            // and the view redrawn.
            DataContextChanged += (sender, e) => Observe();
            MouseMove += (sender, e) => OnMouseMoved(e.GetPosition(_canvas));
            MouseLeftButtonDown += (sender, e) => OnMouseDown(e.GetPosition(_canvas));
            MouseLeftButtonUp += (sender, e) => OnMouseUp();
            KeyDown += OnKeyChanged;
            KeyUp += OnKeyChanged;
        }

        /// <summary>
        /// DPI is read on every use, so conversions follow the monitor the window is on. 144 DPI
        /// gives 1.5.
        /// </summary>
        private Vector Scale
        {
            get
            {
                var dpi = VisualTreeHelper.GetDpi(this);
                return new Vector(dpi.DpiScaleX, dpi.DpiScaleY);
            }
        }

        private Vector ScreenToWindow(Vector v) => new Vector(v.X / Scale.X, v.Y / Scale.Y);

        /// <summary>
        /// Shift to the virtual-screen origin, then scale. Screen (0, 0) with origin (-1920, 0) at
        /// scale 1.5 gives (1280, 0).
        /// </summary>
        public Point ScreenToWindow(Point ptScreen) => (Point)ScreenToWindow(ptScreen - _screenOrigin);

        public Size ScreenToWindow(Size sizeScreen) => new Size(sizeScreen.Width / Scale.X, sizeScreen.Height / Scale.Y);

        /// <summary>
        /// An empty rect passes through unchanged, since its infinite negative size cannot be built
        /// into a Size.
        /// </summary>
        public Rect ScreenToWindow(Rect rectScreen) => rectScreen.IsEmpty ? rectScreen : new Rect(ScreenToWindow(rectScreen.Location), ScreenToWindow(rectScreen.Size));

        /// <summary>
        /// Inverse of ScreenToWindow: window (1280, 0) at scale 1.5 plus origin (-1920, 0) gives
        /// (0, 0).
        /// </summary>
        public Point WindowToScreen(Point ptWindow) => new Point(ptWindow.X * Scale.X, ptWindow.Y * Scale.Y) + (Vector)_screenOrigin;

        public Size WindowToScreen(Size sizeWindow) => new Size(sizeWindow.Width * Scale.X, sizeWindow.Height * Scale.Y);

        public Rect WindowToScreen(Rect rectWindow) => rectWindow.IsEmpty ? rectWindow : new Rect(WindowToScreen(rectWindow.Location), WindowToScreen(rectWindow.Size));

        /// <summary>
        /// Moves the PropertyChanged subscription from the old DataContext to the new one, and also
        /// listens to the nested guidelines or scrolling object. Changes there affect the drawing
        /// too.
        /// </summary>
        private void Observe()
        {
            if (_observed != null)
                _observed.PropertyChanged -= OnViewModelChanged;
            _observed = DataContext as INotifyPropertyChanged;
            if (_observed != null)
                _observed.PropertyChanged += OnViewModelChanged;
            if (DataContext is SelectionDraggingRegionViewModel dragging)
                dragging.Guidelines.PropertyChanged += OnViewModelChanged;
            if (DataContext is SelectionAutodetectRegionViewModel autodetect)
                autodetect.Scrolling.PropertyChanged += OnViewModelChanged;
            Redraw();
        }

        /// <summary>
        /// Changes may be raised off the UI thread. Invoke runs the redraw on the window's
        /// dispatcher and blocks the caller until it is done.
        /// </summary>
        private void OnViewModelChanged(object sender, PropertyChangedEventArgs e) => Dispatcher.Invoke(Redraw);

        /// <summary>
        /// A null or disabled command is skipped, so input that the current state has no command
        /// for does nothing.
        /// </summary>
        private static void Execute(ICommand command, object parameter = null)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        private void OnMouseMoved(Point pt)
        {
            if (DataContext is SelectionViewModelBase viewModel)
            {
                viewModel.Common.SelectionPoint = pt;
                // The monitor lookup works in screen units, so the point goes out to screen units
                // and the result comes back to window units.
                viewModel.Common.SelectionScreenRect = new RectangleViewModel(ScreenToWindow(_screenFinder.GetScreenRectFromPoint(WindowToScreen(pt))));
            }

            // Points are collected from the press onward, so the dragging state receives the whole
            // path, including the part before the threshold.
            if (_dragStart.HasValue && !_dragging)
            {
                _dragPoints.Add(pt);
                var moved = pt - _dragStart.Value;
                // While both axes stay under the system drag distance, the press still counts as a
                // click.
                if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                    System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                    return;
                // Set before executing, so the threshold is never checked twice for one press,
                // even when the state has no dragging command.
                _dragging = true;
                Execute(EnterDraggingCommand, new DragThresholdEventArgs(_dragStart.Value, _dragPoints));
            }

            // Matched after the command above, so a state it switched to already handles this
            // move.
            switch (DataContext)
            {
                // Hovering the buttons or help does not retarget the window under the pointer.
                case SelectionAutodetectRegionViewModel autodetect when !_buttons.IsMouseOver && !_help.IsMouseOver:
                    Execute(autodetect.UpdateSelectionAreaForWindowAtPointCommand, pt);
                    break;
                case RegionViewModelBase region:
                    Execute(region.UpdateSelectionAreaCommand, pt);
                    break;
            }
        }

        private ICommand EnterDraggingCommand
        {
            get
            {
                switch (DataContext)
                {
                    case SelectionAutodetectRegionViewModel autodetect: return autodetect.EnterDraggingRegionSelectionCommand;
                    case SelectionFreehandRegionViewModel freehand: return freehand.EnterDraggingRegionSelectionCommand;
                    case SelectionMultiRegionViewModel multi: return multi.EnterDraggingRegionSelectionCommand;
                    default: return null;
                }
            }
        }

        private void OnMouseDown(Point pt)
        {
            _dragStart = pt;
            _dragPoints = new List<Point> { pt };
            _dragging = false;
            // Capture keeps move and up events coming to this window until the button is released.
            CaptureMouse();
        }

        private void OnMouseUp()
        {
            // An up with no matching down in this window is ignored.
            if (!_dragStart.HasValue)
                return;
            _dragStart = null;
            ReleaseMouseCapture();
            // A click without a drag also finishes. In the autodetect state it picks the window
            // under the pointer.
            switch (DataContext)
            {
                case SelectionAutodetectRegionViewModel autodetect:
                    Execute(autodetect.FinishSelectWindowCommand);
                    break;
                case RegionViewModelBase region:
                    Execute(region.FinishRegionSelectionCommand);
                    break;
            }
        }

        /// <summary>
        /// Esc cancels, F selects the screen under the cursor, G toggles the video-size guides, and
        /// while dragging Shift locks 1:1, Ctrl 4:3 and Ctrl+Shift 16:9.
        /// </summary>
        private void OnKeyChanged(object sender, KeyEventArgs e)
        {
            // Any key event other than Esc, F or G presses, including a modifier release, resends
            // the aspect lock. Letting go of Shift therefore turns the lock off.
            var viewModel = DataContext as SelectionViewModelBase;
            if (e.IsDown && e.Key == Key.Escape)
                Execute(CancelCommand);
            else if (e.IsDown && e.Key == Key.F && viewModel is SelectionAutodetectRegionViewModel autodetect)
                SelectScreen(autodetect);
            else if (e.IsDown && e.Key == Key.G && viewModel != null)
                viewModel.Common.IsGuidelinesEnabled = !viewModel.Common.IsGuidelinesEnabled;
            else
                Execute(AspectRatioCommand, LockedAspectRatio(Keyboard.Modifiers));
        }

        /// <summary>
        /// Same as the full-screen button: the area becomes the screen under the pointer, then the
        /// selection finishes.
        /// </summary>
        private static void SelectScreen(SelectionAutodetectRegionViewModel autodetect)
        {
            Execute(autodetect.UpdateSelectionAreaForScreenCommand);
            Execute(autodetect.FinishSelectWindowCommand);
        }

        private static AspectRatio LockedAspectRatio(ModifierKeys modifiers)
        {
            var ctrl = modifiers.HasFlag(ModifierKeys.Control);
            var shift = modifiers.HasFlag(ModifierKeys.Shift);
            // Ctrl+Shift is tested first; otherwise Ctrl alone would win. Alt is ignored.
            return ctrl && shift ? AspectRatio.SixteenToNine : ctrl ? AspectRatio.FourToThree : shift ? AspectRatio.OneToOne : AspectRatio.Off;
        }

        /// <summary>
        /// Only dragging states lock the aspect ratio; elsewhere this is null, and Execute does
        /// nothing.
        /// </summary>
        private ICommand AspectRatioCommand => (DataContext as DraggingRegionViewModelBase)?.UpdateRegionLockingAspectRatioCommand;

        private ICommand CancelCommand
        {
            get
            {
                // Cases are matched in order, and the first one that fits wins.
                switch (DataContext)
                {
                    case SelectionAutodetectRegionViewModel autodetect: return autodetect.CancelSelectionCommand;
                    case RegionViewModelBase region: return region.CancelRegionSelectionCommand;
                    case SelectionFreehandRegionViewModel freehand: return freehand.CancelSelectionCommand;
                    case SelectionMultiRegionViewModel multi: return multi.CancelSelectionCommand;
                    default: return null;
                }
            }
        }

        /// <summary>
        /// All three panels are rebuilt from scratch, so nothing from a previous state lingers.
        /// </summary>
        private void Redraw()
        {
            _canvas.Children.Clear();
            _buttons.Children.Clear();
            _help.Children.Clear();
            switch (DataContext)
            {
                case SelectionAutodetectRegionViewModel autodetect:
                    DrawRect(autodetect.SelectionArea, Brushes.Red);
                    AddButton(SelectionRes.Resources.FullscreenButtonText, null).Click += (sender, e) => SelectScreen(autodetect);
                    if (autodetect.Scrolling.IsAllowed && autodetect.Scrolling.Scrollable != ScrollDirections.None)
                        AddScrollButtons(autodetect.Scrolling);
                    break;
                case SelectionDraggingRegionViewModel dragging:
                    DrawRect(dragging.SelectionArea, Brushes.Red);
                    if (dragging.Guidelines.ClosestResolution != null)
                        DrawRect(dragging.Guidelines.ClosestResolutionRect, dragging.Guidelines.IsLocked ? Brushes.LimeGreen : Brushes.Yellow);
                    break;
                case SelectionFixedRegionViewModel fixedRegion:
                    DrawRect(fixedRegion.SelectionArea, Brushes.Red);
                    break;
                case SelectionFreehandDraggingRegionViewModel freehand:
                    _canvas.Children.Add(new Polygon { Points = freehand.SelectionPoints, Stroke = Brushes.Red, StrokeThickness = 2 });
                    break;
                case SelectionMultiRegionViewModel multi:
                    DrawRects(multi.SelectionAreas);
                    AddButton(SelectionRes.Resources.MultiRegionFinishButtonText, multi.FinishSelectionCommand);
                    AddButton(SelectionRes.Resources.MultiRegionRestartButtonText, multi.RestartSelectionCommand);
                    AddButton(SelectionRes.Resources.MultiRegionCancelButtonText, multi.CancelSelectionCommand);
                    break;
                case SelectionMultiDraggingRegionViewModel multiDragging:
                    DrawRects(multiDragging.SelectionAreas);
                    DrawRect(multiDragging.SelectionArea, Brushes.Red);
                    break;
            }
            // Added after the state's own buttons, so Help is always last in the row.
            if (_helpShown)
                ShowHelp();
            else
                AddButton(SelectionRes.Resources.HelpText, null).Click += (sender, e) => { _helpShown = true; Redraw(); };
        }

        /// <summary>
        /// What the clicks and keys do; the guides line tells the current setting.
        /// </summary>
        private void ShowHelp()
        {
            // Compared with true so that a missing view model reads as off.
            var guides = (DataContext as SelectionViewModelBase)?.Common.IsGuidelinesEnabled == true
                ? SelectionRes.Resources.HelpToggleVideoSizeGuidesOnText
                : SelectionRes.Resources.HelpToggleVideoSizeGuidesOffText;
            var lines = new[]
            {
                SelectionRes.Resources.HelpWindowCaptureText,
                "Esc  " + SelectionRes.Resources.HelpCancelCaptureText,
                "F  " + SelectionRes.Resources.HelpCaptureFullscreenText,
                SelectionRes.Resources.HelpShiftText + "  " + SelectionRes.Resources.HelpLock11Text,
                SelectionRes.Resources.HelpCtrlText + "  " + SelectionRes.Resources.HelpLock43Text,
                SelectionRes.Resources.HelpCtrlShiftText + "  " + SelectionRes.Resources.HelpLock169Text,
                "G  " + guides,
                SelectionRes.Resources.HelpScrollingCaptureText,
                SelectionRes.Resources.HelpFreehandText,
            };
            foreach (var line in lines)
                _help.Children.Add(new TextBlock { Text = line, Margin = new Thickness(8, 2, 8, 2) });
            var close = new Button { Content = SelectionRes.Resources.HelpCloseHelpText, Margin = new Thickness(4) };
            close.Click += (sender, e) => { _helpShown = false; Redraw(); };
            _help.Children.Add(close);
        }

        private void DrawRects(IEnumerable<Rect> rects)
        {
            // Finished areas are orange; the one being dragged is drawn red on top.
            foreach (var rect in rects)
                DrawRect(new RectangleViewModel(rect), Brushes.Orange);
        }

        private void DrawRect(RectangleViewModel area, Brush stroke)
        {
            // A null or empty area draws nothing.
            if (area == null || area.Rect.IsEmpty)
                return;
            var rectangle = new Rectangle { Width = area.Rect.Width, Height = area.Rect.Height, Stroke = stroke, StrokeThickness = 2 };
            Canvas.SetLeft(rectangle, area.Rect.X);
            Canvas.SetTop(rectangle, area.Rect.Y);
            _canvas.Children.Add(rectangle);
        }

        private Button AddButton(string text, ICommand command, object parameter = null)
        {
            var button = new Button { Content = text, Command = command, CommandParameter = parameter, Margin = new Thickness(4), Padding = new Thickness(8, 2, 8, 2) };
            _buttons.Children.Add(button);
            return button;
        }

        private void AddScrollButtons(ScrollingViewModel scrolling)
        {
            var arrows = new Dictionary<ScrollDirections, string>
            {
                { ScrollDirections.Vertical, SelectionRes.Resources.ScrollingVerticalToolTip },
                { ScrollDirections.Horizontal, SelectionRes.Resources.ScrollingHorizontalToolTip },
                { ScrollDirections.Both, SelectionRes.Resources.ScrollingBothToolTip },
            };
            // One button for each listed direction that Scrollable contains as a flag.
            foreach (var arrow in arrows.Where(a => scrolling.Scrollable.HasFlag(a.Key)))
            {
                var button = AddButton(arrow.Value, scrolling.ScrollCommand, arrow.Key);
                button.FontWeight = arrow.Key == scrolling.HighlightingScrollDirections ? FontWeights.Bold : FontWeights.Normal;
                // Hovering changes the highlight, which raises PropertyChanged on Scrolling and so
                // redraws the buttons with the new bold one.
                button.MouseEnter += (sender, e) => Execute(scrolling.UpdateHighlightingScrollDirectionCommand, arrow.Key);
                button.MouseLeave += (sender, e) => Execute(scrolling.UpdateHighlightingScrollDirectionCommand, ScrollDirections.None);
            }
        }
    }
}
