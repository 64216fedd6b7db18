namespace BravaRex.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Unity;
    using Unity.Lifetime;

    /// <summary>
    /// The process-wide Unity container through which the layers register and find their services.
    /// </summary>
    public static class IoC
    {
        private static IUnityContainer container = new UnityContainer();

        /// <summary>
        /// Replaces the container with an empty one (the bootstrapper starts each initialisation with it).
        /// </summary>
        public static void Reset()
        {
            container = new UnityContainer();
        }

        public static void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
        }

        public static void RegisterSingleton(Type from, Type to)
        {
            container.RegisterType(from, to, new ContainerControlledLifetimeManager());
        }

        public static void RegisterInstance<T>(T instance)
        {
            container.RegisterInstance<T>(instance);
        }

        public static void RegisterInstance<T>(string name, T instance)
        {
            container.RegisterInstance<T>(name, instance);
        }

        public static T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        public static T Resolve<T>(string name)
        {
            return container.Resolve<T>(name);
        }

        /// <summary>
        /// Resolves every named registration of T; empty when none can be resolved.
        /// </summary>
        public static IEnumerable<T> TryResolveAll<T>()
        {
            try
            {
                return container.ResolveAll<T>().ToList();
            }
            catch (Exception exception)
            {
                Log.LogError(exception + "Failed to resolve all registrations of " + typeof(T).Name);
                return new List<T>();
            }
        }
    }
}
