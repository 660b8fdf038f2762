using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using ObsaDex.ExtensibilityFramework.Composition;
using ObsaDex.ExtensibilityFramework.Outputs;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.Outputs.Resolver;
using SnagitCommonDotNet.Outputs.Updater;
using SnagitCommonDotNet.Outputs.Utilities;
using SnagitCommonDotNet.Registry;
using SnagitCommonDotNet.Utilities;
using Xunit;

namespace Tests.SnagitCommonDotNet
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never share the
    /// host's container, registry or folders at the same time.
    /// </summary>
    [Collection("Container")]
    public class OutputsTests
    {
        /// <summary>
        /// Settable properties let the test read back the state and version that the updater
        /// writes.
        /// </summary>
        private class UpdateInfo : IOutputUpdateInfo
        {
            public string Id { get; set; }
            public Version CurrentVersion { get; set; }
            public Version LatestAvailableVersion { get; set; }
            public UpdateState CurrentUpdateState { get; set; }
        }

        private static string Manifest(params string[] entries) => "<outputs>" + string.Concat(entries) + "</outputs>";

        /// <summary>
        /// Values go into the XML unescaped, so ids, versions and files must not contain quotes,
        /// angle brackets or ampersands.
        /// </summary>
        private static string Entry(string id, string version, string file) => $"<output id=\"{id}\"><version>{version}</version><file>{file}</file></output>";

        [Fact]
        public void PendingDeletesAndInstallsAreDoneAtStartUpAndUninstallRemovesTheFolders()
        {
            using (var host = new CommonTestHost())
            {
                var installer = host.Resolve<IOutputInstallerInterop>();
                var installed = Path.Combine(host.OutputFolder, "{A}");
                var deleted = Path.Combine(host.OutputFolder, "{B}");
                var pending = Path.Combine(host.OutputFolder, "PendingInstall", "{A}");
                Directory.CreateDirectory(installed);
                File.WriteAllText(Path.Combine(installed, "old.dll"), "old");
                Directory.CreateDirectory(deleted);
                // An empty marker is enough to have the whole folder deleted.
                File.WriteAllText(Path.Combine(deleted, "pending.delete"), "");
                Directory.CreateDirectory(pending);
                File.WriteAllText(Path.Combine(pending, "new.dll"), "new");
                File.WriteAllText(Path.Combine(pending, "pending.install"), "");

                installer.DoPendingOutputOperations();

                // The installed folder is replaced rather than merged: old.dll is gone and the
                // pending.install marker does not come along.
                Assert.Equal(new[] { "new.dll" }, Directory.GetFiles(installed).Select(Path.GetFileName));
                Assert.False(Directory.Exists(deleted));
                Assert.False(Directory.Exists(Path.Combine(host.OutputFolder, "PendingInstall")));

                // A move that fails at start-up is done at the next one.
                var blocked = Path.Combine(host.OutputFolder, "PendingInstall", "{C}");
                Directory.CreateDirectory(blocked);
                File.WriteAllText(Path.Combine(blocked, "pending.install"), "");
                // A file named {C} blocks the move of the pending folder to that path.
                File.WriteAllText(Path.Combine(host.OutputFolder, "{C}"), "in the way");
                installer.DoPendingOutputOperations();
                File.Delete(Path.Combine(host.OutputFolder, "{C}"));
                installer.DoPendingOutputOperations();
                // The folder now exists, and the marker was not copied in.
                Assert.Empty(Directory.GetFiles(Path.Combine(host.OutputFolder, "{C}")));

                installer.UninstallOutputs();
                // Uninstall removes the whole output folder, not just the plug-in folders in it.
                Assert.False(Directory.Exists(host.OutputFolder));
            }
        }

        /// <summary>Installs the test plug-in and has the installer load it, as the host does at start-up.</summary>
        private static ObsaDexOutput LoadTestPlugin(CommonTestHost host)
        {
            TestPlugin.Build(Path.Combine(host.OutputFolder, TestPlugin.Id));
            var resolved = new ManualResetEventSlim();
            OutputsResolvedEventArgs args = null;
            // Subscribe before loading, or an event raised early would be missed; the handler may
            // run on another thread, hence the event object.
            host.Resolve<IFeatureResolver>().OutputsResolved += (sender, e) => { args = e; resolved.Set(); };

            host.Resolve<IOutputInstallerInterop>().LoadInstalledOutput(TestPlugin.Id);

            // The bound turns a lost event into a failure instead of a hung run.
            Assert.True(resolved.Wait(TimeSpan.FromSeconds(20)));
            return Assert.Single(args.Outputs);
        }

        [Fact]
        public void AnInstalledOutputIsResolvedFromItsFolderIntoTheFeatureProvider()
        {
            using (var host = new CommonTestHost())
            {
                var output = LoadTestPlugin(host);
                Assert.Equal(TestPlugin.Id, output.Id);
                Assert.Equal("Test Output", output.Name);
                Assert.Same(output, host.Resolve<IFeatureProvider>().GetModules<ObsaDexOutput>().Single());
                // Of Png, Jpg and Mp4, the image filter drops Mp4, and Jpg gives two extensions:
                // .png, .jpg, .jpeg.
                Assert.Equal(new[] { ".png", ".jpg", ".jpeg" }, output.SupportedFileFormats.Where(f => f.IsOfType(FileFormatType.Image)).SelectMany(f => f.GetExtensions()));
            }
        }

        [Fact]
        public void AResolvedOutputAsksForItsContextAndGetsTheHostsWindowAndItsPreferencesFolder()
        {
            using (var host = new CommonTestHost())
            {
                // The test plug-in echoes the window handle as its message, so 42 comes back as
                // "42".
                host.Resolve<ParentHandleProvider>().Handle = new IntPtr(42);

                // An empty file list and a null listener are enough, because the test plug-in uses
                // neither.
                var result = LoadTestPlugin(host).TryOutput(new List<FileMetadata>(), null, CancellationToken.None).Single();

                Assert.Equal("42", result.Message);
                // The preferences folder is AppDataRoaming Snagit, then Preferences, Output and
                // the plug-in id.
                Assert.Equal(Path.Combine(host.Resolve<ISnagitPaths>().AppDataRoamingSnagitDirectory, "Preferences", "Output", TestPlugin.Id), result.OutputLocation);
            }
        }

        [Fact]
        public void ABrokenAssemblyBesideAPluginIsLeftOut()
        {
            using (var host = new CommonTestHost())
            {
                var folder = Path.Combine(host.OutputFolder, "mixed");
                TestPlugin.Build(folder);
                // A .dll file that is not an assembly must not stop the real plug-in beside it
                // from resolving.
                File.WriteAllText(Path.Combine(folder, "broken.dll"), "not an assembly");

                Assert.Equal(TestPlugin.Id, Assert.IsAssignableFrom<ObsaDexOutput>(Assert.Single(new MefWrapper().ResolveFeaturesInDirectory(folder))).Id);
            }
        }

        [Fact]
        public void TheMetadataReaderFindsTheIdAndMainDllOfACompatiblePlugin()
        {
            using (var host = new CommonTestHost())
            {
                var good = Path.Combine(host.Folder, "good");
                var dll = TestPlugin.Build(good);
                var reader = new OutputMetadataReader(good);

                Assert.Equal(TestPlugin.Id, reader.GetOutputId());
                Assert.Equal(dll, reader.GetMainOutputDllPath());

                var old = Path.Combine(host.Folder, "old");
                TestPlugin.Build(old, architectureVersion: "0.9.0.0");
                Assert.Throws<IncompatibleOutputException>(() => new OutputMetadataReader(old));

                var noOutput = Path.Combine(host.Folder, "none");
                TestPlugin.Build(noOutput, withOutput: false);
                // Without an output type the constructor succeeds; only the id and main dll
                // lookups throw.
                var withoutOutput = new OutputMetadataReader(noOutput);
                Assert.Throws<InvalidOutputException>(() => withoutOutput.GetOutputId());
                Assert.Throws<InvalidOutputException>(() => withoutOutput.GetMainOutputDllPath());

                var empty = Path.Combine(host.Folder, "empty");
                Directory.CreateDirectory(empty);
                // A folder with no assembly fails already in the constructor.
                Assert.Throws<InvalidOutputException>(() => new OutputMetadataReader(empty));
            }
        }

        [Fact]
        public void TheManifestParserKeepsTheGoodEntriesAndSkipsTheBadOnes()
        {
            // {B} has an unparseable version, the third entry has no id and {C} has no version;
            // {D} is kept even though its file is not a URL.
            var parser = new OutputManifestParser(Manifest(
                Entry("{A}", "1.2.3", "http://127.0.0.1/a.tscplugin"),
                Entry("{B}", "not a version", "http://127.0.0.1/b.tscplugin"),
                "<output><version>1.0</version><file>x</file></output>",
                "<output id=\"{C}\"><file>c</file></output>",
                Entry("{D}", "2.0", "d")));

            var entries = parser.GetManifestEntries().ToList();

            Assert.Equal(new[] { "{A}", "{D}" }, entries.Select(e => e.Id));
            Assert.Equal(new Version(1, 2, 3), entries[0].Version);
            Assert.Equal("http://127.0.0.1/a.tscplugin", entries[0].PackageUrl);
            // Malformed XML throws from the constructor, before any entries are asked for.
            Assert.Throws<System.Xml.XmlException>(() => new OutputManifestParser("<outputs>"));
        }

        [Fact]
        public void TheLegacyReaderListsTheIdsOfPackagesItCanRead()
        {
            using (var host = new CommonTestHost())
            {
                var paths = host.Resolve<ISnagitPaths>();
                var reader = host.Resolve<ILegacyOutputReader>();
                var legacy = paths.LegacyOutputInstallDirectory;
                // The legacy folder is a real one on this machine, so whether it existed is
                // recorded in order to restore it.
                var existed = Directory.Exists(legacy);
                if (!existed)
                    Assert.Empty(reader.GetInstalledLegacyOutputIds());
                // The prefix keeps these folders apart from real legacy packages.
                var folders = new[] { "good", "bad", "none" }.Select(name => Path.Combine(legacy, "common-tests-" + name)).ToArray();
                try
                {
                    foreach (var folder in folders)
                        Directory.CreateDirectory(folder);
                    File.WriteAllText(Path.Combine(folders[0], "Package.xml"), "<package><component id=\"{LEGACY}\" /></package>");
                    // A truncated Package.xml, and the "none" folder with no Package.xml at all,
                    // must add no id, not even an empty one.
                    File.WriteAllText(Path.Combine(folders[1], "Package.xml"), "<package><component");

                    Assert.Contains("{LEGACY}", reader.GetInstalledLegacyOutputIds());
                    Assert.DoesNotContain(string.Empty, reader.GetInstalledLegacyOutputIds());
                }
                finally
                {
                    foreach (var folder in folders)
                        Directory.Delete(folder, true);
                    // Only a folder this test created is removed.
                    if (!existed)
                        Directory.Delete(legacy);
                }
            }
        }

        [Fact]
        public void AnUpdateCheckMarksTheOutputsTheManifestHasNewerVersionsOf()
        {
            using (var host = new CommonTestHost())
            using (var server = new HttpListener())
            {
                // A random port lowers the chance of a clash with a port already in use, but
                // cannot rule it out.
                var port = new Random().Next(20000, 40000);
                host.ManifestUrl = $"http://127.0.0.1:{port}/manifest.xml";
                server.Prefixes.Add($"http://127.0.0.1:{port}/");
                server.Start();
                // Only one request is served, which is all a single update check needs.
                server.BeginGetContext(result =>
                {
                    var context = server.EndGetContext(result);
                    var body = Encoding.UTF8.GetBytes(Manifest(Entry("{NEW}", "2.0", "http://127.0.0.1/new.tscplugin"), Entry("{SAME}", "1.0", "same")));
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }, null);
                // {NEW} is at 1.5 against 2.0 in the manifest, so it becomes Available; {SAME}
                // matches, so NotAvailable; {OTHER} is absent, so it stays None.
                var outputs = new[]
                {
                    new UpdateInfo { Id = "{NEW}", CurrentVersion = new Version(1, 5) },
                    new UpdateInfo { Id = "{SAME}", CurrentVersion = new Version(1, 0) },
                    new UpdateInfo { Id = "{OTHER}", CurrentVersion = new Version(1, 0) },
                };

                host.Resolve<IOutputUpdater>().CheckForOutputUpdatesAsync(outputs).Wait(TimeSpan.FromSeconds(20));

                Assert.Equal(UpdateState.Available, outputs[0].CurrentUpdateState);
                Assert.Equal(new Version(2, 0), outputs[0].LatestAvailableVersion);
                Assert.Equal(UpdateState.NotAvailable, outputs[1].CurrentUpdateState);
                Assert.Equal(UpdateState.None, outputs[2].CurrentUpdateState);
            }
        }

        [Fact]
        public void OutputsCanBeUpdatedOnlyWithoutBetaLectoraModeOrAutoUpdateSwitchedOff()
        {
            using (var host = new CommonTestHost())
            {
                var updater = host.Resolve<IOutputUpdater>();
                Assert.True(updater.CanUpdateOutputs());
                host.BetaActive = true;
                Assert.False(updater.CanUpdateOutputs());
                host.BetaActive = false;
                // Reset in finally so that a failing assert cannot leave Lectora mode switched on.
                host.Registry.SetValue(BoolItem.LectoraMode, true);
                try
                {
                    Assert.False(updater.CanUpdateOutputs());
                }
                finally
                {
                    host.Registry.SetValue(BoolItem.LectoraMode, false);
                }
            }
        }
    }
}
