// The generated half of ManagedOutputController: calls forwarded to the host's IOutputController.
using System;
using SnagitCommonDotNet.Outputs;

public partial class ManagedOutputControllerBase
{
    public unsafe bool PrepareScreencast()
    {
        // Slots 1 to 7 must follow the host interface's method order, and a nonzero int means
        // true.
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIOutputController, 1))((IntPtr)m_pIOutputController) != 0;
    }

    public unsafe bool PrepareRelay()
    {
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIOutputController, 2))((IntPtr)m_pIOutputController) != 0;
    }

    public unsafe void NotifyOutputInstalled(string outputId)
    {
        // The id is pinned only for the call, and a null outputId arrives as a null pointer.
        fixed (char* outputIdNative = outputId)
        {
            ((delegate* unmanaged[Stdcall]<IntPtr, char*, void>)GeneratedClasses.NativeObject.Entry(m_pIOutputController, 3))((IntPtr)m_pIOutputController, outputIdNative);
        }
    }

    public unsafe void TryToRestartSnagit()
    {
        ((delegate* unmanaged[Stdcall]<IntPtr, void>)GeneratedClasses.NativeObject.Entry(m_pIOutputController, 4))((IntPtr)m_pIOutputController);
    }

    public unsafe string GetOutputManifestUrl()
    {
        // The pointer the host returns goes through TakeString to become the string.
        return GeneratedClasses.NativeObject.TakeString(((delegate* unmanaged[Stdcall]<IntPtr, IntPtr>)GeneratedClasses.NativeObject.Entry(m_pIOutputController, 5))((IntPtr)m_pIOutputController));
    }

    public unsafe void TrackOutput(string outputId)
    {
        fixed (char* outputIdNative = outputId)
        {
            ((delegate* unmanaged[Stdcall]<IntPtr, char*, void>)GeneratedClasses.NativeObject.Entry(m_pIOutputController, 6))((IntPtr)m_pIOutputController, outputIdNative);
        }
    }

    public unsafe bool VerifySignature(string dllPath)
    {
        fixed (char* dllPathNative = dllPath)
        {
            // The result is read inside the fixed block, so dllPath stays pinned for the whole
            // host call.
            return ((delegate* unmanaged[Stdcall]<IntPtr, char*, int>)GeneratedClasses.NativeObject.Entry(m_pIOutputController, 7))((IntPtr)m_pIOutputController, dllPathNative) != 0;
        }
    }
}

public partial class ManagedOutputController
{
    public unsafe ManagedOutputController(GeneratedClasses.IOutputController* native)
    {
        // Takes ownership of the pointer, which ReleaseNativeController releases once.
        m_pIOutputController = native;
    }

    ~ManagedOutputController()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIOutputController;
        // Cleared first, so a second call sees null instead of the released pointer.
        m_pIOutputController = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
