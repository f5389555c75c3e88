// Stand-in registration (not part of the maker's platform): registers the GALREVAN.Framework stand-ins.
using GALREVAN.Framework.Cache;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.Logging;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace GALREVAN.StandIns;

public static class FrameworkStandInRegistration
{
    public static IServiceCollection RegisterFrameworkStandIns(this IServiceCollection services, IConfiguration configuration)
    {
        SqliteDapperTypeHandlers.Register();
        services.AddMemoryCache();
        services.TryAddSingleton<ICacheService, MemoryCacheService>();
        services.TryAddSingleton<IDbConnectionStringResolver, ConfigurationDbConnectionStringResolver>();
        services.AddStandInSqliteDbContext<LoggingDbContext>(configuration);
        services.TryAddScoped<ILoggingService, LoggingService>();
        return services;
    }
}
