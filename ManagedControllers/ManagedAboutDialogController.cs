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
    protected virtual void Dispose(bool A_0) 
    {
    #region HandleDisposeFast

        if(A_0)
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
