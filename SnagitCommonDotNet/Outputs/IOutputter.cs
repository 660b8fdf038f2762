/*
 * Contract for sending a document to an output, reporting its progress, cancelling it and forcing
 * file cleanup.
 */
using System.Threading.Tasks;

namespace SnagitCommonDotNet.Outputs
{
	public interface IOutputter
	{
		Task OutputAsync(ObsaDex.ExtensibilityFramework.Outputs.ObsaDexOutput output, DocumentInfo docInfo);
		void ForceCleanupAfterOutput();
		void ReportOutputProgress(int progress, int fileIdx);
		void CancelOutput();
	}
}
