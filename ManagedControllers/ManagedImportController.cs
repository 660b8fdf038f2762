/*
 * Wraps a native import controller interface pointer so managed code can release it with Dispose;
 * the ReleaseOnFinalize helper and Dispose(bool) share one release call.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.Outputs;

public partial class ManagedImportControllerBase : IImportController
{
    unsafe protected GeneratedClasses.IImportController* m_pIImportController;
}

public partial class ManagedImportController : ManagedImportControllerBase, System.IDisposable
{
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

    /// <summary>
    /// HandleProcessCorruptedStateExceptions lets this method's exception handling see
    /// corrupted-state exceptions, such as access violations raised from native code.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing) 
    {
    #region HandleDisposeFast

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
        System.GC.SuppressFinalize(this);
    }
}
