// The generated half of ManagedAppUtilsController: calls forwarded to the host's IAppUtilsController.
using System;
using SnagitCommonDotNet.Utilities;

public partial class ManagedAppUtilsControllerBase
{
    public unsafe bool IsBetaActive()
    {
        // Any nonzero int is true. Slots 1 to 3 must follow the host interface's method order.
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIAppUtilsController, 1))((IntPtr)m_pIAppUtilsController) != 0;
    }

    public unsafe bool AllowRegistrationDialog()
    {
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIAppUtilsController, 2))((IntPtr)m_pIAppUtilsController) != 0;
    }

    public unsafe bool AllowAutoUpdateSupport()
    {
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIAppUtilsController, 3))((IntPtr)m_pIAppUtilsController) != 0;
    }
}

public partial class ManagedAppUtilsController
{
    /// <summary>
    /// Takes ownership of the pointer, which ReleaseNativeController releases once.
    /// </summary>
    public unsafe ManagedAppUtilsController(GeneratedClasses.IAppUtilsController* native)
    {
        m_pIAppUtilsController = native;
    }

    ~ManagedAppUtilsController()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIAppUtilsController;
        // Cleared first, so a second call sees null instead of the released pointer.
        m_pIAppUtilsController = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
