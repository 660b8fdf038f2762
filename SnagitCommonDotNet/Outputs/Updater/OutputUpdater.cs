/*
 * Compares a downloaded manifest with the installed outputs and then updates those outputs one at
 * a time. CheckForOutputUpdatesAsync must run first: it records each output's latest version, its
 * update state and its package URL. UpdateOutputAsync can install only outputs whose URL that
 * check stored. An update downloads the package and hands it to the installer. The installer's
 * completion event then marks the output pending restart and deletes the downloaded file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SnagitCommonDotNet.Outputs.Utilities;
using SnagitCommonDotNet.Registry;
using SnagitCommonDotNet.Utilities;
using SnagitCommonDotNetRes;

namespace SnagitCommonDotNet.Outputs.Updater
{
    internal class OutputUpdater : IOutputUpdater
    {
        private readonly IOutputInstaller _outputInstaller;
        private readonly IRegistryConfig _registry;
        private readonly IAppUtilsController _appUtils;
        private readonly IOutputDownloader _downloader;
        /// <summary>
        /// Package URLs keyed by output id and filled from the manifest. A later check overwrites
        /// an id's entry, while ids missing from a newer manifest keep their earlier entry, because
        /// the dictionary is never cleared.
        /// </summary>
        private readonly Dictionary<string, string> _latestPackageFileLocations = new Dictionary<string, string>();

        public OutputUpdater(IOutputInstaller outputInstaller, IRegistryConfig registry, IAppUtilsController appUtils, IOutputDownloader downloader)
        {
            _outputInstaller = outputInstaller;
            _registry = registry;
            _appUtils = appUtils;
            _downloader = downloader;
        }
        public async Task CheckForOutputUpdatesAsync(IEnumerable<IOutputUpdateInfo> outputs)
        {
            // When the server cannot be reached, the downloader returns an empty string, which the
            // parser rejects as XML, so no output state changes.
            var manifest = await _downloader.DownloadOutputManifestXmlAsync();
            UpdateOutputUpdateInfo(manifest, outputs);
        }

        public async Task UpdateOutputAsync(IOutputUpdateInfo output)
        {
            // Returns silently when updates are blocked, showing no message and leaving the
            // output's state as it was.
            if (!CanUpdateOutputs())
            {
                return;
            }

            if (_latestPackageFileLocations.ContainsKey(output.Id))
            {
                try
                {
                    output.CurrentUpdateState = UpdateState.InProgress;
                    var packageUrl = _latestPackageFileLocations[output.Id];
                    var packageFile = await _downloader.DownloadOutputPackageAsync(packageUrl);
                    if (!string.IsNullOrEmpty(packageFile))
                    {
                        // The handler is declared before it is assigned so the lambda can refer to
                        // itself. It removes itself on the first completion, so only this output
                        // is marked and only this package file is deleted.
                        EventHandler updateFinishedHandler = null;
                        updateFinishedHandler = (s, a) =>
                        {
                            output.CurrentUpdateState = UpdateState.PendingRestart;
                            _outputInstaller.InstallationComplete -= updateFinishedHandler;
                            File.Delete(packageFile);
                        };
                        _outputInstaller.InstallationComplete += updateFinishedHandler;
                        // Returns with the state still InProgress; only the completion handler
                        // moves it to PendingRestart.
                        _outputInstaller.InstallOutput(packageFile, false);
                        return;
                    }
                }
                catch
                {
                }
            }

            // Reached when the id has no stored URL, when the download returns no file, or when
            // anything inside the try throws. The state is then set to Available whatever it was
            // before.
            MessageBox.Show(Resources.OutputUpdateError, Resources.OutputUpdateErrorTitle);
            output.CurrentUpdateState = UpdateState.Available;
        }

        /// <summary>
        /// All three checks must be false. Either registry flag being set, or an active beta,
        /// blocks updates.
        /// </summary>
        public bool CanUpdateOutputs()
        {
            var isAutoUpdateDisabled = _registry.GetValue(BoolItem.NoAutoUpdateSupport);
            var isLectoraMode = _registry.GetValue(BoolItem.LectoraMode);
            var isBetaActive = _appUtils.IsBetaActive();

            return !isAutoUpdateDisabled && !isLectoraMode && !isBetaActive;
        }

        private void UpdateOutputUpdateInfo(string manifest, IEnumerable<IOutputUpdateInfo> outputs)
        {
            OutputManifestParser manifestParser;

            // Malformed manifest XML leaves every output unchanged; only XmlException is caught
            // here.
            try
            {
                manifestParser = new OutputManifestParser(manifest);
            }
            catch (System.Xml.XmlException)
            {
                return;
            }

            var manifestEntries = manifestParser.GetManifestEntries();
            foreach (var entry in manifestEntries)
            {
                // Manifest entries with no matching installed output are skipped, and their URLs
                // are not stored.
                var output = outputs.FirstOrDefault(x => x.Id == entry.Id);
                if (output != null)
                {
                    output.LatestAvailableVersion = entry.Version;
                    // Example: a current version of 1.2.0 against a manifest version of 1.3.0
                    // gives Available; an equal or older manifest version gives NotAvailable.
                    output.CurrentUpdateState = output.CurrentVersion < output.LatestAvailableVersion ? UpdateState.Available : UpdateState.NotAvailable;
                    _latestPackageFileLocations[entry.Id] = entry.PackageUrl;
                }
            }
        }
    }
}
