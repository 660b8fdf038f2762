/*
 * Holds the native identity controller interface pointer and frees it through
 * ReleaseNativeController when disposed; the pointer field lives in the base class and the
 * disposal logic in the derived class.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.FeatureSwitch;

public partial class ManagedIdentityControllerBase : IIdentityController
{
    unsafe protected GeneratedClasses.IIdentityController* m_pIIdentityController;
}

public partial class ManagedIdentityController : ManagedIdentityControllerBase, System.IDisposable
{
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

    /// <summary>
    /// The branch on disposing leads to the same release call for true and false.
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
