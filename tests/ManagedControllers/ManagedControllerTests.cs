using System;
using System.Collections.Generic;
using SnagitCommonDotNet.About;
using SnagitCommonDotNet.FeatureSwitch;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.ProgramOutput;
using SnagitCommonDotNet.Trackerbird;
using SnagitCommonDotNet.Utilities;
using Xunit;
using static Tests.ManagedControllers.NativeController;

namespace Tests.ManagedControllers
{
    /// <summary>
    /// This is unsafe because NativeController.As hands out typed pointers to the native object.
    /// </summary>
    public unsafe class ManagedControllerTests
    {
        /// <summary>
        /// Host-side effects are recorded in call order, so one assert checks that each member
        /// reached its own entry and in sequence.
        /// </summary>
        private readonly List<string> _calls = new List<string>();

        [Fact]
        public void StringsAndBoolsCrossToTheHostAndBack()
        {
            // Delegates go in the generated interface's member order, after the release entry
            // NativeController adds at 0. A swap would route a call to the wrong member.
            using (var output = new NativeController(
                new BoolAnswer(self => true), new BoolAnswer(self => false),
                new OfString((self, id) => _calls.Add("installed " + id)), new Call(self => _calls.Add("restart")),
                new StringAnswer(self => "https://example.invalid/manifest-é.xml"), new OfString((self, id) => _calls.Add("track " + id)),
                new BoolOfString((self, path) => path.EndsWith(".dll"))))
            using (var redirect = new NativeController(new BoolOfString((self, r) => r == "tssupport"), new BoolOfString((self, r) => r.StartsWith("HELP_"))))
            using (var program = new NativeController(new BoolOfString((self, exe) => exe == "paint.exe")))
            using (var appUtils = new NativeController(new BoolAnswer(self => true), new BoolAnswer(self => false), new BoolAnswer(self => true)))
            using (var switches = new NativeController(new BoolAnswer(self => false), new BoolAnswer(self => true)))
            using (var identity = new NativeController(new BoolAnswer(self => true)))
            using (var builtIn = new NativeController(new OfString((self, id) => _calls.Add("activate " + id))))
            {
                // Wrap makes NativeController.Dispose dispose the wrapper before freeing the
                // object the wrapper points at.
                IOutputController outputs = output.Wrap(new ManagedOutputController(output.As<GeneratedClasses.IOutputController>()));
                Assert.True(outputs.PrepareScreencast());
                Assert.False(outputs.PrepareRelay());
                outputs.NotifyOutputInstalled("{ID}");
                outputs.TryToRestartSnagit();
                Assert.Equal("https://example.invalid/manifest-é.xml", outputs.GetOutputManifestUrl());
                outputs.TrackOutput("25231");
                Assert.True(outputs.VerifySignature(@"C:\out\output.dll"));
                Assert.False(outputs.VerifySignature(@"C:\out\output.exe"));

                IRedirect redirects = redirect.Wrap(new ManagedRedirect(redirect.As<GeneratedClasses.IRedirect>()));
                Assert.True(redirects.LaunchRedirect("tssupport"));
                // Both redirects take a string but use separate entries: "HELP_DELAY" is refused
                // by the first and accepted by the second.
                Assert.False(redirects.LaunchRedirect("HELP_DELAY"));
                Assert.True(redirects.LaunchHelpRedirect("HELP_DELAY"));

                Assert.True(((IProgramOutputManagerController)program.Wrap(new ManagedProgramOutputManagerController(program.As<GeneratedClasses.IProgramOutputManagerController>()))).ProgramExists("paint.exe"));
                IAppUtilsController utils = appUtils.Wrap(new ManagedAppUtilsController(appUtils.As<GeneratedClasses.IAppUtilsController>()));
                Assert.Equal(new[] { true, false, true }, new[] { utils.IsBetaActive(), utils.AllowRegistrationDialog(), utils.AllowAutoUpdateSupport() });
                IFeatureSwitchController featureSwitches = switches.Wrap(new ManagedFeatureSwitchController(switches.As<GeneratedClasses.IFeatureSwitchController>()));
                Assert.Equal(new[] { false, true }, new[] { featureSwitches.WebAssemblyEnabled(), featureSwitches.IsExemplarInpaintEnabled() });
                Assert.True(((IIdentityController)identity.Wrap(new ManagedIdentityController(identity.As<GeneratedClasses.IIdentityController>()))).IsRegistered());
                ((IBuiltInOutputHandler)builtIn.Wrap(new ManagedBuiltInOutputHandler(builtIn.As<GeneratedClasses.IBuiltInOutputHandler>()))).ActivateBuiltInOutput("25234");

                Assert.Equal(new[] { "installed {ID}", "restart", "track 25231", "activate 25234" }, _calls);
            }
        }

