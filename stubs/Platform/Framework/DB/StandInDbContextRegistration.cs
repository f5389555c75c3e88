// Stand-in helper (not part of the maker's platform): registers a platform stand-in DbContext on SQLite.
using System.Collections.Concurrent;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace GALREVAN.Framework.DB
{
    /// <summary>
    /// Registers a stand-in DbContext on SQLite. The connection string is read from
    /// <c>ConnectionStrings:&lt;context class name&gt;</c>; the schema is created on first use.
    /// </summary>
    public static class StandInDbContextRegistration
    {
        private static readonly ConcurrentDictionary<string, bool> Created = new();

        public static IServiceCollection AddStandInSqliteDbContext<TContext>(this IServiceCollection services, IConfiguration configuration)
            where TContext : DbContext
        {
            var name = typeof(TContext).Name;
            var connectionString = configuration.GetConnectionString(name)
                ?? throw new InvalidOperationException($"ConnectionStrings:{name} is not set");
            services.TryAddScoped(provider =>
            {
                var options = new DbContextOptionsBuilder<TContext>().UseSqlite(connectionString).Options;
                var context = (TContext)ActivatorUtilities.CreateInstance(provider, typeof(TContext), options);
                Created.GetOrAdd(connectionString, _ => context.Database.EnsureCreated() || true);
                return context;
            });
            return services;
        }
    }
}
