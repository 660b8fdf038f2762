/*
 * Kinds of IPC notification; only reloading My Colors exists.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Utilities
{
	[GenerateInteropDataObject]
	public enum IPCNotifyWhich
	{
		ipcColorPickerReloadMyColors
	}
}
