/*
 * Exercises the ledger-backed record services for execution works, packaging lots, inventory
 * trades, delivery orders and shipping routes through one shared host. LedgerFixture puts a
 * handler on the "BlockchainClient" HttpClient that records each request's X-ApplicationId in
 * AppIds, so a test can check which application a ledger call went under. Tests isolate their data
 * by using fresh application ids. The Save, Code and Created helpers pick a service by a kind
 * string, so one theory covers several services. The tests fall into plain jobs (save, get,
 * delete, list, lookups), save hooks that mark steps active in a production's metadata, and rules
 * such as search, paging, code availability and client error messages.
 */
using System.Text.Json.Nodes;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.ProductTraceability.Business;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.ProductTraceability.DB.Configs;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.SProduction.DB;
using GALREVAN.SProduction.Entities;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.ProductTraceability.Tests;

/// <summary>One host (ledger stand-in + stand-ins) for the class; each test works in its own application ids.</summary>
public sealed class LedgerFixture : IAsyncLifetime
{
    public TestHost Host { get; private set; } = null!;
    /// <summary>The X-ApplicationId of every ledger request.</summary>
    public List<string> AppIds { get; } = new();
    /// <summary>
    /// Adding a handler to the same named client puts Recorder in front of that client's primary
    /// handler, so it sees every ledger request.
    /// </summary>
    public async Task InitializeAsync() =>
        Host = await TestHost.StartAsync(s => s.AddHttpClient("BlockchainClient").AddHttpMessageHandler(() => new Recorder(AppIds)));
    public async Task DisposeAsync() => await Host.DisposeAsync();

    sealed class Recorder(List<string> seen) : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            // Single throws unless the request carries exactly one X-ApplicationId value.
            seen.Add(request.Headers.GetValues("X-ApplicationId").Single());
            return base.SendAsync(request, ct);
        }
    }
}

public class LedgerRecordTests(LedgerFixture fixture) : IClassFixture<LedgerFixture>
{
    /// <summary>
    /// These ids are static, so every test in the class shares them: P1 and P2 act as product ids,
    /// R1 and R2 as production ids.
    /// </summary>
    static readonly Guid Actor = Guid.NewGuid(), P1 = Guid.NewGuid(), P2 = Guid.NewGuid(), R1 = Guid.NewGuid(), R2 = Guid.NewGuid();
    T Get<T>() where T : notnull => fixture.Host.Get<T>();
    static string Join(IEnumerable<string> names) => string.Join(",", names.Order());

    /// <summary>
    /// The default id (Guid.Empty) makes a new record; passing an existing id updates it. The day
    /// is the day of month of the execution date, and the one team is checked by the by-production
    /// test.
    /// </summary>
    static ExecutionWorkModel Work(string name, Guid product, Guid production, int day, Guid id = default) => new()
    { ExecutionWorkId = id, ExecutionWorkName = name, ProductId = product, ProductionId = production, ExecutionDate = new DateTime(2024, 3, day), ExecutionTeams = new() { "team A" } };

    /// <summary>
    /// Each entity code becomes a product entity with a fresh id; the lookup test searches by these
    /// codes.
    /// </summary>
    static PackagingLotModel Lot(string code, Guid enterprise = default, Guid id = default, params string[] entityCodes) => new()
    {
        PackagingLotId = id, PackagingLotCode = code, ProductId = P1, EnterpriseId = enterprise, MetadataObj = new(),
        ProductEntities = entityCodes.Select(c => new ProductEntity { ProductEntityId = Guid.NewGuid(), ProductEntityCode = c }).ToList(),
    };

    /// <summary>
    /// All the entities go on one trade product of product P1; the day is the day of month of the
    /// trade date.
    /// </summary>
    static InventoryTradeModel Trade(string code, Guid lot, Guid[] entities, int type = 0, Guid warehouse = default, int day = 1, Guid id = default) => new()
    {
        InventoryTradeId = id, RecordCode = code, ExecutionWorkTypeEnum = type, WarehouseId = warehouse, TradeDate = new DateTime(2024, 4, day),
        TradeProducts = new() { new() { ProductId = P1, PackagingLotId = lot, Details = entities.Select(e => new TradeProductDetail { ProductEntityId = e }).ToList() } },
    };

