using GALREVAN.Framework.Business;
using GALREVAN.ProductTraceability.Business;
using GALREVAN.StandIns;
using GALREVAN.Stubs.Ledger;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;

namespace GALREVAN.ProductTraceability.Tests;

/// <summary>
/// Does the host's part for a test: a ledger stand-in on a loopback port, configuration pointing the
/// platform stand-ins at SQLite files in a fresh folder, the platform stand-ins' registration, then
/// the project's own registration.
/// </summary>
public sealed class TestHost : IAsyncDisposable
{
    public static readonly Guid RootApplicationId = Guid.Parse("7d4a1f55-0000-4000-8000-000000000001");
    /// <summary>
    /// Settings gives each name its own ConnectionStrings entry pointing at a SQLite file in the
    /// test folder, so separate hosts never share a database.
    /// </summary>
    public static readonly string[] DbContexts =
    {
        "LoggingDbContext", "IdentityDataContext", "DictionarySqlDbContext", "FileMngDataContext", "MetadataSqlServerDbContext",
        "BaseServiceDbContext", "MussuranaDbContext", "PIMServiceDbContext", "QRServiceDbContext", "SProductionDbContext",
    };

    public string Folder { get; }
    public string LedgerUrl { get; }
    public IConfiguration Configuration { get; }
    public ServiceProvider Provider { get; }
    private readonly WebApplication _ledger;

    private TestHost(string folder, WebApplication ledger, IConfiguration configuration, ServiceProvider provider)
    {
        Folder = folder;
        _ledger = ledger;
        LedgerUrl = LedgerServer.BaseAddress(ledger);
        Configuration = configuration;
        Provider = provider;
    }

    public static Dictionary<string, string?> Settings(string folder, string ledgerUrl)
    {
        var settings = new Dictionary<string, string?>
        {
            ["ApplicationIdRoot:ApplicationId"] = RootApplicationId.ToString(),
            ["BlockchainObreVexSettings:BlockchainBaseUrl"] = ledgerUrl,
            ["BlockchainObreVexSettings:Type"] = "1",
            ["BlockchainObreVexSettings:Signer"] = "tests",
            ["BlockchainObreVexSettings:Channel"] = "traceability",
            ["BlockchainObreVexSettings:ChainCode"] = "events",
            ["ProductTraceabilityDBSettings:ConnectionString"] = "Server=127.0.0.1;Database=ProductTraceability",
            ["QRServiceSettings:ImageFolder"] = Path.Combine(folder, "qr"),
            ["QRServiceSettings:ImageBaseUrl"] = ledgerUrl + "/files",
            ["EmailServiceSettings:PickupDirectory"] = Path.Combine(folder, "mail"),
            ["FileSettings:RootFolder"] = Path.Combine(folder, "files"),
            ["AdminFESettings:AdminUrl"] = "http://127.0.0.1/admin",
        };
        foreach (var name in DbContexts)
        {
            settings[$"ConnectionStrings:{name}"] = $"Data Source={Path.Combine(folder, name + ".db")}";
        }
        return settings;
    }

    public static async Task<TestHost> StartAsync(Action<IServiceCollection>? configure = null)
    {
        var folder = Directory.CreateTempSubdirectory("traceability-tests-").FullName;
        // Port 0 lets the OS choose a free loopback port. The real address is read back through
        // LedgerServer.BaseAddress only after StartAsync, which is why configuration is built
        // after this step.
        var ledger = LedgerServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--Files:Root=" + Path.Combine(folder, "qr") });
        await ledger.StartAsync();
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(Settings(folder, LedgerServer.BaseAddress(ledger))).Build();

        var services = new ServiceCollection();
        services.AddSingleton<IConfiguration>(configuration);
        services.AddLogging();
        services.AddSingleton<IWebHostEnvironment>(new TestWebHostEnvironment());
        services.RegisterPlatformStandIns(configuration);
        services.RegisterProductTraceabilityServiceComponents(configuration);
        // Runs after the project's registration, so descriptors a test adds come last and win when
        // a single service is resolved.
        configure?.Invoke(services);
        return new TestHost(folder, ledger, configuration, services.BuildServiceProvider());
    }

    /// <summary>Resolves a service from a new scope, as one request of the host would.</summary>
    public T Get<T>() where T : notnull => Provider.CreateScope().ServiceProvider.GetRequiredService<T>();

    /// <summary>
    /// Builds the caller identity passed to services; a fresh user id is drawn on each call unless
    /// one is given.
    /// </summary>
    public static RequestUser Actor(Guid applicationId, Guid? userId = null) =>
        new RequestUser { ApplicationId = applicationId, UserId = userId ?? Guid.NewGuid(), UserName = "tester" };

    /// <summary>
    /// Disposing the provider first closes services holding SQLite connections, and clearing the
    /// pools releases the file handles so the folder can be deleted. A folder still locked only
    /// raises IOException, which is ignored so cleanup cannot fail a test.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        await Provider.DisposeAsync();
        await _ledger.StopAsync();
        await _ledger.DisposeAsync();
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }

    /// <summary>
    /// Minimal environment for services that ask for IWebHostEnvironment; both file providers are
    /// empty, so nothing can be read through them.
    /// </summary>
    private sealed class TestWebHostEnvironment : IWebHostEnvironment
    {
        public string WebRootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "wwwroot");
        public IFileProvider WebRootFileProvider { get; set; } = new NullFileProvider();
        public string ApplicationName { get; set; } = "GALREVAN.ProductTraceability.Tests";
        public IFileProvider ContentRootFileProvider { get; set; } = new NullFileProvider();
        public string ContentRootPath { get; set; } = AppContext.BaseDirectory;
        public string EnvironmentName { get; set; } = "Development";
    }
}
