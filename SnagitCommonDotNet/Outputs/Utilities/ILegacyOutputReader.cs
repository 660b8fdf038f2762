/*
 * Lists the ids of installed legacy outputs; without an access modifier, the interface is internal
 * to its assembly.
 */
using System.Collections.Generic;

namespace SnagitCommonDotNet.Outputs.Utilities
{
	interface ILegacyOutputReader
	{
		List<string> GetInstalledLegacyOutputIds();
	}
}
