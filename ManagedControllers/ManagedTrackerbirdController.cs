using System;
using System.Runtime.ExceptionServices;
using SnagitCommonDotNet.Trackerbird;

public partial class ManagedTrackerbirdControllerBase : ITrackerbirdController
{
    /// <summary>
    /// Raw native pointer. The GC does not track it, so it must be released explicitly.
    /// </summary>
    unsafe protected GeneratedClasses.ITrackerbirdController* m_pITrackerbirdController;
}

public partial class ManagedTrackerbirdController : ManagedTrackerbirdControllerBase, System.IDisposable
{
    private void ReleaseOnFinalize()
    {
        ReleaseNativeController();
    }

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool A_0) 
    {
    #region HandleDisposeFast

        // A_0 is true from Dispose(). Either way the native interface is released.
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
