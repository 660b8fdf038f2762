/*
 * Keeps a protected native output controller interface pointer and releases it on Dispose through
 * ReleaseNativeController; ReleaseOnFinalize makes the same call.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.Outputs;

public partial class ManagedOutputControllerBase : IOutputController
{
    /// <summary>
    /// Protected so the derived controller can reach the native interface it releases.
    /// </summary>
    unsafe protected GeneratedClasses.IOutputController* m_pIOutputController;
}

public partial class ManagedOutputController : ManagedOutputControllerBase, System.IDisposable
{
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing) 
    {
    #region HandleDisposeFast

        // Same release call for true and false, so the result does not depend on disposing.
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
        // Called after Dispose(true) so the release is not followed by finalization.
        System.GC.SuppressFinalize(this);
    }
}
