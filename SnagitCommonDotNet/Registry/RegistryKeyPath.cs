/*
 * Key paths held in Description attributes. Each ends with a backslash, and the last two differ
 * only in their final segment.
 */
using System.ComponentModel;
using CodeGeneration;

namespace SnagitCommonDotNet.Registry
{
	[GenerateInteropDataObject]
	public enum RegistryKeyPath
	{
		[Description(@"Software\TechSmith\")]
		TechSmithRoot,
		[Description(@"Software\TechSmith\SnagIt\")]
		SnagitRoot,
		[Description(@"Software\TechSmith\SnagIt\13\")]
		SnagitPreviousVersion,
		[Description(@"Software\TechSmith\SnagIt\18\")]
		SnagitVersion
	};
}
