// Example host: does the host's part, then saves an execution work on the ledger stand-in and lists it back.
// First start the ledger stand-in: dotnet run --project stubs/Ledger -- --urls http://127.0.0.1:5080
using GALREVAN.ProductTraceability.Business;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.SProduction.DB;
using GALREVAN.SProduction.Entities;
using GALREVAN.StandIns;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;

// The stand-ins' SQLite files go to data/ next to the program.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);
// The relative paths here and in appsettings.json resolve against the program folder only because
// the current directory was switched just before; CreateDirectory does nothing when data already
// exists.
Directory.CreateDirectory("data");
// AddJsonFile without the optional flag throws when appsettings.json is not in the program folder.
var configuration = new ConfigurationBuilder().AddJsonFile("appsettings.json").Build();
var services = new ServiceCollection();
services.AddSingleton<IConfiguration>(configuration);
services.AddLogging();
// Services that ask for the web host environment get the fixed values of ExampleEnvironment, since
// no web host runs here.
services.AddSingleton<IWebHostEnvironment, ExampleEnvironment>();
services.RegisterPlatformStandIns(configuration);
services.RegisterProductTraceabilityServiceComponents(configuration);
await using var provider = services.BuildServiceProvider();
// Scoped registrations give one instance per scope, so everything resolved below shares this
// scope's instances for the whole run.
using var scope = provider.CreateScope();
var sp = scope.ServiceProvider;

// Fresh ids on every run, so each run writes under a new application and lists only its own
// records.
var (app, actor, productId) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());

// A routing with three steps (rows of the SProduction stand-in) and a production on it; the production gets "InfoGraphisc".
var db = sp.GetRequiredService<SProductionDbContext>();
var routing = new Routing { Id = Guid.NewGuid(), ApplicationId = app, Name = "Rice growing" };
db.Routings.Add(routing);
// Sequence follows the array index: Sowing 0, Watering 1, Harvest 2; each step gets a new work
// center id.
db.RoutingWorkcenters.AddRange(new[] { "Sowing", "Watering", "Harvest" }.Select((name, i) =>
    new RoutingWorkcenter { Id = Guid.NewGuid(), ApplicationId = app, RoutingId = routing.Id, Name = name, WorkCenterId = Guid.NewGuid(), Sequence = i }));
// The routing rows are written before the production that refers to the routing's id is created.
await db.SaveChangesAsync();
var productions = sp.GetRequiredService<IProductionService>();
var production = await productions.CreateAsync(app, new Production { RoutingId = routing.Id, ProductId = productId, ProductQty = 1000 }, actor);

var works = sp.GetRequiredService<IExecutionWorkService>();
// ExecutionWorkName is the same text as the second routing step above.
await works.SaveAsync(app, new ExecutionWorkModel
{
    ExecutionWorkName = "Watering", ExecutionDate = DateTime.Today, WorkDescription = "Morning watering of field 3",
    ProductId = productId, ProductName = "Jasmine rice", ProductionId = production.Id, ProductionName = production.Name!,
    ExecutionTeams = new() { "Team A" },
}, actor);

var list = await works.GetAllAsync(app, new ExecutionWorkQueryModel { ProductionId = production.Id });
Console.WriteLine($"Execution works of production {production.Name} ({list.FetchedRecordsCount}):");
foreach (var w in list.Data.Select(d => d.Info))
    Console.WriteLine($"  {w.ExecutionDate:yyyy-MM-dd} {w.ExecutionWorkName} | product {w.ProductName} | production {w.ProductionName} | teams {string.Join(", ", w.ExecutionTeams)} | {w.WorkDescription}");
// Single throws unless exactly one metadata entry is named InfoGraphisc; its FieldValues is parsed
// as a JSON array of steps.
var steps = (await productions.FindAsync(app, production.Id))!.MetadataContentObjs.Single(m => m.FieldName == "InfoGraphisc").FieldValues!;
// Every step must carry a boolean isActive and a string name, or the casts throw.
Console.WriteLine("Active routing steps: " + string.Join(", ", System.Text.Json.Nodes.JsonNode.Parse(steps)!.AsArray()
    .Where(s => (bool)s!["isActive"]!).Select(s => (string)s!["name"]!)));

/// <summary>
/// Fixed values: both file providers are NullFileProvider, which finds no files, and the content
/// root is the program folder.
/// </summary>
sealed class ExampleEnvironment : IWebHostEnvironment
{
    public string WebRootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "wwwroot");
    public IFileProvider WebRootFileProvider { get; set; } = new NullFileProvider();
    public string ApplicationName { get; set; } = "Example";
    public IFileProvider ContentRootFileProvider { get; set; } = new NullFileProvider();
    public string ContentRootPath { get; set; } = AppContext.BaseDirectory;
    public string EnvironmentName { get; set; } = "Development";
}