    /// <summary>
    /// The order has one shipment with one delivery product holding the given entities.
    /// </summary>
    static DeliveryOrderModel Order(string code, Guid lot, Guid[] entities, Guid id = default) => new()
    {
        DeliveryOrderId = id, DeliveryOrderCode = code,
        Shipments = new() { new() { DeliveryProducts = new() { new() { ProductId = P1, PackagingLotId = lot, Details = entities.Select(e => new DeliveryProductDetail { ProductEntityId = e }).ToList() } } } },
    };

    /// <summary>
    /// The spare van (type 2) is listed before the main truck (type 1); the list test expects "Main
    /// truck" as the main vehicle, so the main vehicle is not simply the first one listed.
    /// </summary>
    static ShippingRouteModel Route(string code, Guid id = default, params (Guid Id, float Weight, float Dimension)[] orders) => new()
    {
        ShippingRouteId = id, ShippingRouteCode = code,
        Vehicles = new() { new() { VehicleName = "Spare van", VehicleTypeEnum = 2 }, new() { VehicleName = "Main truck", VehicleTypeEnum = 1 } },
        DeliveryOrders = orders.Select(o => new DeliveryOrder { DeliveryOrderId = o.Id, DeliveryOrderWeight = o.Weight, DeliveryOrderDimension = o.Dimension }).ToList(),
    };

    /// <summary>Saves one record of the kind with the code (the work's name) and returns its id.</summary>
    async Task<Guid> Save(string kind, Guid app, string code, Guid id = default) => kind switch
    {
        "work" => (await Get<IExecutionWorkService>().SaveAsync(app, Work(code, P1, R1, 1, id), Actor)).Info.ExecutionWorkId,
        "lot" => (await Get<IPackagingLotService>().SaveAsync(app, Lot(code, id: id), Actor)).Info.PackagingLotId,
        "trade" => (await Get<IInventoryTradeService>().SaveAsync(app, Trade(code, Guid.NewGuid(), new[] { Guid.NewGuid() }, id: id), Actor)).Info.InventoryTradeId,
        "order" => (await Get<IDeliveryOrderService>().SaveAsync(app, Order(code, Guid.NewGuid(), new[] { Guid.NewGuid() }, id), Actor)).Info.DeliveryOrderId,
        _ => (await Get<IShippingRouteService>().SaveAsync(app, Route(code, id, (Guid.NewGuid(), 1, 1)), Actor)).Info.ShippingRouteId,
    };

    /// <summary>
    /// Only the work and lot branches return null for a missing record; the delete test relies on
    /// this.
    /// </summary>
    async Task<string?> Code(string kind, Guid app, Guid id) => kind switch
    {
        "work" => (await Get<IExecutionWorkService>().GetAsync(app, id))?.Info.ExecutionWorkName,
        "lot" => (await Get<IPackagingLotService>().GetAsync(app, id))?.Info.PackagingLotCode,
        "trade" => (await Get<IInventoryTradeService>().GetAsync(app, id)).Info.RecordCode,
        "order" => (await Get<IDeliveryOrderService>().GetAsync(app, id)).Info.DeliveryOrderCode,
        _ => (await Get<IShippingRouteService>().GetAsync(app, id)).Info.ShippingRouteCode,
    };

