using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SnagitCommonDotNet.Utilities
{
	internal static class NativeMethods
	{
		/// <summary>
		/// Values are Win32 LCTYPE constants, passed unchanged to GetLocaleInfoEx.
		/// </summary>
		internal enum LCTYPE : uint
		{
			LOCALE_SNAME = 0x5C,
		}

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error report why the call failed.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern bool DestroyIcon(IntPtr hIcon);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr hObject);

		/// <summary>
		/// Returns the number of characters written, including the terminator, or 0 on failure.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		internal static extern int LCIDToLocaleName(uint locale, StringBuilder lpName, int cchName, uint dwFlags);

		[DllImport("kernel32.dll")]
		internal static extern ushort GetUserDefaultUILanguage();

		/// <summary>
		/// Returns the number of characters written, or 0 on failure.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		internal static extern int GetLocaleInfoEx(string lpLocaleName, LCTYPE lcType, StringBuilder lpLCData, int cchData);
	}

	/// <summary>
	/// The shell's "set default programs" object.
	/// </summary>
	[ComImport]
	[Guid("1968106D-F3B5-44CF-890E-116FCB9ECEF1")]
	internal class ApplicationAssociationRegistrationUI
	{
	}
}
