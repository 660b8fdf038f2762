using Unity;
using Unity.Injection;
using Unity.Lifetime;
using ObsaDex.DependencyInjection;

namespace SnagitCommonDotNet.Utilities
{
    public static class DependencyContainerExtensions
    {
        /// <summary>
        /// Returns null when the container is another IDependencyContainer implementation.
        /// </summary>
        public static UnityContainer UnityContainer(this IDependencyContainer container)
        {
            return (container as SnagitDependencyContainerAdapter)?.UnityContainer;
        }

        public static IUnityContainer RegisterType<TFrom, TTo>(
          this IDependencyContainer container,
          ITypeLifetimeManager lifetimeManager,
          params InjectionMember[] injectionMembers)
          where TTo : TFrom
        {
            SnagitDependencyContainerAdapter unityDepContainer = container as SnagitDependencyContainerAdapter;
            // For any other container type, registration is skipped and null is returned instead
            // of an error.
            if (container is SnagitDependencyContainerAdapter == false)
                return null;
            return unityDepContainer.UnityContainer.RegisterType<TFrom, TTo>(lifetimeManager, injectionMembers);
        }

        public static IUnityContainer RegisterType<T>(
          this IDependencyContainer container,
          ITypeLifetimeManager lifetimeManager = null,
          params InjectionMember[] injectionMembers)
        {
            // With no lifetime given, every resolve creates a new instance.
            if (lifetimeManager == null)
                lifetimeManager = new TransientLifetimeManager();
            SnagitDependencyContainerAdapter unityDepContainer = container as SnagitDependencyContainerAdapter;
            if (container is SnagitDependencyContainerAdapter == false)
                return null;
            return unityDepContainer.UnityContainer.RegisterType<T>(lifetimeManager, injectionMembers);
        }
    }
}