    /// <summary>
    /// Used to check that an update keeps the original creation time.
    /// </summary>
    async Task<DateTime> Created(string kind, Guid app, Guid id) => kind switch
    {
        "work" => (await Get<IExecutionWorkService>().GetAsync(app, id)).Info.CreatedOnDate,
        "lot" => (await Get<IPackagingLotService>().GetAsync(app, id))!.Info.CreatedOnDate,
        "trade" => (await Get<IInventoryTradeService>().GetAsync(app, id)).Info.CreatedOnDate,
        "order" => (await Get<IDeliveryOrderService>().GetAsync(app, id)).Info.CreatedOnDate,
        _ => (await Get<IShippingRouteService>().GetAsync(app, id)).Info.CreatedOnDate,
    };

    /// <summary>Watering (P1, R1, 1 March), Fertilizing (P1, R2, 5 March), Harvest (P2, R1, 10 March).</summary>
    async Task SeedWorks(Guid app)
    {
        // The filter expectations follow from this seed: R1 selects Harvest and Watering, and P1
        // selects Fertilizing and Watering.
        foreach (var w in new[] { Work("Watering", P1, R1, 1), Work("Fertilizing", P1, R2, 5), Work("Harvest", P2, R1, 10) })
            await Get<IExecutionWorkService>().SaveAsync(app, w, Actor);
    }

    // ---- the jobs ----

    [Theory]
    [InlineData("work")]
    [InlineData("lot")]
    [InlineData("trade")]
    [InlineData("order")]
    [InlineData("route")]
    public async Task Save_creates_and_updates_records_and_get_reads_each_back(string kind)
    {
        var app = Guid.NewGuid();
        // Two records make sure that updating the first leaves the second unchanged.
        var ids = new[] { await Save(kind, app, "first"), await Save(kind, app, "second") };
        var created = await Created(kind, app, ids[0]);
        // Saving with an existing id must return that id, i.e. update rather than insert.
        Assert.Equal(ids[0], await Save(kind, app, "first edited", ids[0]));
        Assert.Equal(new[] { "first edited", "second" }, new[] { await Code(kind, app, ids[0]), await Code(kind, app, ids[1]) });
        // An update must not change the creation time.
        Assert.Equal(created, await Created(kind, app, ids[0]));
    }

    [Theory]
    [InlineData("work")]
    [InlineData("lot")]
    public async Task Delete_returns_the_record_and_removes_only_it(string kind)
    {
        var app = Guid.NewGuid();
        var ids = new[] { await Save(kind, app, "first"), await Save(kind, app, "second") };
        // The delete result must carry the removed record's own data.
        var removed = kind == "work"
            ? (await Get<IExecutionWorkService>().DeleteAsync(app, ids[0])).Info.ExecutionWorkName
            : (await Get<IPackagingLotService>().DeleteAsync(app, ids[0])).Info.PackagingLotCode;
        Assert.Equal("first", removed);
        Assert.Null(await Code(kind, app, ids[0]));
        Assert.Equal("second", await Code(kind, app, ids[1]));
    }

    [Fact]
    public async Task ExecutionWork_list_in_one_application_filters_by_production_and_product()
    {
        var app = Guid.NewGuid();
        await SeedWorks(app);
        // The same three works in another application must not appear, so the unfiltered list
        // stays at three names.
        await SeedWorks(Guid.NewGuid());
        // Join sorts the names, so the service's order does not matter.
        async Task<string> List(ExecutionWorkQueryModel q) => Join((await Get<IExecutionWorkService>().GetAllAsync(app, q)).Data.Select(d => d.Info.ExecutionWorkName));
        Assert.Equal("Fertilizing,Harvest,Watering", await List(new()));
        Assert.Equal("Harvest,Watering", await List(new() { ProductionId = R1 }));
        Assert.Equal("Fertilizing,Watering", await List(new() { ProductId = P1 }));
        // Both filters apply together: only Watering has both P1 and R1.
        Assert.Equal("Watering", await List(new() { ProductId = P1, ProductionId = R1 }));
    }

