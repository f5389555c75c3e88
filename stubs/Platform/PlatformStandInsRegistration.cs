// Stand-in for the maker's platform host wiring (not available here): registers every platform stand-in.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.StandIns
{
    public static class PlatformStandInsRegistration
    {
        /// <summary>
        /// Registers all platform stand-ins; a host calls this before RegisterProductTraceabilityServiceComponents.
        /// </summary>
        public static IServiceCollection RegisterPlatformStandIns(this IServiceCollection services, IConfiguration configuration)
        {
            return services
                .RegisterFrameworkStandIns(configuration)
                .RegisterIdentityAppStandIns(configuration)
                .RegisterMetadataFilesStandIns(configuration)
                .RegisterBaseContactStandIns(configuration)
                .RegisterPimQrProductionStandIns(configuration);
        }
    }
}
