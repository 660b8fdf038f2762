using System;

namespace SnagitCommonDotNet.Utilities
{
	/// <summary>
	/// The window handle of the host's main window, which owns the dialogs and outputs' windows.
	/// The host sets it.
	/// </summary>
	public class ParentHandleProvider
	{
		public IntPtr Handle { get; set; }
	}
}
