/*
 * Exposes WaitOne and a Release that returns an int.
 */
namespace SnagitCommonDotNet.Utilities
{
	public interface ISemaphoreWrapper
	{
		int Release();
		bool WaitOne();
	}
}
