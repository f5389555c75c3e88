// Stand-in for the maker's GALREVAN.Framework.DB module (not available here).
using Microsoft.Extensions.Configuration;

namespace GALREVAN.Framework.DB;

/// <summary>Finds the connection string of a named database for an application.</summary>
public interface IDbConnectionStringResolver
{
    /// <summary>
    /// <c>ConnectionStrings:{name}_{applicationId}</c> when set (an application with its own database),
    /// else <c>ConnectionStrings:{name}</c>.
    /// </summary>
    string GetConnectionString(Guid applicationId, string name);
}

public class ConfigurationDbConnectionStringResolver : IDbConnectionStringResolver
{
    private readonly IConfiguration _configuration;

    public ConfigurationDbConnectionStringResolver(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public string GetConnectionString(Guid applicationId, string name)
    {
        return _configuration.GetConnectionString($"{name}_{applicationId}")
            ?? _configuration.GetConnectionString(name)
            ?? throw new InvalidOperationException($"ConnectionStrings:{name} is not set");
    }
}
