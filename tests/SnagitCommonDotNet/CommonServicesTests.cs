using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Microsoft.Win32;
using ObsaDex.ExtensibilityFramework.Composition;
using ObsaDex.ExtensibilityFramework.Outputs;
using SnagitCommonDotNet;
using SnagitCommonDotNet.Controls;
using SnagitCommonDotNet.FeatureSwitch;
using SnagitCommonDotNet.FileAccessing;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.Outputs.Resolver;
using SnagitCommonDotNet.Outputs.Updater;
using SnagitCommonDotNet.Outputs.Utilities;
using SnagitCommonDotNet.ProgramOutput;
using SnagitCommonDotNet.Registry;
using SnagitCommonDotNet.ShareHistory;
using SnagitCommonDotNet.Utilities;
using Xunit;

namespace Tests.SnagitCommonDotNet
{
    /// <summary>
    /// Tests here share the process-wide container and the current user's registry, so they must
    /// not overlap.
    /// </summary>
    [Collection("Container")]
    public class CommonServicesTests
    {
        [Fact]
        public void InitializeRegistersEachServiceAndSharesTheSingletons()
        {
            using (var host = new CommonTestHost())
            {
                Assert.IsType<RegistryConfigImpl>(host.Resolve<IRegistryConfig>());
                Assert.IsType<InteropManager>(host.Resolve<IFeatureSwitch>());
                Assert.IsType<SafeDirectory>(host.Resolve<IDirectory>());
                Assert.IsType<OutputIdProvider>(host.Resolve<IOutputIdProvider>());
                Assert.IsType<FileAccessor>(host.Resolve<IFileAccessor>());
                // Writing under a folder that does not exist throws rather than creating the
                // folder.
                Assert.Throws<DirectoryNotFoundException>(() => host.Resolve<IFileAccessor>().WriteAllText(Path.Combine(host.Folder, "missing", "a.txt"), "lost"));
                Assert.IsType<LegacyOutputReader>(host.Resolve<ILegacyOutputReader>());
                Assert.IsType<OutputDownloader>(host.Resolve<IOutputDownloader>());
                Assert.IsType<OutputUpdater>(host.Resolve<IOutputUpdater>());
                Assert.Same(host.Resolve<ISnagitPaths>(), host.Resolve<ISnagitPaths>());
                Assert.Same(host.Resolve<ProgramOutputManager>(), host.Resolve<ProgramOutputManager>());
                Assert.Same(host.Resolve<IFeatureResolver>(), host.Resolve<IFeatureResolver>());
                Assert.IsType<FeatureProvider>(host.Resolve<IFeatureProvider>());
                Assert.Same(host.Resolve<IFeatureProvider>(), host.Resolve<IFeatureProvider>());
                // A single instance serves both interfaces, so a change seen through one is seen
                // through the other.
                Assert.Same(host.Resolve<IOutputInstaller>(), host.Resolve<IOutputInstallerInterop>());
                Assert.IsType<DotNetShareHistory>(host.Resolve<IShareHistory>());
                Assert.Same(host.Resolve<IShareHistory>(), host.Resolve<IShareHistoryInterop>());

                // 77 is only a marker; the context must hand back whatever handle the provider
                // holds.
                host.Resolve<ParentHandleProvider>().Handle = new IntPtr(77);
                var context = host.Resolve<IOutputContext>();
                Assert.Same(context, host.Resolve<IOutputContext>());
                Assert.Equal(new IntPtr(77), context.GetParentWindowHwnd());
                Assert.EndsWith(Path.Combine("Snagit", "Preferences", "Output", "{ID}"), context.GetPreferencesDirectory("{ID}"));
            }
        }

