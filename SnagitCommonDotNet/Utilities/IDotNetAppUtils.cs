/*
 * Sets up the .NET side: the application, the UI culture, the themes, and the color picker with
 * its My Colors list.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Utilities
{
    [GenerateInteropInterface]
    public interface IDotNetAppUtils
    {
        void EnsureApplication();
        void SetUICulture(string languageCode);
		void LoadThemes(int themeNum);
		void InitializeColorPicker(ColorPickerMode defaultMode);
		void ReloadColorPickerMyColors();
    }
}
