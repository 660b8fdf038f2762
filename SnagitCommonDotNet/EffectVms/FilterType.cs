/*
 * Image filter kinds, numbered by position from Soften at 0.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.EffectVms
{
	[GenerateInteropDataObject]
	public enum FilterType
	{
		Soften,
		Sharpen,
		Opacity,
		Monochrome,
		Grayscale,
		Invert
	}
}
