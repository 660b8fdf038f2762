/*
 * Supplies the app's local and roaming data folders, the output install folders (root, current,
 * previous, legacy and default) and the presets XML path.
 */
namespace SnagitCommonDotNet.Utilities
{
	public interface ISnagitPaths
	{
		string AppDataLocalSnagitDirectory { get; }
		string AppDataRoamingSnagitDirectory { get; }
		string OutputInstallRootDirectory { get; }
		string PreviousOutputInstallDirectory { get; }
		string OutputInstallDirectory { get; }
		string LegacyOutputInstallDirectory { get; }
		string DefaultOutputsDirectory { get; }
		string PresetsXmlFilePath { get; }
	}
}
