/*
 * Exposes opening the about window with only a native parent handle; AboutDialogViewModel
 * implements it.
 */
using System;
using WPFCommonViewModel.Command;
using System.Windows;
using System.Windows.Interop;
using CodeGeneration;
using WPFCommonViewModel.ViewModel;

namespace SnagitCommonDotNet.About
{
    [GenerateInteropInterface]
    public interface IAboutDialog
    {
        void ShowAboutDialog(IntPtr parentHandle);
    }
}
