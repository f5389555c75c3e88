/*
 * TracingData runs once per test class as an xunit class fixture and seeds one application.
 * Products go straight into the PIM context and routing steps into the production context. An
 * enterprise, productions, works, lots, trades, deliveries, routes and QR stamps then go through
 * the registered services, in an order where each step uses ids returned by earlier ones. The
 * tests query that data through IProductTraceabilityService and compare diaries as Summary text.
 * They also probe production naming and GTIN check-digit generation and validation on the same
 * host.
 */
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.Dictionary.SystemParameters.Business;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.PIM.DB;
using GALREVAN.PIM.Entities;
using GALREVAN.ProductTraceability.Business;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.QRService.Business;
using GALREVAN.QRService.Entities;
using GALREVAN.QRService.Models;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.SProduction.DB;
using GALREVAN.SProduction.Entities;
using Microsoft.Extensions.DependencyInjection;
using ModelDeliveryOrder = GALREVAN.ProductTraceability.Business.Models.DeliveryOrder;

namespace GALREVAN.ProductTraceability.Tests;

/// <summary>One seeded application: a lot LOT001 with source lot LOT000, their trades, deliveries, routes and works.</summary>
public sealed class TracingData : IAsyncLifetime
{
    /// <summary>
    /// Static, so tests pass it without going through the fixture instance; a new id per run keeps
    /// these rows apart from other applications in the same stores.
    /// </summary>
    public static readonly Guid App = Guid.NewGuid();
    /// <summary>
    /// Const so InlineData can use it; it is the traced variant's GTINCode and the first part of
    /// each entity code, e.g. 8938500000010-LOT001-0001.
    /// </summary>
    public const string Gtin = "8938500000010";
    public TestHost Host { get; private set; } = null!;
    public Production Main { get; private set; } = null!;
    public Production Source { get; private set; } = null!;

