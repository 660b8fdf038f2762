/*
 * Chooses between a perspective transform and a shear transform; Perspective is value 0.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.EffectVms
{
	[GenerateInteropDataObject]
	public enum PerspectiveType
	{
		Perspective,
		Shear
	}
}
