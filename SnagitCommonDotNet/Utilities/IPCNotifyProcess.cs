/*
 * The two processes an IPC notification can target.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Utilities
{
	[GenerateInteropDataObject]
	public enum IPCNotifyProcess
	{
		processSnagItCapture,
		processSnagItEditor
	}
}