    public async Task InitializeAsync()
    {
        Host = await TestHost.StartAsync();
        var actor = TestHost.Actor(App);
        var user = actor.UserId;
        using (var scope = Host.Provider.CreateScope())
        {
            // The traced template carries the type and category names the entity trace reports.
            // The plain template stores its GTIN under the key GTIN rather than GTINCode.
            var pim = scope.ServiceProvider.GetRequiredService<PIMServiceDbContext>();
            var tracedTmpl = new ProductTemplate { Id = Guid.NewGuid(), ApplicationId = App, Type = "traceability-product", Name = "Cà phê", ProductTypeName = "Nông sản", CategoryName = "Cà phê hạt", Description = "Rang xay" };
            Product = new ProductProduct { Id = Guid.NewGuid(), ApplicationId = App, ProductTmplId = tracedTmpl.Id, VariantFullName = "Cà phê 500g", MetadataContentObjs = Meta(("GTINCode", Gtin), ("BranchName", "Đắk Lắk"), ("ManufacturerName", "HTX A"), ("CareInstructions", "Nơi khô ráo")) };
            var plainTmpl = new ProductTemplate { Id = Guid.NewGuid(), ApplicationId = App, Type = "product", Name = "Hạt tiêu", MetadataContentObjs = Meta(("GTIN", "8938500000034"), ("ManufacturerName", "HTX B")) };
            var plainVariant = new ProductProduct { Id = Guid.NewGuid(), ApplicationId = App, ProductTmplId = plainTmpl.Id, MetadataContentObjs = Meta(("GTINCode", "6291041500213")) };
            PlainTemplateId = plainTmpl.Id;
            pim.AddRange(tracedTmpl, plainTmpl, Product, plainVariant);
            var sp = scope.ServiceProvider.GetRequiredService<SProductionDbContext>();
            RoutingId = Guid.NewGuid();
            sp.Routings.Add(new Routing { Id = RoutingId, ApplicationId = App, Name = "Quy trình cà phê" });
            // Sequences 1 and 2 match the workcenter order the stamp test expects.
            sp.RoutingWorkcenters.AddRange(new RoutingWorkcenter { Id = Guid.NewGuid(), ApplicationId = App, RoutingId = RoutingId, Name = "Gieo hạt", Sequence = 1 },
                new RoutingWorkcenter { Id = Guid.NewGuid(), ApplicationId = App, RoutingId = RoutingId, Name = "Thu hoạch", Sequence = 2 });
            await pim.SaveChangesAsync();
            await sp.SaveChangesAsync();
        }
        // The GLN list is a JSON string inside metadata; the trace tests expect 222, the entry
        // marked IsDefault, rather than the first entry, 111. Enterprise is read by Lot, so it is
        // created before any lot.
        Enterprise = (await Host.Get<IResPartnerService>().SaveAsync(App, new ResPartnerEntity { Name = "HTX A", MetadataObj = new() { new("Gcp", "8938500"), new("GlnList", "[{\"GlnCode\":\"111\"},{\"GlnCode\":\"222\",\"IsDefault\":true}]") } }, actor)).Id;
        // Both productions share the routing; Main also backs LOT100, and its id is the object the
        // stamp is related to.
        Main = await Host.Get<IProductionService>().CreateAsync(App, new Production { RoutingId = RoutingId }, user);
        Source = await Host.Get<IProductionService>().CreateAsync(App, new Production { RoutingId = RoutingId }, user);

        var works = Host.Get<IExecutionWorkService>();
        // Saved out of date order, day 20 before day 10, so the expected day-10-first diaries
        // cannot come from insertion order.
        await works.SaveAsync(App, Work("Thu hoạch", Main.Id, 20), user);
        await works.SaveAsync(App, Work("Gieo hạt", Main.Id, 10), user);
        await works.SaveAsync(App, Work("Gieo hạt", Source.Id, 5), user);

        var lots = Host.Get<IPackagingLotService>();
        // LOT000 is saved before LOT001, which names it in PackagingSourceCodes; the returned Info
        // supplies the PackagingLotId that Trade and Order read.
        var source = (await lots.SaveAsync(App, Lot("LOT000", Product.Id, Source.Id), user)).Info;
        var main = Lot("LOT001", Product.Id, Main.Id, "LOT000");
        // Codes take the form Gtin-lot-serial; index 0 is serial 0001 and index 1 is 0002, the
        // indexes Trade and Order take.
        main.ProductEntities = new() { Entity($"{Gtin}-LOT001-0001"), Entity($"{Gtin}-LOT001-0002") };
        main = (await lots.SaveAsync(App, main, user)).Info;
        // LOT100 points at the plain template and at Main, and has no source, trades or
        // deliveries.
        await lots.SaveAsync(App, Lot("LOT100", plainTmpl: true), user);

        var trades = Host.Get<IInventoryTradeService>();
        // IT-1 (day 3) names entity 0001, IT-2 (day 1) names 0002, and IT-3 names none. Tracing
        // 0001 therefore expects IT-1 only, while tracing lot LOT001 expects IT-2 before IT-1.
        await trades.SaveAsync(App, Trade("IT-1", main, 0, 3), user);
        await trades.SaveAsync(App, Trade("IT-2", main, 1, 1), user);
        await trades.SaveAsync(App, Trade("IT-3", source, null, 2), user);
        var orders = Host.Get<IDeliveryOrderService>();
        // DO-1 and SR-1 belong to LOT001; DO-2 and SR-2 belong to LOT000 and appear only in its
        // diary.
        var mainOrder = (await orders.SaveAsync(App, Order("DO-1", main, 0), user)).Info;
        var sourceOrder = (await orders.SaveAsync(App, Order("DO-2", source, null), user)).Info;
        var routes = Host.Get<IShippingRouteService>();
        await routes.SaveAsync(App, Route("SR-1", mainOrder), user);
        await routes.SaveAsync(App, Route("SR-2", sourceOrder), user);

        var qr = Host.Get<IQRCodeService>();
        // StampCode is overwritten on each pass, so it ends as App's stamp while the other
        // application's stamp stays in the store. Each application gets its qr-baseurl parameter
        // before publishing.
        foreach (var app in new[] { Guid.NewGuid(), App })
        {
            await Host.Get<ISysParamService>().SaveAsync(app, "qr-baseurl", "http://127.0.0.1/trace");
            StampCode = (await Host.Get<QrLotService>().PublishQrLot(app, new QrLotPublishModel { Quantity = 1 }, TestHost.Actor(app))).SerialStart!;
        }
        // Looked up under App here, although TraceInfoByCodeAsync later receives the code alone.
        var active = (await qr.FindByCodeAsync(App, StampCode))!;
        // QR-OTHER is related only to a Warehouse and QR-NEW to nothing; these feed the refusal
        // test's RelatedObjNull and QRCodeNotActivated cases.
        var other2 = await qr.SaveAsync(App, new QREntity { Code = "QR-OTHER" }, user);
        await qr.SaveAsync(App, new QREntity { Code = "QR-NEW" }, user);
        // The stamp trace follows this Production relation with Main's id and code LOT100 to the
        // lot, the production and the routing.
        await qr.RelateObjectToQrCode(App, new() { active }, new() { new RelatedObj { ObjectType = "Production", ObjectId = Main.Id.ToString(), ObjectCode = "LOT100" } }, user);
        await qr.RelateObjectToQrCode(App, new() { other2 }, new() { new RelatedObj { ObjectType = "Warehouse", ObjectId = Guid.NewGuid().ToString(), ObjectCode = "W1" } }, user);
    }