        [Fact]
        public void SettingsReadTheirDefaultUntilSetAndAreStoredUnderTheirValueName()
        {
            using (var host = new CommonTestHost())
            {
                var registry = host.Registry;
                var key = @"Software\TechSmith\SnagIt\18";
                using (var user = Registry.CurrentUser.CreateSubKey(key))
                {
                    // Clearing the values first makes the reads below return defaults. Passing
                    // false means an absent value raises no error.
                    foreach (var name in new[] { "UIViewPosX", "QuickEffectsGalleryHeight", "OnboardingInstallSnagit" })
                        user.DeleteValue(name, false);
                }
                try
                {
                    // CaptureWindowPosX is stored under the value name "UIViewPosX", as the raw
                    // read below confirms.
                    Assert.Equal(0, registry.GetValue(IntItem.CaptureWindowPosX));
                    Assert.Equal(132, registry.GetValue(IntItem.QuickEffectsGalleryHeight));
                    Assert.True(registry.GetValue(BoolItem.OnboardingInstallSnagit));

                    registry.SetValue(IntItem.CaptureWindowPosX, 640);
                    registry.SetValue(BoolItem.OnboardingInstallSnagit, false);

                    Assert.Equal(640, registry.GetValue(IntItem.CaptureWindowPosX));
                    Assert.False(registry.GetValue(BoolItem.OnboardingInstallSnagit));
                    Assert.Equal(640, Registry.GetValue(@"HKEY_CURRENT_USER\" + key, "UIViewPosX", null));
                    // A false bool is stored as the number 0.
                    Assert.Equal(0, Registry.GetValue(@"HKEY_CURRENT_USER\" + key, "OnboardingInstallSnagit", null));
                    Assert.Equal(host.OutputFolder, registry.GetValue(StringItem.AccessoryInstallPath));
                    // The static RegistryConfig and the resolved instance read the same store.
                    Assert.Equal(host.OutputFolder, RegistryConfig.GetValue(StringItem.AccessoryInstallPath));
                    Assert.True(registry.KeyExists(RegistryKeyPath.SnagitVersion, RegistryKeyRoot.HKCU));
                    Assert.False(registry.KeyExists(RegistryKeyPath.SnagitPreviousVersion, RegistryKeyRoot.HKCU));
                }
                finally
                {
                    // Only the written values are removed, so later runs start again from their
                    // defaults.
                    using (var user = Registry.CurrentUser.CreateSubKey(key))
                    {
                        user.DeleteValue("UIViewPosX", false);
                        user.DeleteValue("OnboardingInstallSnagit", false);
                    }
                }
            }
        }

        [Fact]
        public void MachineSwitchesDefaultWhenAbsentAndTheStaticSettingsShareTheStore()
        {
            using (var host = new CommonTestHost())
            {
                // AllowOutputManager reads true and NoRegistrationDialogSupport reads false when
                // the machine value is absent.
                Assert.True(host.Registry.GetValue(BoolItem.AllowOutputManager));
                Assert.False(host.Registry.GetValue(BoolItem.NoRegistrationDialogSupport));
                RegistryConfig.SetValue(BoolItem.DefaultOutputsInstalled, true);
                Assert.True(host.Registry.GetValue(BoolItem.DefaultOutputsInstalled));
                host.Registry.SetValue(BoolItem.DefaultOutputsInstalled, false);
                Assert.False(RegistryConfig.GetValue(BoolItem.DefaultOutputsInstalled));
            }
        }

        [Fact]
        public void TheOutputFolderIsTheVersionedOneUnlessTheRegistryNamesAnother()
        {
            using (var host = new CommonTestHost())
            {
                var paths = host.Resolve<ISnagitPaths>();
                Assert.Equal(host.OutputFolder, paths.OutputInstallDirectory);

                // An empty AccessoryInstallPath falls back to the versioned folder: root\18, with
                // root\17 as the previous one.
                host.Registry.SetValue(StringItem.AccessoryInstallPath, string.Empty);
                Assert.Equal(Path.Combine(paths.OutputInstallRootDirectory, "18"), paths.OutputInstallDirectory);
                Assert.Equal(Path.Combine(paths.OutputInstallRootDirectory, "17"), paths.PreviousOutputInstallDirectory);
                Assert.Equal(Path.Combine(paths.AppDataLocalSnagitDirectory, "Outputs"), paths.OutputInstallRootDirectory);
                Assert.EndsWith(Path.Combine("ObsaDex", "Snagit"), paths.AppDataLocalSnagitDirectory);
            }
        }

        [Fact]
        public void FeatureSwitchesAnswerFromTheControllersTheHostHandsOver()
        {
            using (var host = new CommonTestHost())
            {
                var updates = 0;
                EventHandler counter = (sender, e) => updates++;
                // The event is static; it is unhooked in finally so other tests never count toward
                // this one.
                InteropManager.FeatureSwitchesUpdated += counter;
                try
                {
                    var featureSwitch = host.Resolve<IFeatureSwitch>();
                    featureSwitch.SetFsController(host);
                    featureSwitch.SetIdentityFsController(host);
                    // The host answers WebAssemblyEnabled with true, IsExemplarInpaintEnabled with
                    // false and IsRegistered with true.
                    host.Resolve<IFeatureSwitch>().OnFeatureSwitchesUpdated();

                    Assert.True(InteropManager.IsFeatureEnabled(FeatureSwitchConstants.FEATURE_WEB_ASSEMBLY));
                    Assert.False(InteropManager.IsFeatureEnabled(FeatureSwitchConstants.FEATURE_MAGIC_WAND));
                    Assert.False(InteropManager.IsFeatureEnabled(FeatureSwitchConstants.FEATURE_TOOL_THEMING));
                    Assert.True(InteropManager.IsRegistered);
                    // Handing over the controllers raises nothing; the single update call raises
                    // the event exactly once.
                    Assert.Equal(1, updates);
                }
                finally
                {
                    InteropManager.FeatureSwitchesUpdated -= counter;
                }
            }
        }

        [Fact]
        public void RedirectCommandsReachTheHostsRedirect()
        {
            using (var host = new CommonTestHost())
            {
                ((ICommand)new RedirectExtension(Redirects.TSSupport).ProvideValue(null)).Execute(null);
                ((ICommand)new HelpRedirectExtension { Target = Redirects.HelpDelay }.ProvideValue(null)).Execute(null);

                // Each target reaches the host as its redirect string: TSSupport as "tssupport",
                // HelpDelay as "HELP_DELAY".
                Assert.Equal(new[] { "redirect tssupport", "help HELP_DELAY" }, host.Calls);
            }
        }

        [Fact]
        public void AnMruListMovesAnItemToTheFrontAndDropsTheOldestPastItsSize()
        {
            // The size of 3 drops "Verdana" at construction. The comparer ignores case.
            var recent = new ObservableMruList<string>(new[] { "Arial", "Calibri", "Consolas", "Verdana" }, 3, StringComparer.OrdinalIgnoreCase);
            Assert.Equal(new[] { "Arial", "Calibri", "Consolas" }, recent);

            // "consolas" matches the stored "Consolas", which moves to the front, giving Consolas,
            // Arial, Calibri. Adding "Tahoma" then pushes out Calibri, the oldest.
            recent.Add("consolas");
            recent.Add("Tahoma");
            Assert.Equal(new[] { "Tahoma", "Consolas", "Arial" }, recent);
            Assert.True(recent.Remove("ARIAL"));
            Assert.Equal(new[] { "Tahoma", "Consolas" }, recent);

            // Add inserts at the front, so the initializer yields b, a, and re-adding "a" moves it
            // back without a duplicate. The default comparer is case-sensitive.
            var unbounded = new ObservableMruList<string> { "a", "b" };
            unbounded.Add("a");
            Assert.Equal(new[] { "a", "b" }, unbounded);
            Assert.False(unbounded.Contains("A"));
        }

        [Fact]
        public void SortReordersTheCollectionInPlaceByMoves()
        {
            var items = new ObservableCollection<string> { "25234", "{X}", "25235", "25231" };
            var moves = 0;
            items.CollectionChanged += (sender, e) => moves++;

            // "{X}" is keyed as int.MaxValue so it sorts last; int.Parse would throw on it.
            items.Sort(id => id.StartsWith("{") ? int.MaxValue : int.Parse(id));

            Assert.Equal(new[] { "25231", "25234", "25235", "{X}" }, items);
            // The sort raises CollectionChanged, so it reorders the existing collection rather
            // than building a new one.
            Assert.True(moves > 0);
        }
    }
}
