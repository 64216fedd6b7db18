/*
 * Sets up this assembly's IoC mappings: one persistence device object is created and registered
 * under two interfaces, then each application service interface is mapped to its implementation
 * through RegisterSingleton.
 */
namespace BravaRex.XtuApplication
{
    using System.Diagnostics.CodeAnalysis;
    using BravaRex.Common;

    /// <summary>
    /// Instructs the Unity container of this assembly's IoC mappings
    /// </summary>
    [InitializationFixture]
    internal static class ApplicationUnityInitializer
    {
#pragma warning disable 0618

        /// <summary>
        /// Unity container initialization
        /// </summary>
        [InitializationMethod]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Initialization method")]
        public static void Initialize()
        {
            // One object backs both registrations because its control-value cache and write lock
            // are shared state: values taken in through Write while unlocked are the ones
            // CommitChanges later saves and PlatformChanges reports.
            var applicationPerformanceSettings = new ApplicationPersistenceDevice();

            // The "AppPersistence" name keeps this entry distinct from any other
            // IHardwareAccessDevice registration.
            IoC.RegisterInstance<HardwareAccessInterfaces.IHardwareAccessDevice>("AppPersistence", applicationPerformanceSettings);
            // Unnamed, unlike the registration above, yet pointing at the same object, so both
            // interfaces reach one cache.
            IoC.RegisterInstance<IAppPersistenceDevice>(applicationPerformanceSettings);

            IoC.RegisterSingleton<IApplicationPersistence, ApplicationPersistence>();
            IoC.RegisterSingleton<IControlFilter, ControlFilter>();
            IoC.RegisterSingleton<ITuningAggregation, TuningAggregation>();
            IoC.RegisterSingleton<IDerivedControls, DerivedControls>();
            IoC.RegisterSingleton<IDependencyResolution, DependencyResolution>();
            IoC.RegisterSingleton<IOneWayRunTimeControls, OneWayRunTimeControls>();
            IoC.RegisterSingleton<IActivationOrdering, ActivationOrdering>();
            IoC.RegisterSingleton<ITuning, XtuTuning>();
            IoC.RegisterSingleton<IMonitoring, XtuMonitoring>();
            IoC.RegisterSingleton<IServiceInformation, ServiceInformation>();
            IoC.RegisterSingleton<IGraphicsDriverResetAgent, GraphicsDriverResetAgent>();

            IoC.RegisterSingleton<EvritraUtility.IEvritraApp, EvritraUtility.EvritraApp>();
            IoC.RegisterSingleton<EvritraUtility.IOcButton, EvritraUtility.OcButton>();
            IoC.RegisterSingleton<EvritraUtility.IEvritraProfiles, EvritraUtility.EvritraProfiles>();
            IoC.RegisterSingleton<EvritraUtility.IEvritraControl, EvritraUtility.EvritraControl>();
        }
    }
}