    [Fact]
    public async Task ExecutionWork_by_production_lists_its_works_with_full_info()
    {
        var app = Guid.NewGuid();
        await SeedWorks(app);
        var works = await Get<IExecutionWorkService>().GetByProductionIdAndExecutionAsync(app, R1);
        Assert.Equal("Harvest,Watering", Join(works.Select(w => w.Info.ExecutionWorkName)));
        // Each work comes back with its execution teams, not just its name.
        Assert.All(works, w => Assert.Equal(new[] { "team A" }, w.Info.ExecutionTeams));
    }

    [Fact]
    public async Task PackagingLot_list_in_one_application_searches_codes_and_filters_enterprise()
    {
        var (app, e1, e2) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var lots = Get<IPackagingLotService>();
        foreach (var lot in new[] { Lot("RICE.01", e1), Lot("RICE02", e2), Lot("TEA01", e1) }) await lots.SaveAsync(app, lot, Actor);
        // RICE03 is saved in another application, so no list here may return it.
        await lots.SaveAsync(Guid.NewGuid(), Lot("RICE03", e1), Actor);
        async Task<string> List(PackagingLotQueryModel q) => Join((await lots.GetAllAsync(app, q)).Data.Select(d => d.Info.PackagingLotCode));
        Assert.Equal("RICE.01,RICE02,TEA01", await List(new()));
        Assert.Equal("RICE.01,TEA01", await List(new() { EnterpriseId = e1 }));
        // "rice" matches RICE.01 and RICE02, so the search ignores case.
        Assert.Equal("RICE.01,RICE02", await List(new() { ListTextSearch = new() { "rice" } }));
        // "E.0" matches only RICE.01; a regex wildcard dot would also match "E02" in RICE02, so
        // the dot is matched literally here.
        Assert.Equal("RICE.01", await List(new() { ListTextSearch = new() { "E.0" } }));
    }

    [Fact]
    public async Task PackagingLot_found_by_product_entity_code_and_by_lot_code_whole_and_ignoring_case()
    {
        var app = Guid.NewGuid();
        var lots = Get<IPackagingLotService>();
        await lots.SaveAsync(app, Lot("LOTA", entityCodes: new[] { "8930001-L1-001", "8930001-L1-002" }), Actor);
        await lots.SaveAsync(app, Lot("LOTB", entityCodes: new[] { "8930001-L2-001" }), Actor);
        await lots.SaveAsync(Guid.NewGuid(), Lot("LOTC", entityCodes: new[] { "8930001-L3-001" }), Actor);
        // The lowercase entity code still finds LOTA, so the match ignores case.
        Assert.Equal("LOTA", (await lots.GetByProductEntityCodeAsync(app, "8930001-l1-002")).Info.PackagingLotCode);
        Assert.Equal("LOTB", (await lots.GetByProductEntityCodeAsync(app, "8930001-L2-001")).Info.PackagingLotCode);
        // A prefix of an entity code finds nothing, so the whole code must match.
        Assert.Null((await lots.GetByProductEntityCodeAsync(app, "8930001-L1-00")).Info);
        // LOTC's entity belongs to another application, so nothing is found here.
        Assert.Null((await lots.GetByProductEntityCodeAsync(app, "8930001-L3-001")).Info);
        Assert.Equal("LOTB", (await lots.GetByPackagingLotCodeAsync(app, "lotb")).Info.PackagingLotCode);
        // A prefix of a lot code does not match either.
        Assert.Null((await lots.GetByPackagingLotCodeAsync(app, "LOT")).Info);
    }

