/*
 * Names the edge styles; default(EdgeType) is Torn, because NoEdge is the last member.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.EffectVms
{
	[GenerateInteropDataObject]
	public enum EdgeType
	{
		Torn,
		Wave,
		Saw,
		Sharktooth,
		Fade,
		Bevel,
		NoEdge
	}
}