    public ProductProduct Product { get; private set; } = null!;
    /// <summary>The traced application's stamp, published after another application's lot.</summary>
    public string StampCode { get; private set; } = null!;
    public Guid PlainTemplateId { get; private set; }
    public Guid RoutingId { get; private set; }
    public Guid Enterprise { get; private set; }

    private static List<MetaField> Meta(params (string Name, string Value)[] fields) => fields.Select(f => new MetaField(f.Name, f.Value)).ToList();
    private static DateTime Day(int day) => new(2024, 3, day, 0, 0, 0, DateTimeKind.Utc);
    private static ProductEntity Entity(string code) => new() { ProductEntityId = Guid.NewGuid(), ProductEntityCode = code };

    private static ExecutionWorkModel Work(string name, Guid productionId, int day) => new()
    { ExecutionWorkName = name, ProductionId = productionId, ExecutionDate = Day(day), ProductName = "Cà phê", MetadataObj = new() };

    /// <summary>
    /// With plainTmpl the passed product and production are ignored in favour of PlainTemplateId
    /// and Main.Id. Because Main is read here, LOT100 can only be built after Main exists.
    /// </summary>
    private PackagingLotModel Lot(string code, Guid productId = default, Guid productionId = default, string? sourceCode = null, bool plainTmpl = false) => new()
    {
        PackagingLotCode = code, ProductId = plainTmpl ? PlainTemplateId : productId, ProductionId = plainTmpl ? Main.Id : productionId,
        EnterpriseId = Enterprise, EnterpriseName = "HTX A", ProductionDateStart = Day(1), ProductionDateFinish = Day(25),
        PackagingSourceCodes = sourceCode == null ? new() : new() { sourceCode }, ProductEntities = new(), MetadataObj = new(),
    };

    /// <summary>
    /// entity indexes the saved lot's ProductEntities; null leaves Details empty, so the trade
    /// covers the lot without naming an entity.
    /// </summary>
    private static InventoryTradeModel Trade(string code, PackagingLotModel lot, int? entity, int day) => new()
    {
        RecordCode = code, TradeDate = Day(day), TradeProducts = new() { new TradeProduct { ProductId = lot.ProductId, PackagingLotId = lot.PackagingLotId,
            Details = entity == null ? new() : new() { new TradeProductDetail { ProductEntityId = lot.ProductEntities[entity.Value].ProductEntityId } } } },
    };

    /// <summary>
    /// Same entity rule as Trade, wrapped in a single shipment.
    /// </summary>
    private static DeliveryOrderModel Order(string code, PackagingLotModel lot, int? entity) => new()
    {
        DeliveryOrderCode = code, ShippingDate = Day(26), Shipments = new() { new Shipment { DeliveryProducts = new() { new DeliveryProduct { ProductId = lot.ProductId, PackagingLotId = lot.PackagingLotId,
            Details = entity == null ? new() : new() { new DeliveryProductDetail { ProductEntityId = lot.ProductEntities[entity.Value].ProductEntityId } } } } } },
    };

