/*
 * Registers OpenTelemetry metrics that are exported over OTLP using HTTP/protobuf to the given
 * URL. It adds the diagnostics hardware and software meters, then hands the builder to the
 * caller's callback.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using OpenTelemetry.Exporter;
using OpenTelemetry.Metrics;
using OpenMetrics.Meters;

namespace CyneRex.OpenMetrics.Otlp
{
    public static class ServiceCollectionOtlpExtension
    {
        public static IServiceCollection AddOtlpMetrics(this IServiceCollection services, String url, Action<MeterProviderBuilder> configure)
        {
            services.AddOpenTelemetry().WithMetrics(builder =>
            {
                builder.AddOtlpExporter(
                    (options, _) => 
                    {
                        options.Protocol = OtlpExportProtocol.HttpProtobuf; 
                        // A null or malformed url makes the Uri constructor throw.
                        options.Endpoint = new Uri(url);
                    }
                )
                .AddDiagnosticsHardwareInfoMetrics()
                .AddDiagnosticsSoftwareMetrics();
                // Runs after the exporter and built-in meters are added, so the callback extends
                // that setup.
                configure(builder);
            });
            return services;
        }
    }
}
