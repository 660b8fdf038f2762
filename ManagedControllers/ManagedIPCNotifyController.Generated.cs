// The generated half of ManagedIPCNotifyController: calls forwarded to the host's IIPCNotifyController.
using System;
using SnagitCommonDotNet.Utilities;

public partial class ManagedIPCNotifyControllerBase
{
    public unsafe void SendIPCNotify(IPCNotifyProcess process, IPCNotifyWhich notify, string data, bool bStartProcessIfNotRunning, bool bWaitForMessageToBeProcessed = false)
    {
        // The text is pinned only for the call, so the host must copy it before returning. A null
        // string arrives as a null pointer, and the two flags cross as 1 or 0.
        fixed (char* dataNative = data)
        {
            ((delegate* unmanaged[Stdcall]<IntPtr, IPCNotifyProcess, IPCNotifyWhich, char*, int, int, void>)GeneratedClasses.NativeObject.Entry(m_pIIPCNotifyController, 1))((IntPtr)m_pIIPCNotifyController, process, notify, dataNative, bStartProcessIfNotRunning ? 1 : 0, bWaitForMessageToBeProcessed ? 1 : 0);
        }
    }
}

public partial class ManagedIPCNotifyController
{
    public unsafe ManagedIPCNotifyController(GeneratedClasses.IIPCNotifyController* native)
    {
        // Takes ownership of the pointer, which ReleaseNativeController releases once.
        m_pIIPCNotifyController = native;
    }

    ~ManagedIPCNotifyController()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIIPCNotifyController;
        // Cleared first, so a second call sees null instead of the released pointer.
        m_pIIPCNotifyController = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
