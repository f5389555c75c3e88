/*
 * Registers the blockchain client services in dependency injection. Settings are bound from a
 * configuration section named after BlockchainObreVexSettings and added as a singleton only when
 * the section is present. BlockchainClientApiService is registered as the scoped
 * IBlockchainService. A named HttpClient "BlockchainClient" is also registered, whose handler
 * accepts a server certificate only when validation reported no SSL policy errors.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.ProductTraceability.Business;
using GALREVAN.ProductTraceability.DB.Configs;
using System.Net.Http;
using System.Net.Security;

namespace GALREVAN.ProductTraceability.Client
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection RegisterProductTraceabilityClientComponents(this IServiceCollection services, IConfiguration configuration)
        {

            var blockchainSettings = configuration.GetSection(nameof(BlockchainObreVexSettings)).Get<BlockchainObreVexSettings>();
            // When the section is absent, no settings are registered, and resolving
            // IBlockchainService fails because the service's constructor requires them.
            if (blockchainSettings != null)
            {
                services.AddSingleton(blockchainSettings);
            }

            services.AddScoped<IBlockchainService, BlockchainClientApiService>();

            services.AddHttpClient("BlockchainClient")
                .ConfigurePrimaryHttpMessageHandler(() =>
                {
                    return new HttpClientHandler()
                    {
                        ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, certChain, policyErrors) =>
                        {
                            // Any chain, name or availability error makes the handler reject the
                            // certificate and fail the request.
                            return policyErrors == SslPolicyErrors.None;
                        }
                    };
                });

            return services;
        }



    }
}
