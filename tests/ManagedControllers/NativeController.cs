using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Tests.ManagedControllers
{
    /// <summary>
    /// Plays the host's native controller: an object whose first word points at a table of
    /// function pointers, entry 0 releasing it and then one entry per member.
    /// </summary>
    internal sealed class NativeController : IDisposable
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void Call(IntPtr self);

        /// <summary>
        /// This list holds the delegates so the GC doesn't collect them while native code holds
        /// pointers from GetFunctionPointerForDelegate.
        /// </summary>
        private readonly List<Delegate> _entries = new List<Delegate>();
        private readonly IntPtr _table;
        private IDisposable _wrapper;
        public readonly IntPtr Object;
        public int Releases;

        public NativeController(params Delegate[] members)
        {
            // Entry 0 only counts releases; memory is freed in Dispose, so a release never leaves
            // later calls pointing at freed memory.
            _entries.Add(new Call(self => Releases++));
            _entries.AddRange(members);
            _table = Marshal.AllocHGlobal(IntPtr.Size * _entries.Count);
            for (var i = 0; i < _entries.Count; i++)
                Marshal.WriteIntPtr(_table, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(_entries[i]));
            // The object is one pointer-sized word holding the table address, so its first word
            // points to its function table.
            Object = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(Object, _table);
        }

        public unsafe T* As<T>() where T : unmanaged => (T*)Object;

        /// <summary>The wrapper around this object, disposed before the object is freed.</summary>
        public TWrapper Wrap<TWrapper>(TWrapper wrapper) where TWrapper : IDisposable
        {
            // Only one wrapper is kept. A second Wrap replaces the first, which is then never
            // disposed here.
            _wrapper = wrapper;
            return wrapper;
        }

        public void Dispose()
        {
            // The wrapper goes first because its release calls entry 0 through the object and
            // table freed below.
            _wrapper?.Dispose();
            Marshal.FreeHGlobal(Object);
            Marshal.FreeHGlobal(_table);
        }

        /// <summary>
        /// UnmanagedType.Bool is the 4-byte Win32 BOOL.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public delegate bool BoolAnswer(IntPtr self);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public delegate bool BoolOfString(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string text);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public delegate string StringAnswer(IntPtr self);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void OfString(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string text);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void OfHandle(IntPtr self, IntPtr handle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int IntAnswer(IntPtr self);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void OfTwoInts(IntPtr self, int first, int second);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void OfTwoIntsAndDouble(IntPtr self, int first, int second, double number);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void IpcNotify(IntPtr self, int process, int which, [MarshalAs(UnmanagedType.LPWStr)] string data, int startProcess, int wait);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void Import(IntPtr self, IntPtr paths, int pathCount, IntPtr names, int nameCount, [MarshalAs(UnmanagedType.LPWStr)] string importerId);

        /// <summary>Reads an array of UTF-16 string pointers.</summary>
        public static string[] Strings(IntPtr array, int count)
        {
            // A count of 0 gives an empty array without reading the pointer.
            var strings = new string[count];
            for (var i = 0; i < count; i++)
                strings[i] = Marshal.PtrToStringUni(Marshal.ReadIntPtr(array, i * IntPtr.Size));
            return strings;
        }
    }
}
