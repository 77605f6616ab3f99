/*
 * Calls AddOtlp with a fixed base address, so the exporter posts metrics to the collector under
 * it.
 */
using Microsoft.Extensions.DependencyInjection;

namespace OpenMetrics.Otlp
{
    public static class ServiceCollectionAuthExtension
    {
        public static IServiceCollection UseOpenMetrics(this IServiceCollection services)
        {
            return services.AddOtlp(new System.Uri("http://203.0.113.10/api/"));
        }
    }
}
