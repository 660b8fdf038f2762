// The generated half of ManagedBuiltInOutputHandler: calls forwarded to the host's IBuiltInOutputHandler.
using System;
using SnagitCommonDotNet.Outputs;

public partial class ManagedBuiltInOutputHandlerBase
{
    public unsafe void ActivateBuiltInOutput(string id)
    {
        fixed (char* idNative = id)
        {
            ((delegate* unmanaged[Stdcall]<IntPtr, char*, void>)GeneratedClasses.NativeObject.Entry(m_pIBuiltInOutputHandler, 1))((IntPtr)m_pIBuiltInOutputHandler, idNative);
        }
    }
}

public partial class ManagedBuiltInOutputHandler
{
    public unsafe ManagedBuiltInOutputHandler(GeneratedClasses.IBuiltInOutputHandler* native)
    {
        m_pIBuiltInOutputHandler = native;
    }

    ~ManagedBuiltInOutputHandler()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIBuiltInOutputHandler;
        m_pIBuiltInOutputHandler = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
