/*
 * Installs, defers and removes output packages, which are .tscplugin zip archives, in the output
 * install directory. InstallOutput adds a package to a queue, and a background thread takes items
 * off it one at a time. Each item is unzipped into a shared temp folder, its main DLL's signature
 * is checked, and its id is read to pick an install folder. If that folder already exists and
 * overwriting isn't forced, the package is parked under PendingInstall with a marker file, and the
 * old folder gets a delete marker. A later DoPendingOutputOperations call carries out both steps.
 * The default-output and legacy migrations each run once, guarded by registry flags.
 */
using SnagitCommonDotNet.Outputs.Dialogs;
using SnagitCommonDotNet.Outputs.Resolver;
using SnagitCommonDotNet.Outputs.Utilities;
using SnagitCommonDotNet.Registry;
using SnagitCommonDotNet.Utilities;
using SnagitCommonDotNetRes;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml;
using ObsaDex.ExtensibilityFramework.Composition;
using Resources = SnagitCommonDotNetRes.Resources;

namespace SnagitCommonDotNet.Outputs
{
    internal class OutputInstaller : IOutputInstaller, IOutputInstallerInterop
    {
        public event EventHandler InstallationComplete;

        /// <summary>
        /// A folder that holds a file with this name is removed recursively by
        /// DoPendingDeleteOperations.
        /// </summary>
        private const string PendingDeleteMarker = "pending.delete";
        /// <summary>
        /// A folder under PendingInstall that holds a file with this name is moved into the install
        /// directory by DoPendingInstallOperations.
        /// </summary>
        private const string PendingInstallMarker = "pending.install";
        public const string PackageExtension = ".tscplugin";
        public const string PendingInstallDirectoryName = "PendingInstall";
        /// <summary>
        /// This is OutputInstallDirectory\PendingInstall, computed once in the constructor.
        /// </summary>
        private readonly string _pendingInstallDirectory;
        private readonly IOutputController _controller;
        private readonly IFeatureResolver _resolver;
        private readonly IFeatureProvider _featureProvider;
        private readonly ParentHandleProvider _parentHandleProvider;
        private readonly IDirectory _directory;
        private readonly ISnagitPaths _snagitPaths;
        private readonly ILegacyOutputReader _legacyOutputReader;
        private readonly IOutputDownloader _downloader;

        /// <summary>
        /// Guards both _queuedOutputs and _installationThread, and the Shown values of the queued
        /// items are changed under it too.
        /// </summary>
        private readonly object _queueLock = new object();
        private readonly Queue<OutputInstallParameters> _queuedOutputs = new Queue<OutputInstallParameters>();
        /// <summary>
        /// Holds either null or the worker started by QueueOutputInstallation, and the worker sets
        /// it back to null when it finds the queue empty.
        /// </summary>
        private Thread _installationThread;

        public OutputInstaller(IOutputController controller,
                               IFeatureResolver resolver,
                               IFeatureProvider featureProvider,
                               ParentHandleProvider parentHandleProvider,
                               IDirectory directory,
                               ISnagitPaths snagitPaths,
                               ILegacyOutputReader legacyOutputReader,
                               IOutputDownloader downloader)
        {
            _controller = controller;
            _resolver = resolver;
            _featureProvider = featureProvider;
            _parentHandleProvider = parentHandleProvider;
            _directory = directory;
            _snagitPaths = snagitPaths;
            _legacyOutputReader = legacyOutputReader;
            _downloader = downloader;

            _pendingInstallDirectory = Path.Combine(_snagitPaths.OutputInstallDirectory, PendingInstallDirectoryName);
        }

