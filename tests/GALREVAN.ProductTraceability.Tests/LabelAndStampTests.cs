/*
 * Publishes one shared lot of QR stamps in a running host, then checks the PDFs built from those
 * stamps and from trace codes, and how stamps get related to objects. StampLotFixture layers
 * PDF-export settings over the host's configuration and adds an in-memory Hangfire server. It
 * starts every hosted service, saves the base-URL and logo system parameters, and only then
 * publishes the lot, which every test in LabelAndStampTests reuses. PDFs are read back with
 * PdfPig, and only words lying wholly inside their page are kept. Tests that change stamps use
 * their own serials: 1–3 get related, 200–201 get marked used, and 231–235 get their image
 * addresses rewritten.
 */
using GALREVAN.Dictionary.SystemParameters.Business;
using GALREVAN.Framework.Entities;
using GALREVAN.ProductTraceability.Business;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.QRService.Business;
using GALREVAN.QRService.DB;
using GALREVAN.QRService.Entities;
using GALREVAN.QRService.Models;
using Hangfire;
using Hangfire.AspNetCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using UglyToad.PdfPig;

namespace GALREVAN.ProductTraceability.Tests;

/// <summary>A host with Hangfire (the host's part) and one QR lot of <see cref="Stamps"/> stamps published in it.</summary>
public sealed class StampLotFixture : IAsyncLifetime
{
    /// <summary>
    /// The lot's serials run from Code(1) to Code(235), i.e. QR00000001 to QR00000235, which the
    /// lot test asserts.
    /// </summary>
    public const int Stamps = 235;
    public const string TraceBaseUrl = "http://127.0.0.1/trace";
    /// <summary>
    /// This is the configured OriginDomain; the plain-sheet test rewrites stamp image URLs to it,
    /// so the export must swap it for ReplaceDomain to reach the images.
    /// </summary>
    public const string OldDomain = "http://127.0.0.9:1";
    /// <summary>
    /// A fresh application id per fixture keeps this run's stamps and parameters apart from any
    /// other data in the host.
    /// </summary>
    public readonly Guid AppId = Guid.NewGuid();
    public TestHost Host { get; private set; }
    public QrLotEntity Lot { get; private set; }
    /// <summary>
    /// The started services are kept so DisposeAsync stops exactly the ones started here.
    /// </summary>
    private List<IHostedService> _hosted = [];

    public async Task InitializeAsync()
    {
        Host = await TestHost.StartAsync(services =>
        {
            // Takes the last IConfiguration registration, which is the one the container resolves;
            // it must have been registered as an instance for the cast to work.
            var configuration = (IConfiguration)services.Last(d => d.ServiceType == typeof(IConfiguration)).ImplementationInstance!;
            // In-memory keys are added after the original source, so they override it; registering
            // this afterwards makes it the IConfiguration that gets resolved.
            services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddConfiguration(configuration).AddInMemoryCollection(new Dictionary<string, string?>
            {
                ["QrSettings:ExportPdfConfig:IsReplace"] = "true",
                ["QrSettings:ExportPdfConfig:OriginDomain"] = OldDomain,
                ["QrSettings:ExportPdfConfig:ReplaceDomain"] = configuration["BlockchainObreVexSettings:BlockchainBaseUrl"],
            }).Build());
            // The activator builds job classes in DI scopes of the host's own container, so jobs
            // get the same services the tests use.
            services.AddHangfire((sp, c) => c.UseInMemoryStorage().UseActivator(new AspNetCoreJobActivator(sp.GetRequiredService<IServiceScopeFactory>())));
            services.AddHangfireServer();
        });
        // The Hangfire server runs as a hosted service, so background jobs run only once these are
        // started; the relate test depends on that.
        _hosted = Host.Provider.GetServices<IHostedService>().ToList();
        foreach (var hosted in _hosted) await hosted.StartAsync(default);

        var sysParams = Host.Get<ISysParamService>();
        // Must be saved before the lot is published: each stamp's content becomes this base URL
        // plus "/" plus its code.
        await sysParams.SaveAsync(AppId, "qr-baseurl", TraceBaseUrl);
        var qrFolder = Host.Configuration["QRServiceSettings:ImageFolder"]!;
        Directory.CreateDirectory(qrFolder);
        // Copying the logo into the QR image folder makes it available at the address saved as the
        // logo-qr parameter.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "wwwroot", "Image", "logo-dalreza.png"), Path.Combine(qrFolder, "logo-qr.png"));
        await sysParams.SaveAsync(AppId, "logo-qr", Host.LedgerUrl + "/files/logo-qr.png");
        Lot = await Host.Get<QrLotService>().PublishQrLot(AppId, new QrLotPublishModel { Quantity = Stamps }, TestHost.Actor(AppId));
    }

    public async Task DisposeAsync()
    {
        // Hosted services are stopped before the provider is disposed, so the Hangfire server
        // shuts down while its services still exist.
        foreach (var hosted in _hosted) await hosted.StopAsync(default);
        await Host.DisposeAsync();
    }
}

