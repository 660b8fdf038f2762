/*
 * Sets, resets and waits on an event, each call returning a bool.
 */
namespace SnagitCommonDotNet.Utilities
{
	public interface IEventWaitHandle
	{
		bool Set();
		bool Reset();
		bool WaitOne();
	}
}
