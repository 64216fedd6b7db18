namespace BravaRex.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using BravaRex.Common.Privileges;

    /// <summary>
    /// Marks a class that registers one layer's services in the container.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InitializationFixtureAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks the static method of an initialization fixture that the bootstrapper runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InitializationMethodAttribute : Attribute
    {
    }

    /// <summary>
    /// Starts the tuning stack: a new container with the Common services, then the initialization
    /// fixtures of each layer in the order given.
    /// </summary>
    public static class Bootstrapper
    {
        /// <summary>
        /// Initializes the container and runs every [InitializationMethod] of every [InitializationFixture]
        /// class of the given assemblies, layer by layer. Parameters are filled by name from arguments
        /// (for example "enableHardwareRecording" and "simulatorFile"), else with their default value.
        /// </summary>
        /// <returns>The service state notification, for the host to raise its events.</returns>
        public static ServiceStateNotification Initialize(IDictionary<string, object> arguments, params Assembly[] layers)
        {
            IoC.Reset();
            var stateNotification = new ServiceStateNotification();
            IoC.RegisterInstance<IServiceStateNotification>(stateNotification);
            IoC.RegisterInstance<IPrivilege>(new Privilege());
            Log.LogImportant("Tuning stack data folder: " + FileSystemCommon.XtuDataDirectory + ", logs: " + FileSystemCommon.XtuLogDataDirectory);

            foreach (Assembly layer in layers)
            {
                var fixtures = layer.GetTypes().Where(t => t.IsDefined(typeof(InitializationFixtureAttribute), false));
                foreach (MethodInfo method in fixtures.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                {
                    if (!method.IsDefined(typeof(InitializationMethodAttribute), false))
                    {
                        continue;
                    }

                    object[] values = method.GetParameters().Select(p =>
                        arguments != null && arguments.ContainsKey(p.Name) ? arguments[p.Name] :
                        p.HasDefaultValue ? p.DefaultValue :
                        p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();

                    Log.LogImportant("Running " + method.DeclaringType.FullName + "." + method.Name);
                    method.Invoke(null, values);
                }
            }

            return stateNotification;
        }
    }
}
