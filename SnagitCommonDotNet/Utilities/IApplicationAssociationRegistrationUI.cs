/*
 * An IUnknown-based COM interface fixed by its Guid; PreserveSig hands back the HRESULT as an int
 * instead of throwing on failure.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SnagitCommonDotNet.Utilities
{
	[Guid("1f76a169-f994-40ac-8fc8-0959e8874710")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IApplicationAssociationRegistrationUI
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int LaunchAdvancedAssociationUI([MarshalAs(UnmanagedType.LPWStr)] string pszAppRegName);
	}
}