    [Fact]
    public async Task InventoryTrade_list_filters_by_code_type_warehouse_and_dates()
    {
        var (app, w1, w2) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var trades = Get<IInventoryTradeService>();
        // IN-001 has type 0, warehouse w1, day 1; IN-002 has type 1, w1, day 10; EX-003 has type
        // 1, w2, day 20.
        foreach (var t in new[] { Trade("IN-001", P1, new Guid[0], 0, w1, 1), Trade("IN-002", P1, new Guid[0], 1, w1, 10), Trade("EX-003", P1, new Guid[0], 1, w2, 20) })
            await trades.SaveAsync(app, t, Actor);
        async Task<string> List(InventoryTradeQueryModel q) => Join((await trades.GetAllAsync(app, q)).Data.Select(d => d.Info.RecordCode));
        Assert.Equal("EX-003,IN-001,IN-002", await List(new()));
        Assert.Equal("IN-001,IN-002", await List(new() { ListTextSearch = new() { "in-" } }));
        Assert.Equal("IN-001", await List(new() { ExecutionWorkTypeEnum = 0 }));
        Assert.Equal("EX-003", await List(new() { WarehouseId = w2 }));
        // Days 10 and 20 are both returned, so both date bounds are included.
        Assert.Equal("EX-003,IN-002", await List(new() { TradeDateStart = new DateTime(2024, 4, 10), TradeDateFinish = new DateTime(2024, 4, 20) }));
    }

    [Fact]
    public async Task DeliveryOrder_list_searches_codes_with_any_term()
    {
        var app = Guid.NewGuid();
        var orders = Get<IDeliveryOrderService>();
        foreach (var code in new[] { "DO-001", "DO-002", "RET.1" }) await orders.SaveAsync(app, Order(code, P1, new Guid[0]), Actor);
        async Task<string> List(params string[] terms) => Join((await orders.GetAllAsync(app, new() { ListTextSearch = terms.ToList() })).Data.Select(d => d.Info.DeliveryOrderCode));
        Assert.Equal("DO-001,DO-002,RET.1", await List());
        Assert.Equal("DO-001,DO-002", await List("do-"));
        // The terms are or-ed: "001" finds DO-001 and "t.1" finds RET.1.
        Assert.Equal("DO-001,RET.1", await List("001", "t.1"));
    }

    [Theory]
    [InlineData("trade")]
    [InlineData("order")]
    public async Task Trades_and_orders_are_found_by_product_entity_and_by_packaging_lot(string kind)
    {
        var (app, lot1, lot2, e1, e2, e3) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        // e2 appears in T1 and T2, and lot2 in T2 and T3, so both lookups expect two codes.
        var records = new[] { ("T1", lot1, new[] { e1, e2 }), ("T2", lot2, new[] { e2 }), ("T3", lot2, new[] { e3 }) };
        if (kind == "trade")
        {
            var s = Get<IInventoryTradeService>();
            foreach (var (code, lot, entities) in records) await s.SaveAsync(app, Trade(code, lot, entities), Actor);
            Assert.Equal("T1,T2", Join((await s.GetByProductEntityIdAsync(app, e2)).Select(r => r.Info.RecordCode)));
            Assert.Equal("T2,T3", Join((await s.GetByPackagingLotIdAsync(app, lot2)).Select(r => r.Info.RecordCode)));
        }
        else
        {
            var s = Get<IDeliveryOrderService>();
            foreach (var (code, lot, entities) in records) await s.SaveAsync(app, Order(code, lot, entities), Actor);
            Assert.Equal("T1,T2", Join((await s.GetByProductEntityIdAsync(app, e2)).Select(r => r.Info.DeliveryOrderCode)));
            Assert.Equal("T2,T3", Join((await s.GetByPackagingLotIdAsync(app, lot2)).Select(r => r.Info.DeliveryOrderCode)));
        }
    }