public class LabelAndStampTests : IClassFixture<StampLotFixture>
{
    private readonly StampLotFixture _f;
    public LabelAndStampTests(StampLotFixture fixture) => _f = fixture;

    /// <summary>
    /// For example, 7 gives "QR00000007", matching the lot's eight-digit serials.
    /// </summary>
    private static string Code(int n) => "QR" + n.ToString("D8");
    private static ExportQRCodeModel Range(int from, int to, bool? background = false) =>
        new() { SerialStart = Code(from), SerialEnd = Code(to), IsHasBackground = background };

    /// <summary>The page count and the words lying wholly on their page.</summary>
    private static (int Pages, HashSet<string> Words) Read(MemoryStream pdf)
    {
        using var document = PdfDocument.Open(pdf.ToArray());
        // A word clipped by a page edge is dropped, so a code counts as printed only if it lies
        // wholly on a page.
        var words = document.GetPages().SelectMany(p => p.GetWords()
            .Where(w => w.BoundingBox.Left >= 0 && w.BoundingBox.Right <= p.Width && w.BoundingBox.Bottom >= 0 && w.BoundingBox.Top <= p.Height)
            .Select(w => w.Text));
        // The set keeps no page numbers or duplicates; tests only check presence and the page
        // count.
        return (document.NumberOfPages, words.ToHashSet());
    }

    /// <summary>This process's open handles on files whose path ends with <paramref name="file"/>.</summary>
    private static int OpenHandles(string file) => Directory.GetFiles("/proc/self/fd").Count(fd =>
    {
        // Each descriptor is a symlink under /proc (Linux only); one that closes between listing
        // and reading throws IOException and is not counted.
        try { return new FileInfo(fd).LinkTarget?.EndsWith(file) == true; } catch (IOException) { return false; }
    });

    /// <summary>
    /// Fails if any code is missing, and reports the missing codes.
    /// </summary>
    private static void AssertCodes(HashSet<string> words, IEnumerable<string> codes) =>
        Assert.DoesNotContain(codes, c => !words.Contains(c));

    [Fact]
    public async Task Trace_code_labels_are_32_per_A4_page_and_each_new_code_gets_a_QR_record()
    {
        // 33 codes are one more than a 32-label A4 page holds, so two pages are expected.
        var codes = Enumerable.Range(1, 33).Select(i => $"8930000000017-L{i}-{i}").ToList();
        // Saving the first code beforehand means 32 codes are new; the 33 records found afterwards
        // show the existing one is not duplicated.
        await _f.Host.Get<IQRCodeService>().SaveAsync(_f.AppId, new QREntity { Code = codes[0], Content = codes[0] }, Guid.NewGuid());

        var pdf = await _f.Host.Get<IProductTraceabilityService>().GenerateTraceCodeAsync(_f.AppId, new TraceCodeQRGenerationRequestModel { TraceCodes = codes }, Guid.NewGuid());
        // The font and logo files must be closed once generation returns.
        Assert.Equal(0, OpenHandles("arial.ttf") + OpenHandles("logo-dalreza.png"));

        var (pages, words) = Read(pdf);
        Assert.Equal(2, pages);
        AssertCodes(words, codes.Append("XUẤT").Append("NGUỒN"));
        var saved = await _f.Host.Get<IQRCodeService>().GetAllAsync(_f.AppId, new QRCodeQueryModel { ListCodes = codes, PageSize = 100 });
        Assert.Equal(33, saved.TotalRecords);
    }

    [Fact]
    public async Task Published_lot_carries_the_qr_baseurl_parameter()
    {
        Assert.Equal(StampLotFixture.TraceBaseUrl, _f.Lot.BaseUrl);
        Assert.Equal((Code(1), Code(StampLotFixture.Stamps)), (_f.Lot.SerialStart, _f.Lot.SerialEnd));
        var stamp = await _f.Host.Get<IQRCodeService>().FindByCodeAsync(_f.AppId, Code(7));
        Assert.Equal(StampLotFixture.TraceBaseUrl + "/" + Code(7), stamp!.Content);
    }

    [Fact]
    public async Task Export_gives_the_background_layout_90_stamps_per_page()
    {
        var service = _f.Host.Get<IQRExtendService>();
        using (var otherRequest = _f.Host.Provider.CreateScope()) otherRequest.ServiceProvider.GetRequiredService<IQRExtendService>();
        // 95 stamps at 90 per page need 2 pages.
        var (pages, words) = Read(await service.ExportFileQRCodes(_f.AppId, Range(1, 95)));
        Assert.Equal(2, pages);
        AssertCodes(words, Enumerable.Range(1, 95).Select(Code));
    }

