/*
 * Declares an asynchronous contract for checking several outputs for updates and updating a single
 * output, plus a synchronous check of whether updating is possible.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SnagitCommonDotNet.Outputs.Updater
{
	public interface IOutputUpdater
	{
		Task CheckForOutputUpdatesAsync(IEnumerable<IOutputUpdateInfo> outputs);
		Task UpdateOutputAsync(IOutputUpdateInfo output);
		bool CanUpdateOutputs();
	}
}