    [Fact]
    public async Task ShippingRoute_list_gives_main_vehicle_and_totals_and_routes_are_found_by_delivery_orders()
    {
        var (app, o1, o2, o3) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var routes = Get<IShippingRouteService>();
        // R1 totals: weight 10.5 + 4.5 = 15, dimension 2 + 1.5 = 3.5, and 2 orders.
        await routes.SaveAsync(app, Route("R1", default, (o1, 10.5f, 2f), (o2, 4.5f, 1.5f)), Actor);
        await routes.SaveAsync(app, Route("R2", default, (o3, 3f, 0.5f)), Actor);
        var r1 = (await routes.GetAllAsync(app, new())).Data.Select(d => d.Info).Single(r => r.ShippingRouteCode == "R1");
        Assert.Equal(("Main truck", 15f, 3.5f, 2), (r1.MainVehicle, r1.TotalDeliveryOrderWeight, r1.TotalDeliveryOrderDimension, r1.TotalDeliveryOrder));
        // o2 is on R1 and o3 on R2, so a route is returned if it holds any of the given orders.
        Assert.Equal("R1,R2", Join((await routes.GetByDeliveryOrderIdsAsync(app, new() { o2, o3 })).Select(r => r.Info.ShippingRouteCode)));
        Assert.Equal("R1", Join((await routes.GetByDeliveryOrderIdsAsync(app, new() { o1 })).Select(r => r.Info.ShippingRouteCode)));
    }

    // ---- the save hooks ----

    /// <summary>A routing with the steps (in the SProduction stand-in's tables) and a production on it, created through IProductionService.</summary>
    async Task<Guid> CreateProduction(Guid app, params (string Name, Guid WorkCenterId)[] steps)
    {
        var routingId = Guid.NewGuid();
        var db = Get<SProductionDbContext>();
        db.Routings.Add(new Routing { Id = routingId, ApplicationId = app, Name = "Rice routing" });
        // Steps get Sequence 0, 1, 2… in the order given.
        db.RoutingWorkcenters.AddRange(steps.Select((s, i) => new RoutingWorkcenter { Id = Guid.NewGuid(), ApplicationId = app, RoutingId = routingId, Name = s.Name, WorkCenterId = s.WorkCenterId, Sequence = i }));
        await db.SaveChangesAsync();
        // The production is created through the service, so any metadata it builds comes from its
        // own code.
        return (await Get<IProductionService>().CreateAsync(app, new Production { RoutingId = routingId, ProductId = P1 }, Actor)).Id;
    }

    async Task<string> ActiveSteps(Guid app, Guid productionId)
    {
        var production = await Get<IProductionService>().FindAsync(app, productionId);
        // Single throws unless there is exactly one "InfoGraphisc" metadata entry; its value is a
        // JSON array of steps, each with "name" and "isActive".
        var steps = JsonNode.Parse(production!.MetadataContentObjs.Single(m => m.FieldName == "InfoGraphisc").FieldValues!)!.AsArray();
        // Gives an empty string when no step is active.
        return Join(steps.Where(s => (bool)s!["isActive"]!).Select(s => (string)s!["name"]!));
    }

    [Fact]
    public async Task ExecutionWork_after_save_marks_the_step_of_its_name_active_in_the_production_or_none_when_no_step_matches()
    {
        var app = Guid.NewGuid();
        var production = await CreateProduction(app, ("Sowing", Guid.NewGuid()), ("Watering", Guid.NewGuid()), ("Harvest", Guid.NewGuid()));
        // A new production starts with no active step.
        Assert.Equal("", await ActiveSteps(app, production));
        await Get<IExecutionWorkService>().SaveAsync(app, Work("Watering", P1, production, 1), Actor);
        await Get<IExecutionWorkService>().SaveAsync(app, Work("Harvest", P1, production, 9), Actor);
        // Each saved work activates the step whose name equals the work's name.
        Assert.Equal("Harvest,Watering", await ActiveSteps(app, production));
        await Get<IExecutionWorkService>().SaveAsync(app, Work("Weeding", P1, production, 5), Actor); // no step of that name
        // A non-matching work neither adds a step nor clears the active ones.
        Assert.Equal("Harvest,Watering", await ActiveSteps(app, production));
    }

