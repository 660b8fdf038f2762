using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using Identity.Product.Services;
using Identity.Product.Services.Impl.ServerAccess;
using Identity.Product.Services.Interfaces;
using Identity.Product.Services.Model;
using Identity.Product.UI.Interfaces;
using Identity.Product.UI.Providers;
using Selection;
using Selection.UI;
using SnagitCommonDotNet.About;
using SnagitCommonDotNet.FeatureSwitch;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.ProgramOutput;
using SnagitCommonDotNet.Utilities;
using WPFCommonControls.VirtualScreen;
using static Example.NativeControllers;
using static ObsaDex.DependencyInjection.Dependency;

namespace Example
{
    /// <summary>
    /// Does what the native host does: starts the parts in its order and joins them. The steps
    /// that need WPF (from EnsureApplication on) run on Windows only.
    /// </summary>
    internal static unsafe class Program
    {
        /// <summary>
        /// The WPF Application, its windows and the nested dispatcher frames below need a
        /// single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // This runs first because the outputs and the About dialog are later resolved from the
            // container filled here.
            StartServices();
            Console.WriteLine("WPF application, built-in and installed outputs, About dialog (WPF: Windows only)");
            StartWindows();
        }

        private static void StartServices()
        {
            Console.WriteLine("Container and the host's controllers");
            // The container has to exist before the first RegisterInstance or Resolve below.
            DependencyInjection.Initialize();
            // Each Create call lists its delegates in the generated interface's member order. The
            // manifest address comes from OUTPUT_MANIFEST_URL, or a localhost address when that
            // variable is unset.
            DependencyContainer.RegisterInstance<IOutputController>(new ManagedOutputController(Create<GeneratedClasses.IOutputController>(
                new Answer(self => true), new Answer(self => true), SaysWith("output installed"), Says("restart"),
                new Text(self => Environment.GetEnvironmentVariable("OUTPUT_MANIFEST_URL") ?? "http://localhost/outputs.xml"),
                SaysWith("output used"), new AnswerTo((self, dll) => File.Exists(dll)))));
            DependencyContainer.RegisterInstance<IAppUtilsController>(new ManagedAppUtilsController(Create<GeneratedClasses.IAppUtilsController>(
                new Answer(self => false), new Answer(self => true), new Answer(self => true))));
            // The license type crosses as an int because the native entry returns a number.
            DependencyContainer.RegisterInstance<IAboutDialogController>(new ManagedAboutDialogController(Create<GeneratedClasses.IAboutDialogController>(
                new OfHandle((self, parent) => Console.WriteLine("host: support")), new OfHandle((self, parent) => Console.WriteLine("host: credits")),
                Says("privacy policy"), new OfHandle((self, parent) => Console.WriteLine("host: build info")),
                new Text(self => "18.0.0"), new Text(self => "Copyright"), new Answer(self => false), new Answer(self => false),
                new Text(self => string.Empty), new Number(self => (int)LicenseType.LicenseEval))));
            DependencyContainer.RegisterInstance<IIPCNotifyController>(new ManagedIPCNotifyController(Create<GeneratedClasses.IIPCNotifyController>(
                new Notify((self, process, which, data, start, wait) => Console.WriteLine($"host: notify process {process} of {which}")))));
            DependencyContainer.RegisterInstance<IRedirect>(new ManagedRedirect(Create<GeneratedClasses.IRedirect>(
                new AnswerTo((self, target) => { Console.WriteLine("host: redirect " + target); return true; }),
                new AnswerTo((self, target) => { Console.WriteLine("host: help " + target); return true; }))));
            DependencyContainer.RegisterInstance<IProgramOutputManagerController>(new ManagedProgramOutputManagerController(Create<GeneratedClasses.IProgramOutputManagerController>(
                new AnswerTo((self, program) => File.Exists(program)))));
            // Process.MainWindowHandle is IntPtr.Zero for a process without a main window, and the
            // About dialog below is then given that zero handle.
            DependencyContainer.Resolve<ParentHandleProvider>().Handle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            var featureSwitch = DependencyContainer.Resolve<IFeatureSwitch>();
            featureSwitch.SetFsController(new ManagedFeatureSwitchController(Create<GeneratedClasses.IFeatureSwitchController>(
                new Answer(self => false), new Answer(self => false))));
            featureSwitch.SetIdentityFsController(new ManagedIdentityController(Create<GeneratedClasses.IIdentityController>(
                new Answer(self => false))));
            featureSwitch.OnFeatureSwitchesUpdated();

            Console.WriteLine("Outputs: pending operations, default outputs");
            // This keeps the host's order: pending output operations run before the default
            // outputs are installed.
            var installer = DependencyContainer.Resolve<IOutputInstallerInterop>();
            installer.DoPendingOutputOperations();
            installer.InstallDefaultOutputs();
        }

