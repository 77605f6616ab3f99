/*
 * Registers MetricsStaticInfo as a singleton for IMetricsStaticInfo and returns the same
 * collection so registration calls can be chained.
 */
namespace CyneRex.OpenMetrics.Metrics;

using Microsoft.Extensions.DependencyInjection;
using global::OpenMetrics.Metrics;

public static class ServiceCollectionExtension
{
	public static IServiceCollection AddMetricsStaticInfo(this IServiceCollection services) => services.AddSingleton<IMetricsStaticInfo, MetricsStaticInfo>();
}
