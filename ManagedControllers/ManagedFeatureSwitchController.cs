/*
 * Gives the managed feature switch controller a protected native interface pointer and releases
 * that interface through ReleaseNativeController, either on Dispose or through ReleaseOnFinalize.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.FeatureSwitch;

public partial class ManagedFeatureSwitchControllerBase : IFeatureSwitchController
{
    unsafe protected GeneratedClasses.IFeatureSwitchController* m_pIFeatureSwitchController;
}

public partial class ManagedFeatureSwitchController : ManagedFeatureSwitchControllerBase, System.IDisposable
{
    /// <summary>
    /// Private helper that releases the native interface with the same call as Dispose(bool).
    /// </summary>
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing) 
    {
    #region HandleDisposeFast

        // Both branches call ReleaseNativeController, so true and false for disposing behave alike.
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
        // After an explicit release, keeps the garbage collector from finalizing this object.
        System.GC.SuppressFinalize(this);
    }
}
