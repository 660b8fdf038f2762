/*
 * Activates a built-in output chosen by its string id.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
	[GenerateInteropController]
	public interface IBuiltInOutputHandler
	{
		void ActivateBuiltInOutput(string id);
	}
}
