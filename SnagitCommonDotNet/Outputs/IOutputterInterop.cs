/*
 * Starts an asynchronous output of a document by id, and can force cleanup afterwards.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
	[GenerateInteropInterface]
	public interface IOutputterInterop
	{
		void OutputAsync(string id, DocumentInfo docInfo);
        void ForceCleanupAfterOutput();
	}
}
