/*
 * Modes for the color picker; InitializeColorPicker takes one of them as its default mode.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Utilities
{
	[GenerateInteropDataObject]
	public enum ColorPickerMode
	{
		Classic,
		MyColors,
		ThemeSettingColor,
		ThemeSelectingColor
	}
}
