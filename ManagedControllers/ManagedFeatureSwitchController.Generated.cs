// The generated half of ManagedFeatureSwitchController: calls forwarded to the host's IFeatureSwitchController.
using System;
using SnagitCommonDotNet.FeatureSwitch;

public partial class ManagedFeatureSwitchControllerBase
{
    public unsafe bool WebAssemblyEnabled()
    {
        // A nonzero int means enabled. Slots 1 and 2 must keep the host interface's method order.
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIFeatureSwitchController, 1))((IntPtr)m_pIFeatureSwitchController) != 0;
    }

    public unsafe bool IsExemplarInpaintEnabled()
    {
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIFeatureSwitchController, 2))((IntPtr)m_pIFeatureSwitchController) != 0;
    }
}

public partial class ManagedFeatureSwitchController
{
    /// <summary>
    /// Takes ownership of the pointer, which ReleaseNativeController releases once.
    /// </summary>
    public unsafe ManagedFeatureSwitchController(GeneratedClasses.IFeatureSwitchController* native)
    {
        m_pIFeatureSwitchController = native;
    }

    ~ManagedFeatureSwitchController()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIFeatureSwitchController;
        // Cleared first, so a second call sees null instead of the released pointer.
        m_pIFeatureSwitchController = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
