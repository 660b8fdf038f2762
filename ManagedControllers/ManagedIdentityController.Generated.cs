// The generated half of ManagedIdentityController: calls forwarded to the host's IIdentityController.
using System;
using SnagitCommonDotNet.FeatureSwitch;

public partial class ManagedIdentityControllerBase
{
    public unsafe bool IsRegistered()
    {
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIIdentityController, 1))((IntPtr)m_pIIdentityController) != 0;
    }
}

public partial class ManagedIdentityController
{
    public unsafe ManagedIdentityController(GeneratedClasses.IIdentityController* native)
    {
        m_pIIdentityController = native;
    }

    ~ManagedIdentityController()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIIdentityController;
        m_pIIdentityController = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
