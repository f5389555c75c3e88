/*
 * Drives the craft-village Excel import and export service end to end through a started TestHost.
 * StartAsync seeds categories. Upload builds an .xlsx form file in memory with ClosedXML, and each
 * test calls one service method. Read turns a returned workbook back into string rows, which the
 * tests compare with the uploaded Sheet, the stored nodes or the log events. App is one Guid for
 * the whole class, so every test seeds and queries under the same application id.
 */
using ClosedXML.Excel;
using GALREVAN.BaseService.DB;
using GALREVAN.BaseService.Entities;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Logging;
using GALREVAN.ProductTraceability.Business.Constants;
using GALREVAN.ProductTraceability.Business.CraftVillage;
using Microsoft.AspNetCore.Http;

namespace GALREVAN.ProductTraceability.Tests;

public class CraftVillageExcelTests
{
    /// <summary>
    /// The node type passed to every service call and used again as the filter when stored nodes
    /// are queried.
    /// </summary>
    private const string Type = "craft-village-information";
    private static readonly Guid App = Guid.NewGuid();
    /// <summary>
    /// The five template columns in order; the validation export adds a sixth error column after
    /// them, as the test on the validate download checks.
    /// </summary>
    private static readonly string[] Header = { "Mã", "Tên làng nghề", "Lĩnh vực hoạt động", "Phân loại làng nghề", "Địa chỉ" };

    // Rows 2, 3 and 5 are good; row 4 has no name.
    private static readonly string[][] Sheet =
    {
        Header,
        new[] { "LN01", "Làng gốm Bát Tràng", "Gốm sứ", "Làng nghề truyền thống", "Gia Lâm" },
        new[] { "LN02", "Làng lụa Vạn Phúc", "Dệt may", "", "Hà Đông" },
        new[] { "LN03", "", "Gốm sứ", "Làng nghề truyền thống", "" },
        new[] { "LN04", "Làng mộc Chàng Sơn", "", "Làng nghề truyền thống", "Thạch Thất" },
    };

    /// <summary>
    /// Writes rows[r][c] into the one-based cell (r + 1, c + 1), so rows[0] becomes the header row
    /// 1.
    /// </summary>
    internal static IFormFile Upload(params string[][] rows)
    {
        using var workbook = new XLWorkbook();
        var sheet = workbook.AddWorksheet("Sheet1");
        for (var r = 0; r < rows.Length; r++)
            for (var c = 0; c < rows[r].Length; c++) sheet.Cell(r + 1, c + 1).Value = rows[r][c];
        // The stream is not disposed here because the returned FormFile wraps it and is read
        // later.
        var stream = new MemoryStream();
        workbook.SaveAs(stream);
        // SaveAs leaves the stream at its end; rewinding lets the FormFile, which covers offset 0
        // to Length, read the whole workbook.
        stream.Position = 0;
        return new FormFile(stream, 0, stream.Length, "file", "list.xlsx");
    }

    /// <summary>
    /// Only used rows are returned, and each is cut or padded to columns cells; GetString gives ""
    /// for an empty cell. For example, reading a five-cell header with columns = 6 yields the
    /// header plus one trailing "".
    /// </summary>
    internal static List<string[]> Read(Stream stream, int columns)
    {
        using var workbook = new XLWorkbook(stream);
        return workbook.Worksheet(1).RowsUsed().Select(r => Enumerable.Range(1, columns).Select(c => r.Cell(c).GetString()).ToArray()).ToList();
    }

    /// <summary>
    /// Three categories belong to App. "Mây tre" is an activity field of a random other
    /// application, so it must not be found for App.
    /// </summary>
    private static async Task<(TestHost, ICraftVillageImportExportService)> StartAsync()
    {
        var host = await TestHost.StartAsync();
        var db = host.Get<BaseServiceDbContext>();
        BaseCategoryEntity Category(Guid app, string type, string name) => new() { Id = Guid.NewGuid(), ApplicationId = app, Type = type, Name = name };
        db.BaseCategories.AddRange(
            Category(App, CategoryTypeConstants.ActivityField, "Gốm sứ"),
            Category(App, CategoryTypeConstants.ActivityField, "Dệt may"),
            Category(App, CategoryTypeConstants.CraftVillageClassification, "Làng nghề truyền thống"),
            Category(Guid.NewGuid(), CategoryTypeConstants.ActivityField, "Mây tre"));
        // Saved before the service is resolved so that validation can look the categories up.
        await db.SaveChangesAsync();
        return (host, host.Get<ICraftVillageImportExportService>());
    }

    [Fact]
    public async Task ImportExcel_saves_the_valid_rows_as_nodes_through_the_node_service()
    {
        var (host, service) = await StartAsync();
        await using var _ = host;
        var actor = TestHost.Actor(App);

        var result = await service.ImportExcel(App, Upload(Sheet), "", Type, actor);

        Assert.True(result.ValidTemplate);
        // Three, not four: the LN03 row is left out, as the stored node names also show.
        Assert.Equal(3, result.TotalRecords);
        // Sorting by "+Code" orders the nodes LN01, LN02, LN04, so nodes[0] is the Bát Tràng row.
        var nodes = (await host.Get<INodeService>().GetAllAsync(App, new NodeQueryModel { Type = Type, Sort = "+Code" })).Content.ToList();
        Assert.Equal(new[] { "Làng gốm Bát Tràng", "Làng lụa Vạn Phúc", "Làng mộc Chàng Sơn" }, nodes.Select(x => x.Name));
        var activity = host.Get<BaseServiceDbContext>().BaseCategories.Single(x => x.Name == "Gốm sứ");
        // The activity field is stored as the category's Id in FieldValues and its name in
        // FieldValueTexts.
        Assert.Contains(nodes[0].MetadataObj, m => m.FieldName == "ActivityField" && m.FieldValues == activity.Id.ToString() && m.FieldValueTexts == "Gốm sứ");
        Assert.Contains(nodes[0].MetadataObj, m => m.FieldName == "Address" && m.FieldValues == "Gia Lâm");
        // One log event per saved node.
        Assert.Equal(3, host.Get<LoggingDbContext>().Events.Count(e => e.UserId == actor.UserId && e.FeatureName == "Quản lý làng nghề"));
    }