        /// <summary>
        /// The extension comparison is exact and case-sensitive, so "a.TSCPLUGIN" takes the error
        /// branch. Packages queued from here never force an overwrite, so an already installed id
        /// is deferred to the next run.
        /// </summary>
        public void InstallOutput(string packageFilePath, bool showUI)
        {
            // Presumably, this is the right spot to make sure this is actually an output by
            // checking package extension. I tried without the Extension check and it breaks some other
            // things (like tscLib tests that have designateInput).
            if (Path.GetExtension(packageFilePath) == PackageExtension)
            {
                QueueOutputInstallation(packageFilePath, false, showUI);
            }
            else if (showUI)
            {
                MessageBox.Show(Resources.OutputInstallErrorOldPlugin, Resources.OutputInstallErrorTitle);
            }
        }

        private void QueueOutputInstallation(string packageFilePath, bool forceInstallOverExisting, bool showUI)
        {
            lock (_queueLock)
            {
                _queuedOutputs.Enqueue(new OutputInstallParameters(packageFilePath, forceInstallOverExisting, showUI));

                // Checked under the lock: the worker lets go of _installationThread under it when it finds the queue empty.
                if (_installationThread == null || !_installationThread.IsAlive)
                {
                    _installationThread = new Thread(InstallQueuedOutputs);
                    _installationThread.Start();   // Runs the DoOutputInstallation over and over until we don't have any more in the queue.   
                }
            }
        }

        /// <summary>
        /// Takes one item per call and then calls itself again, so draining N items goes N+1 calls
        /// deep on the same thread. Only the call that owns _installationThread clears it, so a
        /// drain started on the UI thread by PromptToRestartSnagit leaves the worker's reference
        /// alone.
        /// </summary>
        private void InstallQueuedOutputs()
        {
            OutputInstallParameters param = null;
            lock (_queueLock)
            {
                if (_queuedOutputs.Any())
                {
                    param = _queuedOutputs.Dequeue();
                }
                else if (_installationThread == Thread.CurrentThread)
                {
                    _installationThread = null;
                }
            }

            if (param != null)
            {
                DoOutputInstallation(param.FilePath, param.OverwriteExisting, param.ShowUI);
                // Raised after every dequeued item whatever the outcome, because
                // DoOutputInstallation reports no result; it fires on whichever thread ran the
                // item.
                InstallationComplete?.Invoke(this, EventArgs.Empty);
                // Now that we've handled it, if anything is semi-permanently queued at this point,
                // let's call this again to spawn a thread and finish it all.
                InstallQueuedOutputs();   
            }
        }

