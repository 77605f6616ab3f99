using System;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using OpenMetrics.Meters;
using OpenTelemetry;
using OpenTelemetry.Exporter;
using OpenTelemetry.Metrics;

namespace OpenMetrics.Otlp
{
    public static class OtlpExtensions
    {
        /// <summary>
        /// Registers the authenticating handler, the HTTP client and a metrics pipeline that exports
        /// hardware and software meters to the collector under baseUri. The client bears the name
        /// that the OTLP metric exporter asks the client factory for, so exports go through it.
        /// </summary>
        public static IServiceCollection AddOtlp(this IServiceCollection services, Uri baseUri)
        {
            // Transient because the HTTP client factory builds a fresh instance for each handler
            // pipeline it creates.
            services.AddTransient<OtlpAuthenticatedHttpHandler>();

            services
                .AddHttpClient("OtlpMetricExporter")
                .AddHttpMessageHandler<OtlpAuthenticatedHttpHandler>();

            services.AddOpenTelemetry()
                .WithMetrics(builder => builder.AddOtlpExporter((OtlpExporterOptions options) =>
                {
                    options.Protocol = OtlpExportProtocol.HttpProtobuf;
                    // baseUri should end with '/': otherwise its last path segment is replaced
                    // rather than extended, so ".../api" would give ".../collector/v1/metrics"
                    // instead of ".../api/collector/v1/metrics".
                    options.Endpoint = new Uri(baseUri, "collector/v1/metrics");
                }).AddDiagnosticsHardwareInfoMetrics().AddDiagnosticsSoftwareMetrics());
                
            return services;
        }
    }
}
