// The generated half of ManagedRedirect: calls forwarded to the host's IRedirect.
using System;
using SnagitCommonDotNet.Utilities;

public partial class ManagedRedirectBase
{
    public unsafe bool LaunchRedirect(string redirect)
    {
        // The text is pinned only for the call, and a null redirect arrives as a null pointer.
        // Slots 1 and 2 follow the host's method order.
        fixed (char* redirectNative = redirect)
        {
            return ((delegate* unmanaged[Stdcall]<IntPtr, char*, int>)GeneratedClasses.NativeObject.Entry(m_pIRedirect, 1))((IntPtr)m_pIRedirect, redirectNative) != 0;
        }
    }

    public unsafe bool LaunchHelpRedirect(string redirect)
    {
        fixed (char* redirectNative = redirect)
        {
            return ((delegate* unmanaged[Stdcall]<IntPtr, char*, int>)GeneratedClasses.NativeObject.Entry(m_pIRedirect, 2))((IntPtr)m_pIRedirect, redirectNative) != 0;
        }
    }
}

public partial class ManagedRedirect
{
    public unsafe ManagedRedirect(GeneratedClasses.IRedirect* native)
    {
        // Takes ownership of the pointer, which ReleaseNativeController releases once.
        m_pIRedirect = native;
    }

    ~ManagedRedirect()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIRedirect;
        // Cleared first, so a second call sees null instead of the released pointer.
        m_pIRedirect = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
