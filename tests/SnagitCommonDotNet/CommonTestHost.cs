using System;
using System.Collections.Generic;
using System.IO;
using SnagitCommonDotNet.FeatureSwitch;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.Registry;
using SnagitCommonDotNet.Utilities;
using Xunit;
using static ObsaDex.DependencyInjection.Dependency;

namespace Tests.SnagitCommonDotNet
{
    /// <summary>
    /// Keeps these tests from running alongside any other collection, since the container and the
    /// registry are process-wide.
    /// </summary>
    [CollectionDefinition("Container", DisableParallelization = true)]
    public class ContainerCollection
    {
    }

    /// <summary>
    /// Plays the host: initialises the container, registers its controllers, and points the
    /// output folder at a fresh temporary folder through the registry.
    /// </summary>
    internal sealed class CommonTestHost : IDisposable, IOutputController, IAppUtilsController, IRedirect, IFeatureSwitchController, IIdentityController
    {
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// A unique folder per host keeps runs apart; Dispose deletes it together with its
        /// contents.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "common-tests-" + Guid.NewGuid().ToString("N"));
        public string ManifestUrl = "http://127.0.0.1:1/";
        public bool BetaActive;
        public bool Signed = true;

        public CommonTestHost()
        {
            Directory.CreateDirectory(Folder);
            DependencyInjection.Initialize();
            // Registered after Initialize, so the services the container builds use this host as
            // their controllers.
            DependencyContainer.RegisterInstance<IOutputController>(this);
            DependencyContainer.RegisterInstance<IAppUtilsController>(this);
            DependencyContainer.RegisterInstance<IRedirect>(this);
            // Dispose writes the empty string back, which returns the output folder to the
            // versioned default.
            Registry.SetValue(StringItem.AccessoryInstallPath, OutputFolder);
        }

        public IRegistryConfig Registry => DependencyContainer.Resolve<IRegistryConfig>();

        public string OutputFolder => Path.Combine(Folder, "Outputs");

        public T Resolve<T>() => DependencyContainer.Resolve<T>();

        public void Dispose()
        {
            // The registry is reset before the folder is deleted, so the setting never names a
            // folder that is gone.
            Registry.SetValue(StringItem.AccessoryInstallPath, string.Empty);
            Directory.Delete(Folder, true);
        }

        public bool PrepareScreencast() => true;
        public bool PrepareRelay() => true;
        public void NotifyOutputInstalled(string outputId) => Calls.Add("installed " + outputId);
        public void TryToRestartSnagit() => Calls.Add("restart");
        public string GetOutputManifestUrl() => ManifestUrl;
        public void TrackOutput(string outputId) => Calls.Add("track " + outputId);
        /// <summary>
        /// Setting Signed to false lets a test make every signature check fail.
        /// </summary>
        public bool VerifySignature(string dllPath) => Signed;
        public bool IsBetaActive() => BetaActive;
        public bool AllowRegistrationDialog() => true;
        public bool AllowAutoUpdateSupport() => true;
        public bool LaunchRedirect(string redirect) { Calls.Add("redirect " + redirect); return true; }
        public bool LaunchHelpRedirect(string redirect) { Calls.Add("help " + redirect); return true; }
        public bool WebAssemblyEnabled() => true;
        public bool IsExemplarInpaintEnabled() => false;
        public bool IsRegistered() => true;
    }
}