    [Fact]
    public async Task GetResultValidate_returns_the_valid_rows_and_saves_nothing()
    {
        var (host, service) = await StartAsync();
        await using var _ = host;

        var result = await service.GetResultValidate(App, Upload(Sheet), Type);

        Assert.True(result.ValidTemplate);
        Assert.Equal(3, result.TotalRecords);
        Assert.Equal(new[] { "LN01", "LN02", "LN04" }, result.ListNodeValid.Select(x => x.Code));
        Assert.All(result.ListNodeValid, x => Assert.Equal(Type, x.Type));
        // Validation reports the valid rows but stores no node.
        Assert.Empty((await host.Get<INodeService>().GetAllAsync(App, new NodeQueryModel { Type = Type })).Content);
    }

    [Fact]
    public async Task DownloadValidateExcel_marks_the_errors_of_each_row()
    {
        var (host, service) = await StartAsync();
        await using var _ = host;

        var rows = Read(await service.DownloadValidateExcel(App, "", Upload(Sheet), Type), 6);

        // Header plus all four data rows: invalid rows are written back too, not dropped.
        Assert.Equal(5, rows.Count);
        Assert.Equal(Header.Append("Lỗi"), rows[0]);
        Assert.Equal(new[] { "", "", "Tên làng nghề không được để trống", "" }, rows.Skip(1).Select(r => r[5]));
        // rows[3] is the LN03 row; its five input cells come back unchanged beside the error.
        Assert.Equal(Sheet[3], rows[3].Take(5));
    }

    [Fact]
    public async Task DownloadTemplateExcel_gives_the_header_row_only()
    {
        var (host, service) = await StartAsync();
        await using var _ = host;

        var rows = Read(await service.DownloadTemplateExcel(App, TestHost.Actor(App), Type), 6);

        // The padded "" shows the template has no sixth header cell, so no error column.
        Assert.Equal(new[] { Header.Append("").ToArray() }, rows);
    }

    [Fact]
    public async Task ExportExcelList_writes_the_selected_nodes_in_the_template_layout()
    {
        var (host, service) = await StartAsync();
        await using var _ = host;
        await service.ImportExcel(App, Upload(Sheet), "", Type, TestHost.Actor(App));

        var rows = Read(await service.ExportExcelList(App, new NodeQueryModel { Type = Type, Sort = "+Code" }), 5);

        // The export reproduces the uploaded rows cell for cell, names instead of category ids,
        // and an empty classification stays "".
        Assert.Equal(new[] { Header, Sheet[1], Sheet[2], Sheet[4] }, rows);
    }

    [Fact]
    public async Task A_wrong_header_rejects_the_template_and_saves_nothing()
    {
        var (host, service) = await StartAsync();
        await using var _ = host;
        // The first two header cells are swapped while the data row itself is valid; the whole
        // file is still rejected.
        var file = Upload(new[] { "Tên làng nghề", "Mã", "Lĩnh vực hoạt động", "Phân loại làng nghề", "Địa chỉ" }, Sheet[1]);

        var result = await service.ImportExcel(App, file, "", Type, TestHost.Actor(App));

        Assert.False(result.ValidTemplate);
        Assert.Equal(0, result.TotalRecords);
        Assert.Empty((await host.Get<INodeService>().GetAllAsync(App, new NodeQueryModel { Type = Type })).Content);
    }

    /// <summary>
    /// Each case adds one bad row LN09 after the good LN01. An empty value raises no error. A
    /// category of the wrong type or of another application counts as missing. Two errors are
    /// joined with "; ", activity field first.
    /// </summary>
    [Theory]
    [InlineData("Mây tre", "", "Lĩnh vực hoạt động \"Mây tre\" không tồn tại")] // another application's category
    [InlineData("", "Gốm sứ", "Phân loại làng nghề \"Gốm sứ\" không tồn tại")] // a category of the other type
    [InlineData("Thêu ren", "Không có", "Lĩnh vực hoạt động \"Thêu ren\" không tồn tại; Phân loại làng nghề \"Không có\" không tồn tại")]
    public async Task A_bad_row_is_marked_and_left_out(string activity, string classification, string error)
    {
        var (host, service) = await StartAsync();
        await using var _ = host;
        var sheet = new[] { Header, Sheet[1], new[] { "LN09", "Làng A", activity, classification, "" } };

        var result = await service.GetResultValidate(App, Upload(sheet), Type);
        var rows = Read(await service.DownloadValidateExcel(App, "", Upload(sheet), Type), 6);

        Assert.Equal(new[] { "LN01" }, result.ListNodeValid.Select(x => x.Code));
        // rows[2] is the LN09 row (row 0 is the header, row 1 LN01) and index 5 is the error
        // column.
        Assert.Equal(error, rows[2][5]);
    }
}
