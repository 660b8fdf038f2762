/*
 * The groups a TrackerEvent falls under; None is 0 and the default.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Trackerbird
{
	[GenerateInteropDataObject]
	public enum TrackerGroup
	{
		None,
		Editor,
		Video,
		Capture,
		Onboarding,
	}
}