    /// <summary>
    /// Links the route to an order by the id and code of the saved order model.
    /// </summary>
    private static ShippingRouteModel Route(string code, DeliveryOrderModel order) => new()
    {
        ShippingRouteCode = code, ShippingDate = Day(27), Vehicles = new(),
        DeliveryOrders = new() { new ModelDeliveryOrder { DeliveryOrderId = order.DeliveryOrderId, DeliveryOrderCode = order.DeliveryOrderCode } },
    };

    public async Task DisposeAsync() => await Host.DisposeAsync();
}

public class TracingTests : IClassFixture<TracingData>
{
    private readonly TracingData _data;
    /// <summary>
    /// Each use goes through Get and so gets a new scope.
    /// </summary>
    private IProductTraceabilityService Tracer => _data.Host.Get<IProductTraceabilityService>();

    public TracingTests(TracingData data) => _data = data;

    /// <summary>
    /// Flattens a diary to lot | trades | orders | routes | works, each list comma-joined in
    /// returned order. A null list prints empty, giving the double spaces in LOT100's expectations.
    /// </summary>
    private static string Summary(DiaryTraceInfo d) => string.Join(" | ", d.PackagingLotDiaryTraceInfo.PackagingLotCode,
        string.Join(",", d.InventoryTradeDiaryTraceInfos?.Select(x => x.RecordCode) ?? []),
        string.Join(",", d.DeliveryOrderDiaryTraceInfos?.Select(x => x.DeliveryOrderCode) ?? []),
        string.Join(",", d.ShippingRouteDiaryTraceInfos?.Select(x => x.ShippingRouteCode) ?? []),
        string.Join(",", d.ExecutionWorkDiaryTraceInfos?.Select(x => $"{x.ExecutionWorkName}@{x.ExecutionDate.Day}") ?? []));

    [Fact]
    public async Task TraceInfo_by_product_entity_gives_the_variant_and_the_diary_of_the_lot_and_its_source()
    {
        // SerialNumber 0001 and PackagingLotCode LOT001 are expected to be the third and second
        // dash-separated parts of this code.
        var result = await Tracer.TraceInfoAsync(TracingData.App, $"{TracingData.Gtin}-LOT001-0001");

        var p = result.ProductEntityTraceInfo;
        Assert.Equal((_data.Product.Id, "Cà phê 500g", TracingData.Gtin, "Đắk Lắk", "HTX A", "Nơi khô ráo", "Nông sản", "Cà phê hạt", "0001", "LOT001"),
            (p.Id, p.ProductEntityName, p.GTINCode, p.BranchName, p.ManufacturerName, p.CareInstructions, p.ProductTypeName, p.ProductGroupName, p.SerialNumber, p.PackagingLotCode));
        // IT-2 is absent because it names entity 0002. The second diary is the source lot LOT000,
        // listed in LOT001's PackagingSourceCodes.
        Assert.Equal(new[] { "LOT001 | IT-1 | DO-1 | SR-1 | Gieo hạt@10,Thu hoạch@20", "LOT000 | IT-3 | DO-2 | SR-2 | Gieo hạt@5" },
            result.DiaryTraceInfos.Select(Summary));
    }

    /// <summary>
    /// Lower-case lot001 still finds LOT001, whose diary holds both trades, IT-2 (day 1) first, and
    /// its entity info has an empty serial. A four-part code and an unknown serial both give no
    /// entity info and no diaries.
    /// </summary>
    [Theory]
    [InlineData("lot001", "LOT001 | IT-2,IT-1 | DO-1 | SR-1 | Gieo hạt@10,Thu hoạch@20", "")]
    [InlineData(TracingData.Gtin + "-LOT001-0001-1", null, null)]
    [InlineData(TracingData.Gtin + "-LOT001-0009", null, null)]
    public async Task TraceInfo_routes_three_part_codes_by_product_entity_and_others_by_lot_code(string code, string? firstDiary, string? serial)
    {
        var result = await Tracer.TraceInfoAsync(TracingData.App, code);

        Assert.Equal(serial, result.ProductEntityTraceInfo?.SerialNumber);
        Assert.Equal(firstDiary, result.DiaryTraceInfos?.Select(Summary).First());
        if (firstDiary != null) Assert.Equal("LOT000 | IT-3 | DO-2 | SR-2 | Gieo hạt@5", Summary(result.DiaryTraceInfos![1]));
    }