        /// <summary>
        /// Relative paths are resolved against the process's current directory. Every failure path
        /// returns quietly when showUI is false; otherwise it shows a message box.
        /// </summary>
        private void DoOutputInstallation(string packageFilePath, bool forceInstallOverExisting, bool showUI)
        {
            if (!Path.IsPathRooted(packageFilePath))
            {
                packageFilePath = Path.GetFullPath(packageFilePath);
            }

            if (!UnzipPackageIntoTemp(packageFilePath, out string unzippedPackage))
            {
                if (showUI)
                {
                    MessageBox.Show(Resources.OutputInstallErrorInvalid, Resources.OutputInstallErrorTitle);
                }

                return;
            }

            string outputId;
            try
            {
                var metadataReader = new OutputMetadataReader(unzippedPackage);
                // When the signature check fails, silent mode deletes the temp folder and stops.
                // With UI, the user is asked, and answering No returns with the temp folder left
                // in place; the next UnzipPackageIntoTemp clears it first.
                if (!_controller.VerifySignature(metadataReader.GetMainOutputDllPath()))
                {
                    if (!showUI)
                    {
                        _directory.DeleteIfExists(unzippedPackage);
                        return;
                    }

                    string packageFileName = Path.GetFileName(packageFilePath);
                    if (MessageBox.Show(string.Format(Resources.OutputInstallErrorNotSigned, packageFileName), string.Format(Resources.OutputInstallErrorNotSignedTitle, packageFileName), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // The id is read only after the signature passed or the user accepted an unsigned
                // package.
                outputId = metadataReader.GetOutputId();
            }
            catch (InvalidOutputException)
            {
                _directory.DeleteIfExists(unzippedPackage);
                if (showUI)
                {
                    MessageBox.Show(Resources.OutputInstallErrorInvalid, Resources.OutputInstallErrorTitle);
                }

                return;
            }
            catch (IncompatibleOutputException)
            {
                _directory.DeleteIfExists(unzippedPackage);
                if (showUI)
                {
                    MessageBox.Show(Resources.OutputInstallErrorIncompatible, Resources.OutputInstallErrorTitle);
                }

                return;
            }

            // There are three cases: the folder exists and overwrite is forced, so it is deleted
            // and installed now; the folder exists without force, so the install is deferred to
            // the next run; or there is no folder, so it is installed now.
            var outputInstallDir = Path.Combine(_snagitPaths.OutputInstallDirectory, outputId);
            if (_directory.Exists(outputInstallDir))
            {
                if (forceInstallOverExisting)
                {
                    _directory.DeleteIfExists(outputInstallDir);
                    InstallOutputNow(unzippedPackage, outputId, outputInstallDir, showUI);
                }
                else
                {
                    InstallOutputOnNextRun(unzippedPackage, outputId, outputInstallDir, showUI);
                }
            }
            else
            {
                InstallOutputNow(unzippedPackage, outputId, outputInstallDir, showUI);
            }
        }

        /// <summary>
        /// The &amp;&amp; chain stops at the first step that fails. The marker is written only
        /// after the unzipped folder has been moved under PendingInstall, so a half-moved package
        /// is never picked up.
        /// </summary>
        private void InstallOutputOnNextRun(string unzippedPackage, string outputId, string oldOutputInstallDir, bool showUI)
        {
            string pendingInstallDir = Path.Combine(_pendingInstallDirectory, outputId);

            if (_directory.CreateDirectoryIfItDoesntExists(_pendingInstallDirectory) &&
                _directory.DeleteIfExists(pendingInstallDir) &&
                _directory.Move(unzippedPackage, pendingInstallDir))
            {
                // File.Create returns an open stream, and closing it at once releases the handle
                // so the folder can be moved later.
                File.Create(Path.Combine(pendingInstallDir, PendingInstallMarker)).Close();

                // The old folder is marked for deletion as well. At the next pending pass, deletes
                // run before installs.
                UninstallOutputOnNextRun(oldOutputInstallDir);

                if (showUI)
                {
                    PromptToRestartSnagit(outputId);
                }
            }
            else if (showUI)
            {
                ShowInstallPermissionsError();
            }
        }

        /// <summary>
        /// When the dialog returns true, any remaining queued items are silenced and drained right
        /// here, synchronously, before the restart is attempted.
        /// </summary>
        private void PromptToRestartSnagit(string outputId)
        {
            UtilityMethods.CallOnUIThread(() =>
            {
                var dialog = new OutputInstalledDialog(_featureProvider.GetModules<ObsaDex.ExtensibilityFramework.Outputs.ObsaDexOutput>().FirstOrDefault(x => x.Id == outputId), true);
                bool? result = dialog.ShowDialog(_parentHandleProvider.Handle);
                if (result == true)
                {
                    lock (_queueLock)
                    {
                        // If somehow there are any queued, just don't bother to show those.
                        _queuedOutputs.ToList().ForEach(x => x.ShowUI = false);
                    }

                    // The worker thread may be draining the queue at the same time, but each item
                    // is dequeued under _queueLock, so no item is taken twice.
                    InstallQueuedOutputs();
                    _controller.TryToRestartSnagit();
                }
            }, true);
        }

        /// <summary>
        /// If the move fails, nothing is resolved and the controller isn't notified.
        /// </summary>
        private void InstallOutputNow(string unzippedPackage, string outputId, string outputInstallDir, bool showUI)
        {
            if (_directory.Move(unzippedPackage, outputInstallDir))
            {
                // Hook up to this extra event if we are showing UI.
                if (showUI)
                {
                    // The subscription has to come before ResolveFeaturesInDirectory so that the
                    // event raised while resolving is caught. OnOutputsResolved unsubscribes
                    // itself after one call.
                    _resolver.OutputsResolved += OnOutputsResolved;
                }

                _resolver.ResolveFeaturesInDirectory(outputInstallDir);
                _controller.NotifyOutputInstalled(outputId);
            }
            else if (showUI)
            {
                ShowInstallPermissionsError();
            }
        }

        /// <summary>
        /// Resolves whatever is in OutputInstallDirectory\outputId, without checking that the
        /// folder exists.
        /// </summary>
        public void LoadInstalledOutput(string outputId)
        {
            string outputDir = Path.Combine(_snagitPaths.OutputInstallDirectory, outputId);
            _resolver.ResolveFeaturesInDirectory(outputDir);
        }

        /// <summary>
        /// Deletes run first. If either step throws an IO or access exception, the remaining work
        /// is skipped, but the marker files stay, so the next call retries.
        /// </summary>
        public void DoPendingOutputOperations()
        {
            try
            {
                DoPendingDeleteOperations();
                DoPendingInstallOperations();
            }
            catch (IOException)
            {
                // Someone must be currently using the Output directory,
                // which is fine. We'll get to it next time everything
                // gets released.
            }
            catch (UnauthorizedAccessException)
            {
                // The same as above
            }
        }

        /// <summary>
        /// Copies the previous version's output folder, if there is one, and then force-installs
        /// every default package without UI, replacing any existing copy.
        /// </summary>
        public void InstallDefaultOutputs()
        {
            if (RegistryConfig.GetValue(BoolItem.DefaultOutputsInstalled))
            {
                return;
            }

            try
            {
                var prevOutputsDir = _snagitPaths.PreviousOutputInstallDirectory;
                if (_directory.Exists(prevOutputsDir))
                {
                    _directory.Copy(prevOutputsDir, _snagitPaths.OutputInstallDirectory);
                }

                var defaultsDir = new DirectoryInfo(_snagitPaths.DefaultOutputsDirectory);
                // Only the top level of the defaults directory is searched, for files ending in
                // .tscplugin.
                foreach (FileInfo file in defaultsDir.GetFiles($"*{PackageExtension}"))
                {
                    try
                    {
                        // Pass showUI = false, becuase we want to silently blow away any existing outputs.
                        DoOutputInstallation(file.FullName, true, false);
                    }
                    catch
                    {
                        // If one output doesn't install, try to keep going.
                    }
                }
            }
            catch
            {
                // if installing fails, don't worry about it
                // this is just a safety net during outputs transition
            }

            // The flag is set even when some or all installs failed, so this runs only once.
            RegistryConfig.SetValue(BoolItem.DefaultOutputsInstalled, true);
        }

        /// <summary>
        /// Finds legacy output ids that have no folder in the install directory, looks each one up
        /// in the downloaded manifest, and downloads and installs it silently. The .Result calls
        /// block the current thread until the downloads finish.
        /// </summary>
        public void UpdateLegacyOutputs()
        {
            if (RegistryConfig.GetValue(BoolItem.LegacyOutputsUpdated))
            {
                return;
            }

            // Get a list of all legacy production output ids
            List<string> installedProductionLegacyOutputIds = _legacyOutputReader.GetInstalledLegacyOutputIds();

            IEnumerable<string> installedModernOutputsIds = _directory.GetDirectories(_snagitPaths.OutputInstallDirectory).Select(x => new DirectoryInfo(x).Name);
            // This is lazy: the Contains check runs against the directory names fetched on the
            // line above, once for each legacy id as the loop enumerates it.
            IEnumerable<string> productionLegacyOutputIdsThatNeedToBeInstalled = installedProductionLegacyOutputIds.Where(id => !installedModernOutputsIds.Contains(id));

            string manifestXmlString = _downloader.DownloadOutputManifestXmlAsync().Result; // Not host aware.

            // This try-catch handles the case where the manifest doesn't return anything.
            try
            {
                var manifestParser = new OutputManifestParser(manifestXmlString);
                IEnumerable<OutputManifestEntry> outputManifestEntries = manifestParser.GetManifestEntries();
                foreach (string idOfOutputToUpdate in productionLegacyOutputIdsThatNeedToBeInstalled)
                {
                    // If the manifest lists an id more than once, the first entry is used.
                    if (outputManifestEntries.Any(x => x.Id == idOfOutputToUpdate))
                    {
                        OutputManifestEntry outputToInstall = outputManifestEntries.First(x => x.Id == idOfOutputToUpdate);
                        string tscPackagePath = _downloader.DownloadOutputPackageAsync(outputToInstall.PackageUrl).Result;
                        // A null or empty path from the downloader skips that id without an error.
                        if (!string.IsNullOrEmpty(tscPackagePath))
                        {
                            // The install isn't forced, so if a folder for the id appeared in the
                            // meantime, the install is deferred to the next run.
                            DoOutputInstallation(tscPackagePath, false, false);
                        }
                    }
                }
            }
            catch (XmlException)
            {
                // Just leave the rest of this method.
            }

            // The flag is reached after success or after an XmlException. Any other exception
            // propagates before this line, leaving the flag unset so the update runs again next
            // time.
            RegistryConfig.SetValue(BoolItem.LegacyOutputsUpdated, true);
        }

        // Used by the unistaller.
        public void UninstallOutputs()
        {
            _directory.DeleteIfExists(_snagitPaths.OutputInstallDirectory);

            // Clean up folder permissions...
            // We only set a few folder permissions in the filesystem, and only on Programfiles and Common AppData.
            // Windows Installer won't recognize our FolderPermissions elements since it doens't own the folder.
            // So if we ever get to the point where the only thing left is the permissions we made, let's clean them out.
            var outputRootDir = _snagitPaths.OutputInstallRootDirectory;
            // Only subdirectories are counted, so loose files in the root don't stop it from being
            // deleted.
            if (!_directory.GetDirectories(outputRootDir).Any())
            {
                _directory.DeleteIfExists(outputRootDir);
            }
        }

        /// <summary>
        /// A loaded output is only marked for deletion on the next run, and a folder with no loaded
        /// output is deleted right away. The result is false only when the UI dialog is closed
        /// without choosing an uninstall option; every other path returns true.
        /// </summary>
        public bool UninstallOutput(string id, bool showUI)
        {
            // The ?. lets a null module list count as "not loaded", which goes to the immediate
            // delete.
            var output = _featureProvider.GetModules<ObsaDex.ExtensibilityFramework.Outputs.ObsaDexOutput>()?
                                         .FirstOrDefault(x => x.Id == id);
            string outputInstallFolder = Path.Combine(_snagitPaths.OutputInstallDirectory, id);
            if (output != null)
            {
                if (showUI)
                {
                    var dialog = new UninstallOutputDialog(output.Name);
                    dialog.ShowDialog();

                    if (dialog.Result == UninstallOutputDialogResult.UninstallAndRestart)
                    {
                        UninstallOutputOnNextRun(outputInstallFolder);
                        _controller.TryToRestartSnagit();
                        return true;
                    }
                    else if (dialog.Result == UninstallOutputDialogResult.Uninstall)
                    {
                        UninstallOutputOnNextRun(outputInstallFolder);
                        return true;
                    }

                    return false;
                }
                else
                {
                    UninstallOutputOnNextRun(outputInstallFolder);
                }
            }
            else
            {
                _directory.DeleteIfExists(outputInstallFolder);
            }

            return true;
        }

        public void ShowInstallPermissionsError()
        {
            MessageBox.Show(Resources.OutputInstallErrorFolderPermissions, Resources.OutputInstallErrorTitle);
        }

        /// <summary>
        /// ShowUI is settable so that PromptToRestartSnagit can silence items that are already
        /// queued.
        /// </summary>
        private class OutputInstallParameters
        {
            public OutputInstallParameters(string filePath, bool overwriteExisting, bool showUI)
            {
                FilePath = filePath;
                OverwriteExisting = overwriteExisting;
                ShowUI = showUI;
            }

            public string FilePath { get; }
            public bool OverwriteExisting { get; }
            public bool ShowUI { get; set; }
        }

        /// <summary>
        /// Writes an empty marker file into outputDir. File.Create throws if the directory doesn't
        /// exist.
        /// </summary>
        private static void UninstallOutputOnNextRun(string outputDir)
        {
            File.Create(Path.Combine(outputDir, PendingDeleteMarker)).Close();
        }

        private void DoPendingDeleteOperations()
        {
            // if there's left over "[pending|delete]" files we need to delete those folders
            var installDir = new DirectoryInfo(_snagitPaths.OutputInstallDirectory);
            // Only direct subfolders of the install directory are checked; each marked one is
            // deleted with all of its contents.
            foreach (DirectoryInfo dir in installDir.GetDirectories())
            {
                if (dir.GetFiles(PendingDeleteMarker).Length > 0)
                {
                    dir.Delete(true);
                }
            }
        }

        /// <summary>
        /// For each marked folder, any installed folder of the same name is deleted and then
        /// replaced. Afterwards the whole PendingInstall root is removed, including subfolders that
        /// had no marker.
        /// </summary>
        private void DoPendingInstallOperations()
        {
            if (!_directory.Exists(_pendingInstallDirectory))
            {
                return;
            }

            var pendingInstallRootDir = new DirectoryInfo(_pendingInstallDirectory);
            foreach (DirectoryInfo pendingInstallDir in pendingInstallRootDir.GetDirectories())
            {
                FileInfo[] pendingFiles = pendingInstallDir.GetFiles(PendingInstallMarker);
                if (pendingFiles.Length > 0)
                {
                    // move the whole directory to the output install location, then remove the "[pending]" file,
                    // so a move that fails is tried again next time
                    string outputInstallDir = Path.Combine(_snagitPaths.OutputInstallDirectory, pendingInstallDir.Name);
                    _directory.DeleteIfExists(outputInstallDir);
                    // DirectoryInfo.MoveTo updates the instance to its new path, so the next line
                    // removes the marker from the installed folder and not from the old pending
                    // location.
                    pendingInstallDir.MoveTo(outputInstallDir);
                    Array.ForEach(pendingInstallDir.GetFiles(PendingInstallMarker), x => x.Delete());
                }
            }

            pendingInstallRootDir.Delete(true);
        }

        /// <summary>
        /// Shows the install dialog for the first resolved output, and First throws if the list is
        /// empty. It then detaches, so later resolves show no dialog.
        /// </summary>
        private void OnOutputsResolved(object sender, OutputsResolvedEventArgs args)
        {
            UtilityMethods.CallOnUIThread(() =>
            {
                var dialog = new OutputInstalledDialog(args.Outputs.First(), false);
                dialog.ShowDialog(_parentHandleProvider.Handle);
            }, true);

            _resolver.OutputsResolved -= OnOutputsResolved;
        }

        /// <summary>
        /// Always uses the same folder, TscOutputTemp under the user's temp path. The folder is
        /// cleared first because ExtractToDirectory fails if files are already there. Any
        /// extraction exception, such as a missing file or a corrupt zip, becomes false.
        /// </summary>
        private bool UnzipPackageIntoTemp(string packageFilePath, out string unzippedPackage)
        {
            unzippedPackage = Path.Combine(Path.GetTempPath(), "TscOutputTemp");
            _directory.DeleteIfExists(unzippedPackage);

            try
            {
                ZipFile.ExtractToDirectory(packageFilePath, unzippedPackage);
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
