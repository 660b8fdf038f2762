// Stand-in for the vendor's ObsaDex.DependencyInjection library: the container contract and the
// static place that holds the program's container.
using System;
using System.Collections.Generic;

namespace ObsaDex.DependencyInjection
{
    public interface IDependencyContainer : IDisposable
    {
        void RegisterInstance<T>(T instance);
        void RegisterInstance<T>(T instance, string name);
        void RegisterType<TFrom, TTo>(string name, params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom;
        void RegisterType<TFrom, TTo>(params UnityInjectionMemberAdapter[] injectionMembers) where TTo : TFrom;
        T Resolve<T>();
        object Resolve(Type t);
        T Resolve<T>(string name);
        object Resolve(Type t, string name);
        IEnumerable<object> ResolveAll(Type t);
    }

    /// <summary>An injection member handed to a registration; none is supported here.</summary>
    public class UnityInjectionMemberAdapter
    {
    }

    public static class Dependency
    {
        public static IDependencyContainer DependencyContainer { get; set; }
    }
}
