/*
 * Registers the IdP token getter for the given uri, with the authenticating handler in its HTTP
 * client pipeline, then a memory cache and the token generator, all in one call.
 */
using Microsoft.Extensions.DependencyInjection;
using OpenMetrics.Meters;

namespace CyneRex.OpenMetrics.Autorization
{
    public static class TokenGeneratorExtension
    {
        public static IServiceCollection AddTokenGenerator(this IServiceCollection services, System.Uri uri)
        {
            services.AddSingleton<IIdPTokenGetter, IdPTokenGetter>();
            // The handler is transient because the client factory needs a new handler instance for
            // each pipeline it builds.
            services.AddTransient<OpenMetricsAuthenticatedHttpHandler>();
            var opt = new IdPOptions();
            opt.WithUri(uri);
            services.AddIdPTokenGetter(opt, hb => hb.AddHttpMessageHandler<OpenMetricsAuthenticatedHttpHandler>());
            services.AddMemoryCache();
            services.AddSingleton<ITokenGenerator, TokenGenerator>();
            return services;
        }
    }
}