        [Fact]
        public void EnumsNumbersAndHandlesCrossToTheHostAndBack()
        {
            using (var about = new NativeController(
                new OfHandle((self, h) => _calls.Add("support " + h)), new OfHandle((self, h) => _calls.Add("credits " + h)),
                new Call(self => _calls.Add("privacy")), new OfHandle((self, h) => _calls.Add("build " + h)),
                new StringAnswer(self => "18.0.1"), new StringAnswer(self => "© 2026"), new BoolAnswer(self => false), new BoolAnswer(self => true),
                new StringAnswer(self => null), new IntAnswer(self => (int)LicenseType.LicenseAcademic)))
            using (var tracker = new NativeController(
                new OfTwoInts((self, g, e) => _calls.Add($"track {g} {e}")), new OfTwoIntsAndDouble((self, g, e, n) => _calls.Add($"track {g} {e} {n}")),
                new StringAnswer(self => "reach out"), new Call(self => _calls.Add("sync"))))
            using (var ipc = new NativeController(new IpcNotify((self, p, w, d, start, wait) => _calls.Add($"notify {p} {w} {d} {start} {wait}"))))
            {
                IAboutDialogController controller = about.Wrap(new ManagedAboutDialogController(about.As<GeneratedClasses.IAboutDialogController>()));
                controller.OnSupport(new IntPtr(42));
                controller.OnCredits(new IntPtr(43));
                controller.OnPrivacyPolicy();
                controller.OnDetailedBuildInfo(new IntPtr(44));
                Assert.Equal("18.0.1", controller.GetVersionString());
                Assert.Equal("© 2026", controller.GetCopyrightString());
                Assert.False(controller.IsDranetroMode());
                Assert.True(controller.IsBetaMode());
                Assert.Null(controller.GetOrganizationString());
                Assert.Equal(LicenseType.LicenseAcademic, controller.GetLicenseType());

                ITrackerbirdController trackerbird = tracker.Wrap(new ManagedTrackerbirdController(tracker.As<GeneratedClasses.ITrackerbirdController>()));
                trackerbird.TrackEventUnderGroup(TrackerGroup.Video, TrackerEvent.ThemeExportedToolTheme);
                trackerbird.TrackEventUnderGroupNum(TrackerGroup.Editor, TrackerEvent.ThemeSwitchedToolTheme, 2.5);
                Assert.Equal("reach out", trackerbird.GetNextManualReachOutMessage());
                trackerbird.ForceDataSync();

                IIPCNotifyController notifier = ipc.Wrap(new ManagedIPCNotifyController(ipc.As<GeneratedClasses.IIPCNotifyController>()));
                // 7 names no member; the cast shows the value crosses unchanged as an int.
                notifier.SendIPCNotify(IPCNotifyProcess.processSnagItEditor, (IPCNotifyWhich)7, "data", true);

                // Enums cross as ints, so "track 2 5" holds the numeric group and event. The
                // single bool arrives as startProcess 1, with wait as 0.
                Assert.Equal(new[] { "support 42", "credits 43", "privacy", "build 44", "track 2 5", "track 1 3 2.5", "sync", "notify 1 7 data 1 0" }, _calls);
            }
        }

        [Fact]
        public void AStringListCrossesAsAnArrayAndItsCount()
        {
            string[] paths = null, names = null;
            using (var import = new NativeController(new Import((self, p, pc, n, nc, id) =>
            {
                paths = Strings(p, pc);
                names = Strings(n, nc);
                _calls.Add(id);
            })))
            {
                IImportController controller = import.Wrap(new ManagedImportController(import.As<GeneratedClasses.IImportController>()));
                controller.ImportComplete(
                    new StringListContainer { Values = new List<string> { @"C:\a.png", @"C:\ü.mp4" } },
                    new StringListContainer(),
                    "importer");

                Assert.Equal(new[] { @"C:\a.png", @"C:\ü.mp4" }, paths);
                Assert.Empty(names);
                Assert.Equal(new[] { "importer" }, _calls);
            }
        }

        [Fact]
        public void DisposingOrFinalizingReleasesTheNativeObjectOnce()
        {
            using (var disposed = new NativeController(new BoolAnswer(self => true)))
            using (var finalized = new NativeController(new BoolAnswer(self => true)))
            {
                // This wrapper is not passed to Wrap, so only these two calls can release it, and
                // the second must not release again.
                var wrapper = new ManagedIdentityController(disposed.As<GeneratedClasses.IIdentityController>());
                wrapper.Dispose();
                wrapper.Dispose();
                Assert.Equal(1, disposed.Releases);

                // The wrapper is built in another method so no local here keeps it reachable when
                // GC.Collect runs. The using blocks keep the native memory alive until its
                // finalizer has called release.
                Abandon(finalized);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Assert.Equal(1, finalized.Releases);
            }
        }

        private static void Abandon(NativeController native)
        {
            new ManagedRedirect(native.As<GeneratedClasses.IRedirect>());
        }
    }
}
