/*
 * Two toaster contracts: a managed one taking a BitmapSource and a view-output callback, and an
 * interop one taking an icon handle and no callback.
 */
using System;
using System.Windows.Media.Imaging;
using CodeGeneration;

namespace SnagitCommonDotNet
{
    public interface IToaster
    {
        void ShowToaster(string title, string body, BitmapSource icon, string clipboardStr, Action viewOutputAction);
    }


    [GenerateInteropInterface]
    public interface IToasterInterop
    {
        void ShowToaster(string title, string body, IntPtr iconHandle, string clipboardStr);
    }


}
