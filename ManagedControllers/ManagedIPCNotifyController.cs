/*
 * Pairs a protected native IPC notify interface pointer with disposable ownership: Dispose and
 * ReleaseOnFinalize both hand release to ReleaseNativeController.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.Utilities;

public partial class ManagedIPCNotifyControllerBase : IIPCNotifyController
{
    /// <summary>
    /// Native interface pointer; because it is unsafe, code using it must be compiled with unsafe
    /// code enabled.
    /// </summary>
    unsafe protected GeneratedClasses.IIPCNotifyController* m_pIIPCNotifyController;
}

public partial class ManagedIPCNotifyController : ManagedIPCNotifyControllerBase, System.IDisposable
{
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing) 
    {
    #region HandleDisposeFast

        // disposing does not change the outcome: the native interface is released on either path.
        if(disposing)
        {
            ReleaseNativeController();
        }
        else
        {
            ReleaseNativeController();
        }
    #endregion HandleDisposeFast
    }

    public void Dispose() 
    {
        Dispose(true);
        // Skips finalization once the native interface has been released explicitly.
        System.GC.SuppressFinalize(this);
    }
}
