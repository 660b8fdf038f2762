/*
 * Holds the native Trackerbird controller interface pointer in a base class and adds disposal in a
 * derived class; every release path ends in ReleaseNativeController.
 */
using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.Trackerbird;

public partial class ManagedTrackerbirdControllerBase : ITrackerbirdController
{
    unsafe protected GeneratedClasses.ITrackerbirdController* m_pITrackerbirdController;
}

public partial class ManagedTrackerbirdController : ManagedTrackerbirdControllerBase, System.IDisposable
{
    /// <summary>
    /// Releases through the same call as Dispose, without a disposing flag.
    /// </summary>
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing) 
    {
    #region HandleDisposeFast

        // disposing is true from Dispose(). Either way the native interface is released.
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
        // Keeps the garbage collector from running finalization after this explicit release.
        System.GC.SuppressFinalize(this);
    }
}
