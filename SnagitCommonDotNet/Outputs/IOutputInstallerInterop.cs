/*
 * Installs, loads, updates and uninstalls outputs. Both showUI flags choose whether UI is shown,
 * and only UninstallOutput returns a result.
 */
using CodeGeneration;

namespace SnagitCommonDotNet.Outputs
{
	[GenerateInteropInterface]
	public interface IOutputInstallerInterop
	{
		void InstallOutput(string packageFilePath, bool showUI);
		void LoadInstalledOutput(string outputId);
		void DoPendingOutputOperations();
		void InstallDefaultOutputs();
		void UpdateLegacyOutputs();
		void UninstallOutputs();
		bool UninstallOutput(string id, bool showUI);
		void ShowInstallPermissionsError();
	}
}
