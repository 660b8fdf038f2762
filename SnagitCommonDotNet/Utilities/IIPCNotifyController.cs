/*
 * Sends one IPC notification to a process, optionally starting it first; waiting until the message
 * is handled defaults to false.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Utilities
{
	[GenerateInteropController]
	public interface IIPCNotifyController
	{
		void SendIPCNotify(IPCNotifyProcess process, IPCNotifyWhich notify, string data, bool bStartProcessIfNotRunning, bool bWaitForMessageToBeProcessed = false);
	}
}
