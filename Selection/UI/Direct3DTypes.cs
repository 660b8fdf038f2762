/*
 * Declares managed copies of a few Direct3D 9 enums and structures so they can cross into native
 * calls; each field and value must match the native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace Selection.UI
{
    public enum D3DFORMAT
    {
        D3DFMT_UNKNOWN = 0,
        D3DFMT_X8R8G8B8 = 22,
    }

    /// <summary>
    /// Sequential layout keeps the native field order: four 4-byte fields, 16 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct D3DDISPLAYMODE
    {
        public uint Width;
        public uint Height;
        public uint RefreshRate;
        public D3DFORMAT Format;
    }

    public enum D3DDEVTYPE
    {
        D3DDEVTYPE_HAL = 1,
        D3DDEVTYPE_REF = 2,
        D3DDEVTYPE_SW = 3,
        D3DDEVTYPE_NULLREF = 4,
    }

    /// <summary>
    /// The device caps: only the leading fields are named; Size covers the whole structure that
    /// GetDeviceCaps fills.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 304)]
    public struct D3DCAPS9
    {
        public D3DDEVTYPE DeviceType;
        public uint AdapterOrdinal;
    }

    /// <summary>
    /// Values are bit flags and combine with OR, e.g. HardwareVertexProcessing | Multithreaded
    /// gives 0x44.
    /// </summary>
    [Flags]
    public enum CreateFlags
    {
        FpuPreserve = 0x2,
        Multithreaded = 0x4,
        SoftwareVertexProcessing = 0x20,
        HardwareVertexProcessing = 0x40,
    }
}
