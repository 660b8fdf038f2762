/*
 * Wraps a Unity container behind IDependencyContainer, so callers register and resolve
 * dependencies without using Unity directly. Each method passes its call to the one wrapped
 * container, so a registration made through any overload can be resolved through any matching
 * Resolve overload. Named registrations resolve only through the overloads that take a name.
 * RegisterType rejects injection members, so only plain type mappings get through. Disposing the
 * adapter disposes the container.
 */
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaDex.DependencyInjection;

namespace SnagitCommonDotNet.Utilities
{
    public class SnagitDependencyContainerAdapter : IDependencyContainer
    {
        /// <summary>
        /// The public getter lets callers use Unity directly, and anything they register that way
        /// is also seen by this adapter's Resolve methods.
        /// </summary>
        public UnityContainer UnityContainer { get; }

        public SnagitDependencyContainerAdapter()
        {
            UnityContainer = new UnityContainer();
        }

        /// <summary>
        /// The given container is stored without a null check, and only Dispose tolerates a null
        /// container.
        /// </summary>
        public SnagitDependencyContainerAdapter(UnityContainer container)
        {
            UnityContainer = container;
        }

        public void RegisterInstance<T>(T instance)
        {
            // Registers under the compile-time type T, with no name.
            UnityContainer.RegisterInstance(instance);
        }

        public void RegisterInstance<T>(T instance, string name)
        {
            UnityContainer.RegisterInstance(typeof(T), name, instance);
        }


        public void RegisterType<TFrom, TTo>(string name, params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom
        {
            // Injection members are not supported, and passing null throws as well.
            if (injectionMembers == null || injectionMembers.Any())
            {
                throw new NotImplementedException();
            }
            // Registers by name, so it only resolves through the named Resolve overloads.
            UnityContainer.RegisterType<TFrom, TTo>(name);
        }

        /// <summary>
        /// A call with no extra arguments passes an empty array, which passes the check, while any
        /// injection member makes it throw.
        /// </summary>
        public void RegisterType<TFrom, TTo>(params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom
        {
            if (injectionMembers == null || injectionMembers.Any())
            {
                throw new NotImplementedException();
            }
            UnityContainer.RegisterType<TFrom, TTo>();
        }

        public T Resolve<T>()
        {
            return UnityContainer.Resolve<T>();
        }

        public object Resolve(Type t)
        {
            return UnityContainer.Resolve(t);
        }

        public T Resolve<T>(string name)
        {
            return UnityContainer.Resolve<T>(name);
        }

        public object Resolve(Type t, string name)
        {
            // The cast calls the interface's Resolve(Type, string) overload directly.
            return ((IUnityContainer)UnityContainer).Resolve(t, name);
        }

        public IEnumerable<object> ResolveAll(Type t)
        {
            return UnityContainer.ResolveAll(t);
        }

        #region IDisposable Support
        /// <summary>
        /// Disposing the adapter also disposes the Unity container, including containers passed in
        /// from outside.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnityContainer?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector that a finalizer in a derived type need not run after
            // explicit disposal.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
