/*
 * Wraps a native built-in output handler interface pointer in a disposable class; explicit Dispose
 * and the ReleaseOnFinalize helper both reach ReleaseNativeController.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.Outputs;

public partial class ManagedBuiltInOutputHandlerBase : IBuiltInOutputHandler
{
    unsafe protected GeneratedClasses.IBuiltInOutputHandler* m_pIBuiltInOutputHandler;
}

public partial class ManagedBuiltInOutputHandler : ManagedBuiltInOutputHandlerBase, System.IDisposable
{
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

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
        // Passes true to mark an explicit call; Dispose(bool) releases the native interface for
        // either value.
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
