/*
 * Wraps a native redirect interface pointer with IDisposable; Dispose, Dispose(bool) and
 * ReleaseOnFinalize all reach ReleaseNativeController.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.Utilities;

public partial class ManagedRedirectBase : IRedirect
{
    unsafe protected GeneratedClasses.IRedirect* m_pIRedirect;
}

public partial class ManagedRedirect : ManagedRedirectBase, System.IDisposable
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
        // True marks an explicit call, but Dispose(bool) releases the same way for either value.
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
}
