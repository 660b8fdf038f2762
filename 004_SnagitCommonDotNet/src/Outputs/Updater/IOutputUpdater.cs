using System.Collections.Generic;

namespace SnagitCommonDotNet.Outputs.Updater
{
	public interface IOutputUpdater
	{
		void CheckForOutputUpdatesAsync(IEnumerable<IOutputUpdateInfo> outputs);
		void UpdateOutputAsync(IOutputUpdateInfo output);
		bool CanUpdateOutputs();
	}
}
