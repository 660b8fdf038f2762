/*
 * Binds a managed program output manager controller to a native interface pointer and implements
 * IDisposable so callers can release that interface through ReleaseNativeController.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.ProgramOutput;

public partial class ManagedProgramOutputManagerControllerBase : IProgramOutputManagerController
{
    unsafe protected GeneratedClasses.IProgramOutputManagerController* m_pIProgramOutputManagerController;
}

public partial class ManagedProgramOutputManagerController : ManagedProgramOutputManagerControllerBase, System.IDisposable
{
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing) 
    {
    #region HandleDisposeFast

        // Both branches release the native interface, so disposing only records whether the call
        // came from Dispose().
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