        private static void StartWindows()
        {
            // This must come before any WPF object, because it supplies the Application and WPF
            // allows only one per application domain.
            new ExampleAppUtils().EnsureApplication();
            var outputs = DependencyContainer.Resolve<IOutputManagerInterop>();
            // The clone has a handle of its own rather than the shared system icon's. It is never
            // disposed, so the handle stays valid.
            outputs.LoadBuiltInOutput(OutputIds.ClipboardId, "Clipboard", "Copies to the clipboard", ((Icon)SystemIcons.Application.Clone()).Handle, DocumentShareType.ImageShareType);
            outputs.LoadInstalledOutputs();
            DependencyContainer.Resolve<IAboutDialog>().ShowAboutDialog(DependencyContainer.Resolve<ParentHandleProvider>().Handle);

            Console.WriteLine("Region selection");
            var screenFinder = new ScreenFinder();
            var selection = new RegionSelectionProvider(new SelectionWindowFactory(screenFinder), new SelectionWindowSettings { IsScrollingSelectionAllowed = true },
                screenFinder, new WindowFinder(), new ObjectFinder(), new ScrollDetector());
            // PushFrame pumps messages until Continue is false. Only the completed and canceled
            // handlers set it, so if neither event fires, the method never returns.
            var selectionEnded = new DispatcherFrame();
            selection.SelectionCompleted += (sender, e) => { Console.WriteLine($"selected {e.SelectionRect} of window {e.WindowHandle}"); selectionEnded.Continue = false; };
            selection.SelectionCanceled += (sender, e) => { Console.WriteLine("selection canceled"); selectionEnded.Continue = false; };
            // Both handlers are attached before Start, so a selection that ends at once still ends
            // the frame.
            selection.Start();
            Dispatcher.PushFrame(selectionEnded);

            Console.WriteLine("Account: restore the cached profile, sign in");
            var product = new ProductData
            {
                Name = "Example",
                Version = "18.0.0",
                LanguageCode = "en-US",
                Credentials = new OAuth2Credentials { ClientIdentifier = "example" },
                ProfileCacheFolder = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ObsaDex", "Example")).FullName,
                AllowKeyPolling = true,
            };
            // One object serves as both product action and account listener, so the sign-in
            // outcome reaches SignInEnded.
            var productActions = new ProductActions();
            var account = new AccountController(product, new UserProfile(), productActions, productActions, new Content(SignInPage.Start()), null, null, IntPtr.Zero,
                null, AccountController.ServerEnum.Local, null, null, null, null);
            account.RestoreUserProfileFromCache();
            account.SignInAsync();
            // SignInAsync is not awaited. This frame keeps the dispatcher running until a refusal,
            // sign-in, cancel or error ends it; authentication alone does not.
            Dispatcher.PushFrame(productActions.SignInEnded);
        }

        private class ExampleAppUtils : DotNetAppUtils
        {
            protected override Application CreateApplication() => new Application();
        }

        /// <summary>
        /// The host's texts and links; its sign-in link is the address of the sign-in service's page.
        /// </summary>
        private class Content : IContentProvider
        {
            /// <summary>
            /// Every text and link except the sign-in link comes from these defaults.
            /// </summary>
            private readonly IContentProvider _defaults = new DefaultContentProvider();
            private readonly Uri _signInLink;

            public Content(Uri signInLink)
            {
                _signInLink = signInLink;
            }

            public IContent GetContent(ContentType contentType) => _defaults.GetContent(contentType);
            public Uri GetHelpLink(AssistanceType linkType) => _defaults.GetHelpLink(linkType);
            public Uri GetSignInLink(bool welcome) => _signInLink;
            public Uri GetUpgradeCenterLink() => _defaults.GetUpgradeCenterLink();
            public Uri GetPreviousVersionDownloadLink() => _defaults.GetPreviousVersionDownloadLink();
        }

        /// <summary>
        /// The product's side of its identity windows. This host unlocks nothing: it has no key check.
        /// </summary>
        private class ProductActions : IProductAction, IAccountListener
        {
            public readonly DispatcherFrame SignInEnded = new DispatcherFrame();

            /// <summary>
            /// All three report failure, so no key, trial reset or trial extension ever succeeds.
            /// </summary>
            public bool Unlock(string key) => false;
            public bool TrialReset() => false;
            public bool ExtendTrial() => false;
            public void Purchase() => Console.WriteLine("product: purchase");
            public void ShowMyAccount() => Console.WriteLine("product: my account");
            public void Subscribe() => Console.WriteLine("product: subscribe");
            public void ContactUs() => Console.WriteLine("product: contact us");
            public void LostKey() => Console.WriteLine("product: lost key");
            public void GiveFeedback() => Console.WriteLine("product: feedback");
            public void OnSignInAuthenticated() => Console.WriteLine("account: authenticated");
            public void OnSignInRefused() { Console.WriteLine("account: refused"); SignInEnded.Continue = false; }
            public void OnSignedIn() { Console.WriteLine("account: signed in"); SignInEnded.Continue = false; }
            public void OnSignInCanceled() { Console.WriteLine("account: canceled"); SignInEnded.Continue = false; }
            public void OnSignInError(string message) { Console.WriteLine("account: error " + message); SignInEnded.Continue = false; }
            public void OnSignedOut() => Console.WriteLine("account: signed out");
        }
    }
}
