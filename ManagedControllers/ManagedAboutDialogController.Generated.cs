// The generated half of ManagedAboutDialogController: calls forwarded to the host's IAboutDialogController.
using System;
using SnagitCommonDotNet.About;

public partial class ManagedAboutDialogControllerBase
{
    /// <summary>
    /// Slots 1 to 10 below must follow the host interface's method order. A shifted number calls a
    /// different host method through the wrong signature.
    /// </summary>
    public unsafe void OnSupport(IntPtr parentHandle)
    {
        ((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, void>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 1))((IntPtr)m_pIAboutDialogController, parentHandle);
    }

    public unsafe void OnCredits(IntPtr parentHandle)
    {
        ((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, void>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 2))((IntPtr)m_pIAboutDialogController, parentHandle);
    }

    public unsafe void OnPrivacyPolicy()
    {
        ((delegate* unmanaged[Stdcall]<IntPtr, void>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 3))((IntPtr)m_pIAboutDialogController);
    }

    public unsafe void OnDetailedBuildInfo(IntPtr parentHandle)
    {
        ((delegate* unmanaged[Stdcall]<IntPtr, IntPtr, void>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 4))((IntPtr)m_pIAboutDialogController, parentHandle);
    }

    public unsafe string GetVersionString()
    {
        // The host returns a native string pointer, and TakeString turns it into the returned
        // string.
        return GeneratedClasses.NativeObject.TakeString(((delegate* unmanaged[Stdcall]<IntPtr, IntPtr>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 5))((IntPtr)m_pIAboutDialogController));
    }

    public unsafe string GetCopyrightString()
    {
        return GeneratedClasses.NativeObject.TakeString(((delegate* unmanaged[Stdcall]<IntPtr, IntPtr>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 6))((IntPtr)m_pIAboutDialogController));
    }

    public unsafe bool IsDranetroMode()
    {
        // The host answers with an int, and any nonzero value counts as true.
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 7))((IntPtr)m_pIAboutDialogController) != 0;
    }

    public unsafe bool IsBetaMode()
    {
        return ((delegate* unmanaged[Stdcall]<IntPtr, int>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 8))((IntPtr)m_pIAboutDialogController) != 0;
    }

    public unsafe string GetOrganizationString()
    {
        return GeneratedClasses.NativeObject.TakeString(((delegate* unmanaged[Stdcall]<IntPtr, IntPtr>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 9))((IntPtr)m_pIAboutDialogController));
    }

    public unsafe LicenseType GetLicenseType()
    {
        // The enum crosses as its underlying value, so its numbers must match the host's.
        return ((delegate* unmanaged[Stdcall]<IntPtr, LicenseType>)GeneratedClasses.NativeObject.Entry(m_pIAboutDialogController, 10))((IntPtr)m_pIAboutDialogController);
    }
}

public partial class ManagedAboutDialogController
{
    /// <summary>
    /// This object takes ownership of the pointer. ReleaseNativeController releases it, so the
    /// caller must not release it as well.
    /// </summary>
    public unsafe ManagedAboutDialogController(GeneratedClasses.IAboutDialogController* native)
    {
        m_pIAboutDialogController = native;
    }

    ~ManagedAboutDialogController()
    {
        // Finalizers run on the finalizer thread, in no fixed order relative to other objects.
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIAboutDialogController;
        // Cleared before the release, so later calls see null rather than a released pointer.
        m_pIAboutDialogController = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