    [Fact]
    public async Task TraceInfoByCode_follows_the_stamp_to_lot_enterprise_template_production_and_routing()
    {
        // No application id is passed; the trace has to work from the stamp code alone.
        var result = await Tracer.TraceInfoByCodeAsync(_data.StampCode);

        // Id is the template id because LOT100 stores PlainTemplateId as its product; the GTIN
        // comes from the template's GTIN metadata key.
        Assert.Equal((_data.PlainTemplateId, "Hạt tiêu", "8938500000034", "HTX B", "LOT100"), (result.ProductEntityTraceInfo.Id,
            result.ProductEntityTraceInfo.ProductEntityName, result.ProductEntityTraceInfo.GTINCode, result.ProductEntityTraceInfo.ManufacturerName, result.ProductEntityTraceInfo.PackagingLotCode));
        Assert.Equal(_data.Main.Name, result.ProductionInformation.Name);
        Assert.Equal(new[] { "Gieo hạt", "Thu hoạch" }, result.RoutingModel.RoutingWorkcenters.Select(x => x.Name));
        var diary = Assert.Single(result.DiaryTraceInfos);
        // GLN 222 is the IsDefault entry of the seeded list, and the GCP comes from the Gcp field.
        Assert.Equal((_data.Enterprise, "HTX A", "8938500", "222"), (diary.EnterpriseTraceInfo.Id, diary.EnterpriseTraceInfo.Name, diary.EnterpriseTraceInfo.GCPCode, diary.EnterpriseTraceInfo.GLNCode));
        // Trade, order and route segments are empty, but the works of Main, LOT100's production,
        // are listed.
        Assert.Equal("LOT100 |  |  |  | Gieo hạt@10,Thu hoạch@20", Summary(diary));
    }

    /// <summary>
    /// QR-404 was never saved, QR-NEW was saved but never related, and QR-OTHER is related only to
    /// a Warehouse; the cases are told apart by message alone.
    /// </summary>
    [Theory]
    [InlineData("QR-404", "QRNotFound")]
    [InlineData("QR-NEW", "QRCodeNotActivated")]
    [InlineData("QR-OTHER", "RelatedObjNull")]
    public async Task TraceInfoByCode_refuses_unknown_inactive_and_unrelated_stamps(string code, string message)
    {
        var error = await Assert.ThrowsAnyAsync<Exception>(() => Tracer.TraceInfoByCodeAsync(code));
        Assert.Equal(message, error.Message);
    }

    [Fact]
    public async Task TraceInfoByProductionCode_gives_template_enterprise_and_works_of_the_lot()
    {
        // Reaches the same lot as the stamp test, by its code, so the same enterprise and works
        // are expected.
        var result = await Tracer.TraceInfoByProductionCodeAsync(TracingData.App, "LOT100");

        Assert.Equal(("Hạt tiêu", "8938500000034"), (result.ProductEntityTraceInfo.ProductEntityName, result.ProductEntityTraceInfo.GTINCode));
        var diary = Assert.Single(result.DiaryTraceInfos);
        Assert.Equal(("HTX A", "222"), (diary.EnterpriseTraceInfo.Name, diary.EnterpriseTraceInfo.GLNCode));
        Assert.Equal("LOT100 |  |  |  | Gieo hạt@10,Thu hoạch@20", Summary(diary));
    }

    [Fact]
    public async Task Production_CreateAsync_names_orders_from_the_mrp_production_sequence_it_creates()
    {
        var productions = _data.Host.Get<IProductionService>();
        var app = Guid.NewGuid();
        // A fresh application starts its own sequence at 1, and the given name is replaced by the
        // generated one.
        var first = await productions.CreateAsync(app, new Production { Name = "given" }, Guid.NewGuid());
        var second = await productions.CreateAsync(app, new Production(), Guid.NewGuid());

        Assert.Matches(@"^MO\d{3}_00001$", first.Name);
        // [..^5] drops the five-digit counter, so the second order keeps the prefix and takes
        // 00002; FindAsync confirms the name was stored.
        Assert.Equal(first.Name![..^5] + "00002", second.Name);
        Assert.Equal(second.Name, (await productions.FindAsync(app, second.Id))!.Name);
    }