    [Fact]
    public async Task PackagingLot_after_save_marks_the_step_of_its_work_center_active_in_the_production_or_none_when_no_step_matches()
    {
        var (app, packing, storing) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var production = await CreateProduction(app, ("Harvest", Guid.NewGuid()), ("Packing", packing), ("Storing", storing));
        var lot = Lot("LOT1");
        lot.ProductionId = production;
        // The lot's WorkCenterId metadata is matched to the Packing step's work center.
        lot.MetadataObj = new() { new MetadataValue { FieldName = "WorkCenterId", FieldValues = packing.ToString() } };
        await Get<IPackagingLotService>().SaveAsync(app, lot, Actor);
        Assert.Equal("Packing", await ActiveSteps(app, production));
        lot.MetadataObj = new() { new MetadataValue { FieldName = "WorkCenterId", FieldValues = Guid.NewGuid().ToString() } }; // no step of that work center
        await Get<IPackagingLotService>().SaveAsync(app, lot, Actor);
        // Packing stays active after a save whose work center matches no step.
        Assert.Equal("Packing", await ActiveSteps(app, production));
    }

    // ---- the rules ----

    [Fact]
    public async Task ExecutionWork_name_search_is_an_or_of_case_insensitive_regexes()
    {
        var app = Guid.NewGuid();
        await SeedWorks(app);
        // "WATER" matches Watering and "harv" matches Harvest regardless of case; a work matching
        // any term is listed.
        var list = await Get<IExecutionWorkService>().GetAllAsync(app, new() { ListTextSearch = new() { "WATER", "harv" } });
        Assert.Equal("Harvest,Watering", Join(list.Data.Select(d => d.Info.ExecutionWorkName)));
    }

    [Theory]
    [InlineData("work")]
    [InlineData("lot")]
    public async Task List_across_applications_goes_under_the_root_id_and_keeps_only_the_listed_ones(string kind)
    {
        var apps = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
        foreach (var app in apps) { await Save(kind, app, "first"); await Save(kind, app, "second"); }
        // Clearing the recorded ids before the call means only this listing's ledger requests are
        // counted.
        fixture.AppIds.Clear();
        var found = kind == "work"
            ? (await Get<IExecutionWorkService>().GetAllAppAsync(apps[..2], new() { PageSize = 100 })).Data.Select(d => d.Info.ApplicationId)
            : (await Get<IPackagingLotService>().GetAllAppAsync(apps[..2], new() { PageSize = 100 })).Data.Select(d => d.Info.ApplicationId);
        // The listing makes exactly one ledger request, and it goes under the root application id,
        // not any listed application.
        Assert.Equal(TestHost.RootApplicationId.ToString(), Assert.Single(fixture.AppIds));
        // The first two applications hold two records each, so four ids come back; the third
        // application's records are left out.
        Assert.Equal(new[] { apps[0], apps[0], apps[1], apps[1] }.Order(), found.Order());
    }

    [Theory]
    [InlineData(1, 5, "Fertilizing,Watering")]
    [InlineData(2, 5, "Fertilizing")]
    public async Task ExecutionWork_by_product_and_date_range_includes_both_bounds(int from, int to, string expected)
    {
        var app = Guid.NewGuid();
        await SeedWorks(app);
        // The P1 works fall on day 1 (Watering) and day 5 (Fertilizing); from day 1 both are in,
        // from day 2 only Fertilizing; Harvest belongs to P2.
        var works = await Get<IExecutionWorkService>().GetByProductIdAndExecutionDateAsync(app, P1, new DateTime(2024, 3, from), new DateTime(2024, 3, to));
        Assert.Equal(expected, Join(works.Select(w => w.Info.ExecutionWorkName)));
    }

    [Fact]
    public async Task Lists_page_by_the_bookmark_without_repeating_or_losing_records()
    {
        var app = Guid.NewGuid();
        await SeedWorks(app);
        await Save("work", app, "Pruning");
        await Save("work", app, "Weeding");
        // Five works in total with a page size of 2.
        var (seen, sizes, bookmark) = (new List<string>(), new List<int>(), (string?)null);
        do
        {
            var page = await Get<IExecutionWorkService>().GetAllAsync(app, new() { PageSize = 2, BookMark = bookmark });
            sizes.Add(page.FetchedRecordsCount);
            seen.AddRange(page.Data.Select(d => d.Info.ExecutionWorkName));
            bookmark = page.Bookmark;
        } while (sizes[^1] == 2);
        Assert.Equal(new[] { 2, 2, 1 }, sizes);
        // Each of the five names is seen exactly once across the pages.
        Assert.Equal("Fertilizing,Harvest,Pruning,Watering,Weeding", Join(seen));
    }

