using System;
using Identity.Product.UI.Interfaces;

namespace Identity.Product.Services.Impl
{
    /// <summary>
    /// Arbitrates access to windows controlled by the workflow, allowing IWindow shutdown and automatic disposal of window resources.
    /// </summary>
    internal class WindowAccess<T> where T : IWindow
    {
        private IWindow _window;

        private readonly IWindowFactory _wndFactory;
        private readonly WindowType _windowType;
        private readonly IntPtr _parentHwnd;
        private readonly bool _managedWnd;

        /// <summary>
        /// ctor
        /// </summary>
        public WindowAccess(IWindowFactory wndFactory, WindowType windowType, IntPtr parentHwnd, bool autoManageWindowLifetime = true)
        {
            _wndFactory = wndFactory;
            _windowType = windowType;
            _parentHwnd = parentHwnd;
            _managedWnd = autoManageWindowLifetime;
        }

        /// <summary>
        /// Gets a valid, existing <see cref="IWindow"/> instance of <see cref="_windowType"/>. If window instance already exists, that instance is returned. If a window instance 
        /// does not exist, a new instance is created and returned.
        /// </summary>
        public T Window
        {
            get
            {
                // The window is created lazily on first access and reused until closed or shut
                // down.
                if (_window == null)
                {
                    _window = _wndFactory.GetWindow(_windowType);
                    _window.ParentHwnd = _parentHwnd;

                    if (_managedWnd)
                    {
                        // With managed lifetime, a user close clears the cached window so the next
                        // access builds a new one; without it, a closed window keeps being
                        // returned.
                        _window.Closed += (obj, args) =>
                        {
                            _window.ViewModel = null; // removes events
                            _window = null;
                        };
                    }
                }

                // Throws InvalidCastException if the factory's window for this type is not a T.
                return (T)_window;
            }
        }

        public bool HasWindow => _window != null;

        /// <summary>
        /// Sets the result before Shutdown so handlers run during close can read it; does nothing
        /// when no window exists.
        /// </summary>
        public void Shutdown(Outcome outcome = Outcome.Completed)
        {
            if (HasWindow)
            {
                _window.ModalResult = outcome;
                _window.Shutdown();
                // Detaching the view model releases its event subscriptions so the window can be
                // collected.
                _window.ViewModel = null; // removes events
                _window = null;
            }
        }
    }
}
