/*
 * Kinds of image effect. EffectNone comes first, so it is value 0 and the default, and inserting a
 * member renumbers every later one.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.EffectVms
{
	[GenerateInteropDataObject]
	public enum EffectType
	{
		EffectNone,
		EffectFilter,
		EffectBorder, 
		EffectShadow, 
		EffectCaption,
		EffectColorReplacement,
		EffectScale,
		EffectEdge,
		EffectTrim,
		EffectColorAdjustment,
		EffectRotation,
		EffectWatermark,
		EffectPerspectiveShear,
		EffectPageCurl,
		EffectSpotlightMagnify,
		EffectImageResolution
	}
}
