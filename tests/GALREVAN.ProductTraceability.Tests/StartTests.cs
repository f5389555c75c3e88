using GALREVAN.ProductTraceability.Business;
using GALREVAN.StandIns;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.ProductTraceability.Tests;

public class StartTests
{
    [Fact]
    public async Task Registration_resolves_every_service_it_adds()
    {
        await using var host = await TestHost.StartAsync();
        var configuration = host.Configuration;
        var services = new ServiceCollection();
        services.AddSingleton(configuration);
        services.AddLogging();
        services.AddSingleton(host.Provider.GetRequiredService<IWebHostEnvironment>());
        services.RegisterPlatformStandIns(configuration);
        // Descriptors before this index belong to the platform, so only later ones are checked.
        var platformCount = services.Count;
        services.RegisterProductTraceabilityServiceComponents(configuration);
        // Open generic definitions are dropped because GetServices cannot resolve them without
        // type arguments.
        var added = services.Skip(platformCount).Select(d => d.ServiceType).Where(t => !t.IsGenericTypeDefinition).Distinct().ToList();

        using var provider = services.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true, ValidateScopes = true });
        using var scope = provider.CreateScope();
        Assert.Contains(typeof(IExecutionWorkService), added);
        foreach (var type in added)
        {
            Assert.NotEmpty(scope.ServiceProvider.GetServices(type));
        }
    }
}
