/*
 * Selects how a scale is given: as a percentage, or as a target width, height or both.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.EffectVms
{
	[GenerateInteropDataObject]
	public enum ScaleType
	{
		PercentageScale,
		ScaleToWidth,
		ScaleToHeight,
		ScaleToWidthHeight
	}
}
