// The generated half of ManagedProgramOutputManagerController: calls forwarded to the host's IProgramOutputManagerController.
using System;
using SnagitCommonDotNet.ProgramOutput;

public partial class ManagedProgramOutputManagerControllerBase
{
    public unsafe bool ProgramExists(string executable)
    {
        // The path is pinned only for the call, and a null executable arrives as a null pointer. A
        // nonzero answer means it exists.
        fixed (char* executableNative = executable)
        {
            return ((delegate* unmanaged[Stdcall]<IntPtr, char*, int>)GeneratedClasses.NativeObject.Entry(m_pIProgramOutputManagerController, 1))((IntPtr)m_pIProgramOutputManagerController, executableNative) != 0;
        }
    }
}

public partial class ManagedProgramOutputManagerController
{
    public unsafe ManagedProgramOutputManagerController(GeneratedClasses.IProgramOutputManagerController* native)
    {
        // Takes ownership of the pointer, which ReleaseNativeController releases once.
        m_pIProgramOutputManagerController = native;
    }

    ~ManagedProgramOutputManagerController()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIProgramOutputManagerController;
        // Cleared first, so a second call sees null instead of the released pointer.
        m_pIProgramOutputManagerController = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
