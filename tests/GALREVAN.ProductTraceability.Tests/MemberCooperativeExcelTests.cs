/*
 * Imports a five-column member sheet through the cooperative-member Excel service, then checks
 * what reached the partner store, the event log and the export. Each test starts its own host, and
 * the sheet is built and read back with helpers from CraftVillageExcelTests.
 */
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Logging;
using GALREVAN.ProductTraceability.Business.MemberCooperativeImportExportExcel;
using GALREVAN.ResContacts.Models;

namespace GALREVAN.ProductTraceability.Tests;

public class MemberCooperativeExcelTests
{
    private const string Type = "cooperative-member";
    /// <summary>
    /// One application id shared by every test in this class; each test still starts its own host.
    /// </summary>
    private static readonly Guid App = Guid.NewGuid();
    /// <summary>
    /// The import checks this header text and column order to accept the template; changing one
    /// header makes the file invalid, as the theory below shows.
    /// </summary>
    private static readonly string[] Header = { "Mã thành viên", "Họ và tên", "Số điện thoại", "Email", "Địa chỉ" };

    // Rows 2, 3 and 5 are good; row 4 has no name.
    private static readonly string[][] Sheet =
    {
        Header,
        new[] { "TV01", "Nguyễn Văn An", "0901000001", "an@example.com", "Thôn 1" },
        new[] { "TV02", "Trần Thị Bình", "0901000002", "", "Thôn 2" },
        new[] { "TV03", "", "0901000003", "x@example.com", "Thôn 3" },
        new[] { "TV04", "Lê Văn Cường", "", "cuong@example.com", "" },
    };

    [Fact]
    public async Task ImportExcel_saves_the_valid_members_and_reports_the_bad_row()
    {
        await using var host = await TestHost.StartAsync();
        var actor = TestHost.Actor(App);

        var result = await host.Get<IMemberCooperativeImportExportExcelService>().ImportExcel(App, CraftVillageExcelTests.Upload(Sheet), "", Type, actor);

        Assert.True(result.ValidTemplate);
        Assert.Equal(3, result.TotalRecords);
        // Row numbers count the header as row 1, so the nameless third data row is reported as row
        // 4. That row is skipped while the other three are still saved.
        Assert.Equal(new[] { "Dòng 4: Họ và tên không được để trống" }, result.ListError);
        var saved = (await host.Get<IResPartnerService>().GetAllAsync(App, new ResPartnerQueryModel { Type = Type, Sort = "+Code" })).Content.ToList();
        Assert.Equal(new[] { "TV01", "TV02", "TV04" }, saved.Select(x => x.Code));
        Assert.Equal(("Nguyễn Văn An", "0901000001", "an@example.com", "Thôn 1"), (saved[0].Name, saved[0].PhoneNumber, saved[0].Email, saved[0].Street));
        // One "Thêm mới" log event per saved member, attributed to the importing user.
        Assert.Equal(3, host.Get<LoggingDbContext>().Events.Count(e => e.UserId == actor.UserId && e.Message!.StartsWith("Thêm mới")));
    }

    [Fact]
    public async Task ExportExcelList_writes_the_members_the_query_selects()
    {
        await using var host = await TestHost.StartAsync();
        var actor = TestHost.Actor(App);
        var service = host.Get<IMemberCooperativeImportExportExcelService>();
        await service.ImportExcel(App, CraftVillageExcelTests.Upload(Sheet), "", Type, actor);
        // A partner of another type in the same application; the export must leave it out because
        // the query filters by Type.
        await host.Get<IResPartnerService>().SaveAsync(App, new ResPartnerEntity { Code = "HTX1", Name = "Hợp tác xã", Type = "cooperative-infomation" }, actor);

        var rows = CraftVillageExcelTests.Read(await service.ExportExcelList(App, new ResPartnerQueryModel { Type = Type, Sort = "+Code" }), 5);

        // Empty cells come back as empty strings, and rows come out in the query's Code order.
        Assert.Equal(new[] { Header, Sheet[1], Sheet[2], Sheet[4] }, rows);
    }

    /// <summary>
    /// The first case renames the name column, so the template is rejected and no row is read. The
    /// second repeats the first row's code TV01, so that data row (sheet row 3) fails on the
    /// existing code while row 2 is saved.
    /// </summary>
    [Theory]
    [InlineData("Tên", "TV09", false, null)] // wrong template: nothing read
    [InlineData("Họ và tên", "TV01", true, "Dòng 3: ResPartnerCodeExisted")]
    public async Task Bad_template_or_row_is_reported(string nameHeader, string code, bool validTemplate, string? error)
    {
        await using var host = await TestHost.StartAsync();
        var header = Header.Select(h => h == "Họ và tên" ? nameHeader : h).ToArray();
        var file = CraftVillageExcelTests.Upload(header, Sheet[1], new[] { code, "Phạm Dũng", "", "", "" });

        var result = await host.Get<IMemberCooperativeImportExportExcelService>().ImportExcel(App, file, "", Type, TestHost.Actor(App));

        Assert.Equal(validTemplate, result.ValidTemplate);
        Assert.Equal(validTemplate ? 1 : 0, result.TotalRecords);
        Assert.Equal(error == null ? Array.Empty<string>() : new[] { error }, result.ListError);
        // The stored count must equal TotalRecords: one member in the valid case, none when the
        // template is rejected.
        Assert.Equal(result.TotalRecords, (await host.Get<IResPartnerService>().GetAllAsync(App, new ResPartnerQueryModel { Type = Type })).Content.Count());
    }
}
