/*
 * Bit flags for document share kinds: Image 1 | Video 2 gives 3, which is the
 * ImageAndVideoShareType value.
 */
using System;
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
	[GenerateInteropDataObject]
	[Flags]
	public enum DocumentShareType
	{
		NoShareType = 0,
		ImageShareType = 1,
		VideoShareType = 2,
		ImageAndVideoShareType = ImageShareType | VideoShareType,
		AnimatedImageShareType = 4,
		MultiFileShareType = 8
	}
}
