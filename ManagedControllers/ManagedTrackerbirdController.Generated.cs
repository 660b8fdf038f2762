// The generated half of ManagedTrackerbirdController: calls forwarded to the host's ITrackerbirdController.
using System;
using SnagitCommonDotNet.Trackerbird;

public partial class ManagedTrackerbirdControllerBase
{
    /// <summary>
    /// Both enums cross as their underlying values, so they must match the host's numbering.
    /// </summary>
    public unsafe void TrackEventUnderGroup(TrackerGroup trackerGroup, TrackerEvent trackerEvent)
    {
        ((delegate* unmanaged[Stdcall]<IntPtr, TrackerGroup, TrackerEvent, void>)GeneratedClasses.NativeObject.Entry(m_pITrackerbirdController, 1))((IntPtr)m_pITrackerbirdController, trackerGroup, trackerEvent);
    }

    /// <summary>
    /// The number crosses as a plain double in slot 2, between the two enums' slot and the
    /// string's.
    /// </summary>
    public unsafe void TrackEventUnderGroupNum(TrackerGroup trackerGroup, TrackerEvent trackerEvent, double num)
    {
        ((delegate* unmanaged[Stdcall]<IntPtr, TrackerGroup, TrackerEvent, double, void>)GeneratedClasses.NativeObject.Entry(m_pITrackerbirdController, 2))((IntPtr)m_pITrackerbirdController, trackerGroup, trackerEvent, num);
    }

    public unsafe string GetNextManualReachOutMessage()
    {
        // The pointer the host returns goes through TakeString to become the string.
        return GeneratedClasses.NativeObject.TakeString(((delegate* unmanaged[Stdcall]<IntPtr, IntPtr>)GeneratedClasses.NativeObject.Entry(m_pITrackerbirdController, 3))((IntPtr)m_pITrackerbirdController));
    }

    public unsafe void ForceDataSync()
    {
        ((delegate* unmanaged[Stdcall]<IntPtr, void>)GeneratedClasses.NativeObject.Entry(m_pITrackerbirdController, 4))((IntPtr)m_pITrackerbirdController);
    }
}

public partial class ManagedTrackerbirdController
{
    public unsafe ManagedTrackerbirdController(GeneratedClasses.ITrackerbirdController* native)
    {
        // Takes ownership of the pointer, which ReleaseNativeController releases once.
        m_pITrackerbirdController = native;
    }

    ~ManagedTrackerbirdController()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pITrackerbirdController;
        // Cleared first, so a second call sees null instead of the released pointer.
        m_pITrackerbirdController = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
