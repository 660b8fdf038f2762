// The generated half of ManagedImportController: calls forwarded to the host's IImportController.
using System;
using SnagitCommonDotNet.Outputs;

public partial class ManagedImportControllerBase
{
    public unsafe void ImportComplete(StringListContainer filePaths, StringListContainer fileNames, string importerId)
    {
        // Both lists are converted before the call. The finally frees both arrays, even when the
        // host call throws.
        var filePathsStrings = GeneratedClasses.NativeObject.StringsOf(filePaths.Values);
        var fileNamesStrings = GeneratedClasses.NativeObject.StringsOf(fileNames.Values);
        try
        {
            // Each array crosses with its length. An empty array pins as a null pointer, so the
            // host must go by the count.
            fixed (IntPtr* filePathsNative = filePathsStrings)
            fixed (IntPtr* fileNamesNative = fileNamesStrings)
            fixed (char* importerIdNative = importerId)
            {
                ((delegate* unmanaged[Stdcall]<IntPtr, IntPtr*, int, IntPtr*, int, char*, void>)GeneratedClasses.NativeObject.Entry(m_pIImportController, 1))((IntPtr)m_pIImportController, filePathsNative, filePathsStrings.Length, fileNamesNative, fileNamesStrings.Length, importerIdNative);
            }
        }
        finally
        {
            GeneratedClasses.NativeObject.Free(filePathsStrings);
            GeneratedClasses.NativeObject.Free(fileNamesStrings);
        }
    }
}

public partial class ManagedImportController
{
    public unsafe ManagedImportController(GeneratedClasses.IImportController* native)
    {
        // Takes ownership of the pointer, which ReleaseNativeController releases once.
        m_pIImportController = native;
    }

    ~ManagedImportController()
    {
        ReleaseOnFinalize();
    }

    /// <summary>
    /// Releases the native object once; later calls do nothing.
    /// </summary>
    private unsafe void ReleaseNativeController()
    {
        var native = m_pIImportController;
        // Cleared first, so a second call sees null instead of the released pointer.
        m_pIImportController = null;
        GeneratedClasses.NativeObject.Release(native);
    }
}