    [Theory]
    [InlineData(null)]
    [InlineData(true)]
    public async Task Export_extend_with_background_gives_stamps_with_logo_on_A3_pages(bool? background)
    {
        // Both null and true must give the background layout: 230 stamps on two A3 pages.
        var (pages, words) = Read(await _f.Host.Get<IQRExtendService>().ExportFileQRCodesExtend(_f.AppId, Range(1, 230, background)));
        Assert.Equal(2, pages);
        AssertCodes(words, Enumerable.Range(1, 230).Select(Code).Append("nguồn"));
    }

    [Fact]
    public async Task Export_extend_without_background_gives_the_plain_sheet_from_rewritten_image_addresses()
    {
        var codes = Enumerable.Range(231, 5).Select(Code).ToList();
        await using (var db = _f.Host.Get<QRServiceDbContext>())
        {
            // Moves these stamps' image URLs from the ledger URL to OldDomain in the database, so
            // the export can reach the images only through the configured domain replacement.
            await db.QREntities.Where(x => codes.Contains(x.Code)).ExecuteUpdateAsync(s => s.SetProperty(x => x.ImageUrl, x => x.ImageUrl!.Replace(_f.Host.LedgerUrl, StampLotFixture.OldDomain)));
        }

        var (pages, words) = Read(await _f.Host.Get<IQRExtendService>().ExportFileQRCodesExtend(_f.AppId, Range(231, 235, false)));
        // Five stamps fit on one page.
        Assert.Equal(1, pages);
        AssertCodes(words, codes);
    }

    /// <summary>
    /// 3–12 gives 10; 230–999 counts only the issued 230–235, which is 6; a reversed range gives 0.
    /// </summary>
    [Theory]
    [InlineData(3, 12, 10)]
    [InlineData(230, 999, 6)]
    [InlineData(12, 3, 0)]
    public async Task Count_covers_the_issued_stamps_of_the_range(int from, int to, int expected)
    {
        Assert.Equal(expected, await _f.Host.Get<IQRExtendService>().GetCountQRCodes(_f.AppId, Range(from, to)));
    }

    [Fact]
    public async Task Relating_an_object_runs_a_job_that_stores_it_on_every_stamp_and_activates_them()
    {
        var production = new RelatedObj { ObjectId = Guid.NewGuid().ToString(), ObjectCode = "LSX-01", ObjectType = "Production" };
        await _f.Host.Get<IQRExtendService>().RelateObjectToQRCode(_f.AppId,
            new RelationQRCodeModel { SerialBegin = Code(1), SerialEnd = Code(3), RelatedObj = production }, TestHost.Actor(_f.AppId));

        var query = new QRCodeQueryModel { ListCodes = [Code(1), Code(2), Code(3)], IsActive = true };
        // Polls up to 300 × 100 ms (30 s) until the background job has activated all three stamps.
        for (var i = 0; i < 300 && (await _f.Host.Get<IQRCodeService>().GetAllAsync(_f.AppId, query)).TotalRecords < 3; i++) await Task.Delay(100);
        var stamps = (await _f.Host.Get<IQRCodeService>().GetAllAsync(_f.AppId, query)).Content;
        Assert.Equal(3, stamps.Count());
        // Each stamp must carry exactly one related object, the production.
        Assert.All(stamps, s => Assert.Equal(production.ObjectId, Assert.Single(s.RelatedObjs!).ObjectId));
    }

    /// <summary>
    /// 234–9999 goes past the lot's end; short codes, a wrong prefix or a reversed range are
    /// invalid; 200–201 are both used; 199–200 are partly used.
    /// </summary>
    [Theory]
    [InlineData("QR00000234", "QR00009999", "QrStampNotFound")]
    [InlineData("QR0001", "QR0002", "InvalidCode")]
    [InlineData("XY00000001", "XY00000002", "InvalidCode")]
    [InlineData("QR00000005", "QR00000004", "InvalidCode")]
    [InlineData("QR00000200", "QR00000201", "QrStampAllUsed")]
    [InlineData("QR00000199", "QR00000200", "QrStampSomeUsed")]
    public async Task Relating_refuses_a_bad_range_or_used_stamps(string begin, string end, string message)
    {
        // Every case first relates stamps 200 and 201 directly, so they count as used.
        var used = (await _f.Host.Get<IQRCodeService>().GetAllAsync(_f.AppId, new QRCodeQueryModel { ListCodes = [Code(200), Code(201)] })).Content.ToList();
        await _f.Host.Get<IQRCodeService>().RelateObjectToQrCode(_f.AppId, used, [new RelatedObj { ObjectId = "p0", ObjectType = "Production" }], Guid.NewGuid());

        var error = await Assert.ThrowsAnyAsync<Exception>(() => _f.Host.Get<IQRExtendService>().RelateObjectToQRCode(_f.AppId,
            new RelationQRCodeModel { SerialBegin = begin, SerialEnd = end, RelatedObj = new RelatedObj { ObjectId = "p1", ObjectType = "Production" } }, TestHost.Actor(_f.AppId)));
        // The exception message is compared exactly with the expected text.
        Assert.Equal(message, error.Message);
    }
}
