/*
 * Declares the native interface pointer and ties its release to disposal: Dispose(bool) and
 * ReleaseOnFinalize both call ReleaseNativeController. Public Dispose passes true, then suppresses
 * finalization.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.Utilities;

public partial class ManagedAppUtilsControllerBase : IAppUtilsController
{
    /// <summary>
    /// Native pointer held without GC tracking. Disposal releases it.
    /// </summary>
    unsafe protected GeneratedClasses.IAppUtilsController* m_pIAppUtilsController;
}

public partial class ManagedAppUtilsController : ManagedAppUtilsControllerBase, System.IDisposable
{
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

    /// <summary>
    /// Lets corrupted-state exceptions from native code, such as access violations, reach handlers
    /// in this method.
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
