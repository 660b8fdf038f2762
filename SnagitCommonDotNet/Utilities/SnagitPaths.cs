/*
 * Builds the app's folder and file paths under ObsaDex\Snagit from the Windows per-user local and
 * roaming app-data folders and the machine-wide common app-data folder. Each property is
 * recomputed on every read, so a registry or version change shows up on the next access.
 */
using SnagitCommonDotNet.Registry;
using System;
using System.IO;

namespace SnagitCommonDotNet.Utilities
{
    internal class SnagitPaths : ISnagitPaths
    {
        private static string AppDataLocalObsaDexDirectory =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ObsaDex");

        private static string AppDataRoamingObsaDexDirectory =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObsaDex");

        public string AppDataLocalSnagitDirectory =>
            Path.Combine(AppDataLocalObsaDexDirectory, "Snagit");

        public string AppDataRoamingSnagitDirectory =>
            Path.Combine(AppDataRoamingObsaDexDirectory, "Snagit");

        public string OutputInstallRootDirectory => Path.Combine(AppDataLocalSnagitDirectory, "Outputs");

        public string PreviousOutputInstallDirectory
        {
            get
            {
                // CurrMajor must parse as an integer; if it is "14", the result is Outputs\13
                // under the local Snagit folder.
                var version = int.Parse(SnagitVersionConstants.CurrMajor) - 1;
                return Path.Combine(OutputInstallRootDirectory, $"{version}");
            }
        }

        public string OutputInstallDirectory
        {
            get
            {
                var defaultPath = Path.Combine(OutputInstallRootDirectory, SnagitVersionConstants.CurrMajor);
                // A non-empty registry value replaces the versioned default outright; an empty or
                // null value keeps Outputs\<major>.
                var registryPath = RegistryConfig.GetValue(StringItem.AccessoryInstallPath);
                if (!string.IsNullOrEmpty(registryPath))
                {
                    defaultPath = registryPath;
                }
                return defaultPath;
            }
        }

        public string LegacyOutputInstallDirectory => Path.Combine(AppDataLocalSnagitDirectory, "Accessories");

        public string DefaultOutputsDirectory
        {
            get
            {
                // Machine-wide path keyed by major version, e.g.
                // CommonApplicationData\ObsaDex\Snagit 14\DefaultOutputs when CurrMajor is "14".
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "ObsaDex", $"Snagit {SnagitVersionConstants.CurrMajor}", "DefaultOutputs");
            }
        }

        public string PresetsXmlFilePath => Path.Combine(AppDataLocalSnagitDirectory, Constants.PresetsXmlFileName);
    }
}
