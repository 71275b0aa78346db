/*
 * Registers the usage-tracking handlers and the file system with Unity. Each handler is registered
 * once by name with a container-controlled lifetime, and each event interface it handles is mapped
 * under that same name. Resolving any of those interfaces under the name therefore yields the
 * single instance, so the handler's in-memory state persists between events.
 */
namespace Symenex.UsageTracking
{
    using System.Diagnostics.CodeAnalysis;

using global::Symenex.Helpers.Events;
    using global::Symenex.Helpers.Events.Arguments;
    using global::Symenex.UsageTracking.Handlers;
    using global::Symenex.UsageTracking.Logging;
    using Unity;
    using Unity.Extension;
    using Unity.Lifetime;

    public class UsageTrackingRegistration : UnityContainerExtension
    {
        protected override void Initialize()
        {
            // FirstScanHandler answers two events; both mappings below must keep this name to
            // reach the same instance.
            this.Container.RegisterType<FirstScanHandler>(
                "UsageTrackingHandling_FirstScan", new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IHandle<DocumentScanRequestedArgs>, FirstScanHandler>(
                "UsageTrackingHandling_FirstScan");
            this.Container.RegisterType<IHandle<DocumentBeforeCloseArgs>, FirstScanHandler>(
                "UsageTrackingHandling_FirstScan");

            // The click counts must survive from the click events to the close event, which needs
            // this single shared instance.
            this.Container.RegisterType<FeatureClickCounterHandler>(
                "UsageTrackingHandling_FeatureClickCounter", new ContainerControlledLifetimeManager());
            this.Container.RegisterType<IHandle<FeatureClickCounterArgs>, FeatureClickCounterHandler>(
                "UsageTrackingHandling_FeatureClickCounter");

            this.Container.RegisterType<IHandle<DocumentBeforeCloseArgs>, FeatureClickCounterHandler>(
    "UsageTrackingHandling_FeatureClickCounter");

            // Unnamed and with the default lifetime, so each resolution, such as the one in
            // BuildTraceListener, gets a new FileSystem.
            this.Container.RegisterType<IFileSystem, FileSystem>();
        }
    }
}
