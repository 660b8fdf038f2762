using SnagitCommonDotNet.About;
using SnagitCommonDotNet.FeatureSwitch;
using SnagitCommonDotNet.FileAccessing;
using SnagitCommonDotNet.Outputs;
using SnagitCommonDotNet.Outputs.Resolver;
using SnagitCommonDotNet.Outputs.Updater;
using SnagitCommonDotNet.Outputs.Utilities;
using SnagitCommonDotNet.ProgramOutput;
using SnagitCommonDotNet.Registry;
using SnagitCommonDotNet.ShareHistory;
using ObsaDex.DependencyInjection;
using ObsaDex.ExtensibilityFramework.Composition;
using ObsaDex.ExtensibilityFramework.Outputs;

namespace SnagitCommonDotNet.Utilities
{
    public static class DependencyInjection
    {
        public static void Initialize()
        {
            // The container must be assigned before registration, because every later Resolve goes
            // through this static property.
            Dependency.DependencyContainer = new SnagitDependencyContainerAdapter();
            RegisterCommon(Dependency.DependencyContainer);
        }

        public static void RegisterCommon(IDependencyContainer container)
        {
            // ContainerControlledLifetimeManager makes one shared instance per container for the
            // registered type.
            container.RegisterType<ProgramOutputManager, ProgramOutputManager>(new Unity.Lifetime.ContainerControlledLifetimeManager());

            container.RegisterType<IAboutDialog, AboutDialogViewModel>(new Unity.Lifetime.ContainerControlledLifetimeManager());

            // The concrete type is registered as a singleton first so the interface mappings below
            // resolve to that one instance instead of new transient copies.
            container.RegisterType<OutputManager>(new Unity.Lifetime.ContainerControlledLifetimeManager());

            // These two interfaces carry no lifetime of their own; they map onto the OutputManager
            // registration above and share its instance.
            container.RegisterType<IOutputManager, OutputManager>();
            container.RegisterType<IOutputManagerInterop, OutputManager>();

            container.RegisterType<IFeatureResolver, FeatureResolver>(new Unity.Lifetime.ContainerControlledLifetimeManager());

            container.RegisterType<IOutputUpdater, OutputUpdater>();

            container.RegisterType<IOutputDownloader, OutputDownloader>();

            container.RegisterType<Outputter>(new Unity.Lifetime.ContainerControlledLifetimeManager());
            container.RegisterType<IOutputter, Outputter>();
            container.RegisterType<IOutputterInterop, Outputter>();

            container.RegisterType<ParentHandleProvider>(new Unity.Lifetime.ContainerControlledLifetimeManager());

            // The same pattern applies here and to the installer, sharing state, toaster and share
            // history: one singleton concrete registration, then interface mappings that reuse it.
            container.RegisterType<OutputContext>(new Unity.Lifetime.ContainerControlledLifetimeManager());
            container.RegisterType<IOutputContext, OutputContext>();

            container.RegisterType<OutputInstaller>(new Unity.Lifetime.ContainerControlledLifetimeManager());
            container.RegisterType<IOutputInstaller, OutputInstaller>();
            container.RegisterType<IOutputInstallerInterop, OutputInstaller>();
            container.RegisterType<ILegacyOutputReader, LegacyOutputReader>();

            container.RegisterType<SharingStateViewModel>(new Unity.Lifetime.ContainerControlledLifetimeManager());
            container.RegisterType<ISharingStateInterop, SharingStateViewModel>();

            // The instance is created immediately and registered as is, so every resolve returns
            // this same object.
            container.RegisterInstance<IRegistryConfig>(new RegistryConfigImpl());

            container.RegisterType<IFeatureSwitch, InteropManager>();

            container.RegisterType<DotNetToaster>(new Unity.Lifetime.ContainerControlledLifetimeManager());
            container.RegisterType<IToaster, DotNetToaster>();
            container.RegisterType<IToasterInterop, DotNetToaster>();

            container.RegisterType<DotNetShareHistory>(new Unity.Lifetime.ContainerControlledLifetimeManager());
            container.RegisterType<IShareHistory, DotNetShareHistory>();
            container.RegisterType<IShareHistoryInterop, DotNetShareHistory>();

            container.RegisterType<IDirectory, SafeDirectory>();
            // A singleton keeps path lookups cheap; SnagitPaths reads the registry on each
            // property access, so caching the instance does not freeze those values.
            container.RegisterType<ISnagitPaths, SnagitPaths>(new Unity.Lifetime.ContainerControlledLifetimeManager());

            container.RegisterType<IFeatureProvider, FeatureProvider>(new Unity.Lifetime.ContainerControlledLifetimeManager());

            container.RegisterType<IOutputIdProvider, OutputIdProvider>();
            container.RegisterType<IFileAccessor, FileAccessor>();
        }
    }
}
