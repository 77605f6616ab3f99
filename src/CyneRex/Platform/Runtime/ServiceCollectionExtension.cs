/*
 * Registers a singleton holder and a transient context variable on the collection, then, once a
 * provider exists, stores that provider in the singleton holder.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using CyneRex.Platform.Runtime.ContextVariables.Impl;

namespace CyneRex.Platform.Runtime
{
    public static class ServiceCollectionExtension
    {
        public static void UsePlatformRuntime(this IServiceCollection services)
        {
            services.AddSingleton<RootServiceProviderHolder>();
            services.AddTransient<ISavedRuntumeContextVariable, ServiceProviderContextVariable>();
        }

        public static void AddPlatformRuntime(this IServiceProvider sp)
        {
            // Needs UsePlatformRuntime to have run on the collection first, or GetRequiredService
            // throws.
            var rootContainer = sp.GetRequiredService<RootServiceProviderHolder>();
            rootContainer.ServiceProvider = sp;
        }
    }
}