    /// <summary>
    /// "ab1" is taken in the application, so AB1 and Ab1 are not free and the check ignores case;
    /// ab2 exists only in another application and is free. Spaces are never allowed, and a dash
    /// blocks only lot codes, since "ab-2" is free for trades.
    /// </summary>
    [Theory]
    [InlineData("lot", "AB1", false)]
    [InlineData("lot", "ab2", true)]
    [InlineData("lot", "ab 2", false)]
    [InlineData("lot", "ab-2", false)]
    [InlineData("trade", "AB1", false)]
    [InlineData("trade", "ab-2", true)]
    [InlineData("trade", "ab 2", false)]
    [InlineData("order", "Ab1", false)]
    [InlineData("order", "a.1", true)]
    [InlineData("order", "ab 2", false)]
    [InlineData("route", "AB1", false)]
    [InlineData("route", "ab12", true)]
    [InlineData("route", "ab 2", false)]
    public async Task Code_is_available_only_when_free_in_the_application_and_without_space_or_lot_dash(string kind, string code, bool free)
    {
        var app = Guid.NewGuid();
        await Save(kind, app, "ab1");
        // This code is saved in a different application, so it must not block the same code here.
        await Save(kind, Guid.NewGuid(), "ab2");
        var available = kind switch
        {
            "lot" => await Get<IPackagingLotService>().CheckCodeIsAvailableAsync(app, code),
            "trade" => await Get<IInventoryTradeService>().CheckCodeIsAvailableAsync(app, code),
            "order" => await Get<IDeliveryOrderService>().CheckCodeIsAvailableAsync(app, code),
            _ => await Get<IShippingRouteService>().CheckCodeIsAvailableAsync(app, code),
        };
        Assert.Equal(free, available);
    }

    [Theory]
    [InlineData("list", IBlockchainService.MESSAGE_BLOCKCHAIN_GET_LIST_FAIL)]
    [InlineData("get", IBlockchainService.MESSAGE_BLOCKCHAIN_GET_FAIL)]
    [InlineData("save", IBlockchainService.MESSAGE_BLOCKCHAIN_TRANSACTION_CREATE_FAIL)]
    [InlineData("delete", IBlockchainService.MESSAGE_BLOCKCHAIN_TRANSACTION_DELETE_FAIL)]
    public async Task A_non_success_answer_throws_the_client_message(string call, string message)
    {
        var app = Guid.NewGuid();
        // The client points at a path under the ledger host that is expected to answer with a
        // non-success status; the host's client factory is reused.
        var client = new BlockchainClientApiService(new BlockchainObreVexSettings { BlockchainBaseUrl = fixture.Host.LedgerUrl + "/missing" },
            fixture.Host.Provider.GetRequiredService<IHttpClientFactory>());
        var args = new[] { new TransactionsArgsModel<ExecutionWorkModel> { Id = Guid.NewGuid(), Type = 1, Info = Work("w", P1, R1, 1) } };
        // Each call must throw exactly ArgumentException whose message is the matching interface
        // constant.
        var ex = await Assert.ThrowsAsync<ArgumentException>(() => call switch
        {
            "list" => client.GetListDataAsync<ExecutionWorkModel>(app, new() { "{\"type\":1}" }),
            "get" => client.GetDataAsync<ExecutionWorkModel>(app, Guid.NewGuid()),
            "save" => client.SaveDataAsync(app, args, Actor),
            _ => client.DeleteAsync(app, new[] { Guid.NewGuid() }),
        });
        Assert.Equal(message, ex.Message);
    }
}
