// The generated half of the wrappers: the native objects the host passes, and how to call them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace GeneratedClasses
{
    /// <summary>The host's IAboutDialogController: a pointer to its table of entries.</summary>
    public unsafe struct IAboutDialogController
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's IAppUtilsController: a pointer to its table of entries.</summary>
    public unsafe struct IAppUtilsController
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's IFeatureSwitchController: a pointer to its table of entries.</summary>
    public unsafe struct IFeatureSwitchController
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's IIPCNotifyController: a pointer to its table of entries.</summary>
    public unsafe struct IIPCNotifyController
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's IIdentityController: a pointer to its table of entries.</summary>
    public unsafe struct IIdentityController
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's IImportController: a pointer to its table of entries.</summary>
    public unsafe struct IImportController
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's IOutputController: a pointer to its table of entries.</summary>
    public unsafe struct IOutputController
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's IBuiltInOutputHandler: a pointer to its table of entries.</summary>
    public unsafe struct IBuiltInOutputHandler
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's IProgramOutputManagerController: a pointer to its table of entries.</summary>
    public unsafe struct IProgramOutputManagerController
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's IRedirect: a pointer to its table of entries.</summary>
    public unsafe struct IRedirect
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>The host's ITrackerbirdController: a pointer to its table of entries.</summary>
    public unsafe struct ITrackerbirdController
    {
        public IntPtr* lpVtbl;
    }

    /// <summary>
    /// Calls into a native object. Each entry of its table is a stdcall function that takes the
    /// object first; entry 0 releases the object, then comes one entry per interface member in
    /// declaration order. Strings are UTF-16, a returned one allocated with CoTaskMemAlloc; bools
    /// are 4-byte; a string list is an array of strings and its count.
    /// </summary>
    internal static unsafe class NativeObject
    {
        public static IntPtr Entry(void* native, int index)
        {
            return (*(IntPtr**)native)[index];
        }

        public static void Release(void* native)
        {
            if (native != null)
            {
                ((delegate* unmanaged[Stdcall]<IntPtr, void>)Entry(native, 0))((IntPtr)native);
            }
        }

        public static string TakeString(IntPtr text)
        {
            var value = Marshal.PtrToStringUni(text);
            Marshal.FreeCoTaskMem(text);
            return value;
        }

        /// <summary>A container without values crosses as an empty list.</summary>
        public static IntPtr[] StringsOf(List<string> values)
        {
            return (values ?? new List<string>()).Select(Marshal.StringToCoTaskMemUni).ToArray();
        }

        public static void Free(IntPtr[] strings)
        {
            foreach (var text in strings)
            {
                Marshal.FreeCoTaskMem(text);
            }
        }
    }
}
