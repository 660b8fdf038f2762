/*
 * Lets the calling thread's dispatcher run queued work while code on that thread is still busy.
 */
using System.Security.Permissions;
using System.Windows.Threading;

namespace SnagitCommonDotNet.Utilities
{
    public static class UIMessageProcessor
    {
        public static void ProcessUIMessages(int timeInMs = 200)
        {
            var start = System.Environment.TickCount;
            // Spins calling DoEvents until timeInMs, default 200, has elapsed; int subtraction
            // keeps the elapsed time right across TickCount wraparound.
            while (System.Environment.TickCount - start < timeInMs)
            {
                DoEvents();
            }
        }
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // The Background-priority callback clears Continue, so the nested frame pushed next
            // returns once higher-priority queued work has run.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }
        private static object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }
    }
}
