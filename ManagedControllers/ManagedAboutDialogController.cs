/*
 * Ties this controller's lifetime to its native controller: Dispose(bool) and ReleaseOnFinalize
 * both call ReleaseNativeController. Public Dispose passes true, then suppresses finalization.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.About;

public partial class ManagedAboutDialogController : ManagedAboutDialogControllerBase, System.IDisposable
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
        Dispose(true);
        // Runs after the release so the GC does not finalize this object again.
        System.GC.SuppressFinalize(this);
    }
}
