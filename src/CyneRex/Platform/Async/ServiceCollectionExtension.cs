/*
 * Registers the target and background task managers for dependency injection.
 */
using Microsoft.Extensions.DependencyInjection;

namespace CyneRex.Platform.Async
{
    public static class ServiceCollectionExtension
    {
        public static void UsePlatformAsync(this IServiceCollection services)
        {
            // Singleton: each container resolves these interfaces to one shared instance.
            services.AddSingleton<ITargetTaskManager, TargetTaskManager>();
            services.AddSingleton<IBackgroundTaskManager, BackgroundTaskManager>();
        }
    }
}
