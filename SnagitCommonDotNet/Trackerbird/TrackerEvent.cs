/*
 * Usage events paired with a TrackerGroup, with None as 0. The _0, _1_2 and _3_N suffixes name
 * three count ranges of one measure.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Trackerbird
{
	[GenerateInteropDataObject]
	public enum TrackerEvent
	{
		None,
		ThemeUsedDefaultStyle,
		ThemeUsedCustomStyle,
		ThemeSwitchedToolTheme,
		ThemeImportedToolTheme,
		ThemeExportedToolTheme,
		WebcamToggles_0,
		WebcamToggles_1_2,
		WebcamToggles_3_N,
		VideoPauses_0,
		VideoPauses_1_2,
		VideoPauses_3_N,
		SwitchedCaptureTab,
		OcrWholeImage,
		OcrSelection,
		InAppMessageOff,
		InAppMessageHelp,
		InAppMessageAll,
	}
}
