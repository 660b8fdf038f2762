/*
 * Launches a redirect or a help redirect from a string, each returning a bool.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Utilities
{
	[GenerateInteropController]
	public interface IRedirect
	{
		bool LaunchRedirect(string redirect);
		bool LaunchHelpRedirect(string redirect);
	}
}
