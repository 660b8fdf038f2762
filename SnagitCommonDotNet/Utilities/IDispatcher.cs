/*
 * Mirrors three WPF Dispatcher.BeginInvoke overloads, each of which queues a delegate and returns
 * a DispatcherOperation.
 */
using System;
using System.Windows.Threading;

namespace SnagitCommonDotNet.Utilities
{
	public interface IDispatcher
	{
		DispatcherOperation BeginInvoke(Delegate method);
		DispatcherOperation BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args);
		DispatcherOperation BeginInvoke(DispatcherPriority priority, Delegate method, object arg, params object[] args);
	}
}
