using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Example
{
    /// <summary>
    /// The host's native controllers: each an object whose first word points at a table of stdcall
    /// functions, entry 0 releasing it, then one entry per member of its interface.
    /// </summary>
    internal static unsafe class NativeControllers
    {
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void Call(IntPtr self);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void OfHandle(IntPtr self, IntPtr handle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void OfString(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string text);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public delegate bool Answer(IntPtr self);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public delegate bool AnswerTo(IntPtr self, [MarshalAs(UnmanagedType.LPWStr)] string text);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public delegate string Text(IntPtr self);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int Number(IntPtr self);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void Notify(IntPtr self, int process, int which, [MarshalAs(UnmanagedType.LPWStr)] string data, int startProcess, int wait);

        /// <summary>The delegates stay alive as long as the host: the native objects point at them.</summary>
        private static readonly List<Delegate> Entries = new List<Delegate>();

        /// <summary>
        /// Builds a native object for interface T. Member i lands at table entry i + 1, after the
        /// release entry, so the members must come in the interface's declaration order. The table
        /// and the object come from AllocHGlobal and are never freed here.
        /// </summary>
        public static T* Create<T>(params Delegate[] members) where T : unmanaged
        {
            Entries.Add(new Call(self => Console.WriteLine("host: controller released")));
            Entries.AddRange(members);
            var table = (IntPtr*)Marshal.AllocHGlobal(IntPtr.Size * (members.Length + 1));
            for (var i = 0; i <= members.Length; i++)
                table[i] = Marshal.GetFunctionPointerForDelegate(Entries[Entries.Count - members.Length - 1 + i]);
            var native = (IntPtr*)Marshal.AllocHGlobal(IntPtr.Size);
            *native = (IntPtr)table;
            return (T*)native;
        }

        public static Call Says(string what) => self => Console.WriteLine("host: " + what);

        public static OfString SaysWith(string what) => (self, text) => Console.WriteLine("host: " + what + " " + text);
    }
}
