/*
 * Declares the Direct3D 9 object interface for COM interop, so managed code can list adapters and
 * display modes, read device capabilities and create a device. The method order must match the
 * native vtable, because calls are dispatched by slot position rather than by name. With
 * PreserveSig set, each call returns the native result code instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Selection.UI
{
    /// <summary>
    /// InterfaceIsIUnknown makes the first declared method map to the slot right after the three
    /// IUnknown methods.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [SuppressUnmanagedCodeSecurity]
    [Guid("81BDCBCA-64D4-426d-AE8D-AD0147F4275C")]
    public interface IDirect3D9
    {
        [PreserveSig][SuppressUnmanagedCodeSecurity] int RegisterSoftwareDevice([In, Out] IntPtr pInitializeFunction);
        [PreserveSig][SuppressUnmanagedCodeSecurity] int GetAdapterCount();
        [PreserveSig][SuppressUnmanagedCodeSecurity] int GetAdapterIdentifier(uint Adapter, uint Flags, IntPtr pIdentifier);
        [PreserveSig][SuppressUnmanagedCodeSecurity] uint GetAdapterModeCount(uint Adapter, D3DFORMAT Format);
        [PreserveSig][SuppressUnmanagedCodeSecurity] int EnumAdapterModes(uint Adapter, D3DFORMAT Format, uint Mode, out D3DDISPLAYMODE pMode);
        [PreserveSig][SuppressUnmanagedCodeSecurity] int GetAdapterDisplayMode(uint Adapter, out D3DDISPLAYMODE pMode);
        /// <summary>
        /// These parameterless declarations still occupy their vtable slots, which keeps
        /// GetDeviceCaps and the methods after it at the right offsets.
        /// </summary>
        [PreserveSig] int CheckDeviceType();
        [PreserveSig] int CheckDeviceFormat();
        [PreserveSig] int CheckDeviceMultiSampleType();
        [PreserveSig] int CheckDepthStencilMatch();
        [PreserveSig] int CheckDeviceFormatConversion();
        [PreserveSig] void GetDeviceCaps(uint Adapter, D3DDEVTYPE DeviceType, ref D3DCAPS9 caps);
        [PreserveSig][SuppressUnmanagedCodeSecurity] IntPtr GetAdapterMonitor(uint Adapter);
        [PreserveSig][SuppressUnmanagedCodeSecurity] int CreateDevice(int Adapter, D3DDEVTYPE DeviceType, IntPtr hFocusWindow, CreateFlags BehaviorFlags, IntPtr pPresentationParameters, out IntPtr ppReturnedDeviceInterface);
    }
}
