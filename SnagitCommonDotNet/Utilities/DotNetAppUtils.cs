/*
 * Sets up a hosting WPF application, its themes, its color picker and its UI culture, with
 * subclasses supplying the Application instance. The picker's custom colors live in a file. Local
 * edits are written to that file and the capture and editor processes are told by IPC to reload,
 * and a reload touches the picker only when the file differs from what it shows.
 */
using System;

using System.Linq;
using System.Windows;
using WPFCommonControls;
using WPFCommonControls.Themes;
using System.Windows.Media;
using static ObsaDex.DependencyInjection.Dependency;

namespace SnagitCommonDotNet.Utilities
{
    public abstract class DotNetAppUtils : IDotNetAppUtils
    {
        protected abstract Application CreateApplication();

        public void EnsureApplication()
        {   
            // Application.Setup
            Application app = CreateApplication();
            // OnExplicitShutdown keeps the application alive when its windows close; it ends only
            // through Shutdown, which OnAppExit calls.
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            app.Exit += OnAppExit;
        }
        void OnAppExit(object sender, ExitEventArgs e)
        {
            // Dispose application
            Application app = (Application) sender;
            app.Exit -= OnAppExit;
            app.Shutdown();
        }

        public void LoadThemes(int themeNum)
        {
            var themeSwitcher = ApplicationThemeSwitcher.Instance;
            themeSwitcher.IsWPFEmbedded = true;
            themeSwitcher.Load(new Uri("/SnagitCommonDotNet;component/Resources/Themes/Themes.xaml", UriKind.Relative));
            // themeNum indexes AvailableThemes, which is read after Load has brought in
            // Themes.xaml; it must be a valid index.
            themeSwitcher.CurrentTheme = themeSwitcher.AvailableThemes[themeNum];
        }

        public void InitializeColorPicker(ColorPickerMode defaultMode)
        {
            // Set up default color picker mode
            ColorPicker.SetDefaultMode(defaultMode);

            // Set up notifications for changes to custom colors so we can update on all sides
            ColorPicker.MyColorsSwatchesChanged += SerializeColorPickerMyColorsAndNotify;

            ReloadColorPickerMyColors();
        }

        public void ReloadColorPickerMyColors()
        {
            // Set up our file-serialized color collection in the color picker
            var myColors = MyColorSerialization.Instance.DeserializeFromFile();

            // SequenceEqual compares element by element in order, so a reordered palette counts as
            // changed. When the two are equal the picker is left alone, which makes the IPC reload
            // do nothing in a process whose swatches already match the file.
            if (myColors.Colors.SequenceEqual(ColorPicker.MyColorsSwatches))
            {
                return;
            }

            // SetMyColors runs synchronously on the application's dispatcher thread, so
            // Application.Current must exist when this is called.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ColorPicker.SetMyColors(myColors.Colors);
            }));
        }

        static void SerializeColorPickerMyColorsAndNotify(object sender, EventArgs eventArgs)
        {
            // Copies the current swatches into a list and writes it to the file, then notifies the
            // capture process and the editor process to reload from it.
            var myColors = new MyColors { Colors = ColorPicker.MyColorsSwatches.ToList() };
            MyColorSerialization.Instance.SerializeToFile(myColors);

            var ipcNotifier = DependencyContainer.Resolve<IIPCNotifyController>();
            ipcNotifier.SendIPCNotify(IPCNotifyProcess.processSnagItCapture, IPCNotifyWhich.ipcColorPickerReloadMyColors, String.Empty, false, false);
            ipcNotifier.SendIPCNotify(IPCNotifyProcess.processSnagItEditor, IPCNotifyWhich.ipcColorPickerReloadMyColors, String.Empty, false, false);
        }

        public void SetUICulture(string languageCode)
        {
            WPFCommonControls.Utilities.LangHelper.SetUiCulture(languageCode);
        }
    }
}
