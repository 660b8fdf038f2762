/*
 * Puts a WPF Dispatcher behind the IDispatcher interface; each BeginInvoke overload queues work
 * asynchronously on the wrapped dispatcher's thread and returns its DispatcherOperation.
 */
using System.Windows.Threading;

namespace SnagitCommonDotNet.Utilities
{
    public class DispatcherWrapper : IDispatcher
    {
        private readonly Dispatcher _dispatcher;

        public DispatcherWrapper(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Queues the delegate at Normal priority with an empty argument array, going through the
        /// priority overload below.
        /// </summary>
        public DispatcherOperation BeginInvoke(System.Delegate method)
        {
            return BeginInvoke(method, DispatcherPriority.Normal);
        }

        public DispatcherOperation BeginInvoke(System.Delegate method, DispatcherPriority priority, params object[] args)
        {
            return _dispatcher.BeginInvoke(method, priority, args);
        }

        public DispatcherOperation BeginInvoke(DispatcherPriority priority, System.Delegate method, object arg, params object[] args)
        {
            return _dispatcher.BeginInvoke(priority, method, arg, args);
        }
    }
}