    /// <summary>
    /// For 6291041 and 50021, the digits 629104150021 weighted 3,1,3,... from the right sum to 57,
    /// and 10 - 7 gives 3, the GS1 mod-10 check digit. 8938500 with 00001 yields check digit 0,
    /// which is the seeded Gtin, hence the duplicate message. GCPs of 6 or 11 digits, or with a
    /// letter, fail. References of 1 or 6 characters, or with a letter, fail. A 10-digit GCP with
    /// 500 passes those checks but exceeds 12 characters in total.
    /// </summary>
    [Theory]
    [InlineData("6291041", "50021", "3")]
    [InlineData("8938500", "00001", "Mã GTIN đã tồn tại")]
    [InlineData("629104", "50021", "Mã GCP doanh nghiệp không hợp lệ")]
    [InlineData("62910415002", "12", "Mã GCP doanh nghiệp không hợp lệ")]
    [InlineData("629104A", "50021", "Mã GCP doanh nghiệp không hợp lệ")]
    [InlineData("6291041", "5", "Mã tham chiếu vật phẩm không hợp lệ")]
    [InlineData("6291041", "500211", "Mã tham chiếu vật phẩm không hợp lệ")]
    [InlineData("6291041", "5002a", "Mã tham chiếu vật phẩm không hợp lệ")]
    [InlineData("6291041500", "500", "Tổng ký tự của mã GCP doanh nghiệp và mã tham chiếu vật phẩm vượt quá 12 ký tự")]
    public async Task GenerateCheckDigit_checks_lengths_digits_and_duplicates(string gcp, string reference, string expected)
    {
        var gtin = _data.Host.Get<IGTINCodeService>();
        var request = new CheckDigitGenerationRequestModel { GCPCode = gcp, ProductReferenceCode = reference };

        // A one-character expectation is a check digit; any other is the ArgumentException
        // message.
        var actual = expected.Length == 1 ? (await gtin.GenerateCheckDigitAsync(TracingData.App, request)).CheckDigit
            : (await Assert.ThrowsAsync<ArgumentException>(() => gtin.GenerateCheckDigitAsync(TracingData.App, request))).Message;
        Assert.Equal(expected, actual);
    }

    /// <summary>
    /// 6291041500213 carries the correct digit 3 worked out in the check-digit rows, and ending it
    /// in 4 gives the check-digit message. Nine or fourteen digits, or a letter, are rejected as
    /// malformed, and the seeded Gtin is reported as a duplicate.
    /// </summary>
    [Theory]
    [InlineData("6291041500213", "Mã GTIN hợp lệ")]
    [InlineData("629104150", "Mã GTIN không hợp lệ")]
    [InlineData("62910415002130", "Mã GTIN không hợp lệ")]
    [InlineData("62910415002A3", "Mã GTIN không hợp lệ")]
    [InlineData("6291041500214", "Số kiểm tra của mã GTIN không hợp lệ theo nguyên tắc sinh")]
    [InlineData(TracingData.Gtin, "Mã GTIN đã tồn tại")]
    public async Task Validate_checks_lengths_digits_check_digit_and_duplicates(string code, string expected)
    {
        var gtin = _data.Host.Get<IGTINCodeService>();
        var request = new GTINCodeValidationRequestModel { GTINCode = code };

        // Only the valid row returns normally; every other row expects an ArgumentException
        // carrying the message.
        var actual = expected == "Mã GTIN hợp lệ" ? (await gtin.ValidateAsync(TracingData.App, request)).ValidationMessage
            : (await Assert.ThrowsAsync<ArgumentException>(() => gtin.ValidateAsync(TracingData.App, request))).Message;
        Assert.Equal(expected, actual);
    }
}
