using System.Threading.Tasks;
using TechSmith.ExtensibilityFramework.Outputs;

namespace SnagitCommonDotNet.Outputs
{
	/// <summary>
	/// Runs an output asynchronously with cancellation and forced cleanup.
	/// </summary>
	public interface IOutputter
	{
		void CancelOutput();
		Task OutputAsync(TechSmithOutput output, DocumentInfo docInfo);
        void ForceCleanupAfterOutput();
	}
}
