/*
 * Reads and writes craft-village node lists as Excel workbooks through Syncfusion XlsIO. Import,
 * the validation result and the annotated download all go through ValidateAsync, which checks the
 * header row, looks up category names among the application's base categories and turns each
 * error-free row into a NodeEntity. ImportExcel then saves those nodes through INodeService.
 * Export and the blank template both start from CreateTemplate, and every workbook is returned
 * through Save. Each public method creates its own ExcelEngine, which is disposed when that method
 * returns, so a workbook is always saved to a stream before the method ends.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using GALREVAN.BaseService.DB;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.ProductTraceability.Business.Constants;
using GALREVAN.ProductTraceability.Business.Models.NodeResponseImport;
using GALREVAN.ProductTraceability.Business.Models.NodeValidateExcel;
using Syncfusion.XlsIO;

namespace GALREVAN.ProductTraceability.Business.CraftVillage
{
    /// <summary>
    /// Craft-village lists: row 1 holds <see cref="Headers"/>, each later row is one node of the given type. The two
    /// category columns name the application's categories of <see cref="CategoryTypes"/>, kept as node metadata (id,
    /// name as text) with the address. The template is built in code, so webRoot is not read.
    /// </summary>
    public class CraftVillageImportExportService : ICraftVillageImportExportService
    {
        /// <summary>
        /// Column positions are fixed by this order: 0 code, 1 name, 2 and 3 the two categories, 4
        /// address. ValidateAsync and ExportExcelList read and write cells by these indexes, so
        /// reordering or inserting a header moves data into the wrong fields. The error column is
        /// Headers.Length + 1, which is 6 here.
        /// </summary>
        private static readonly string[] Headers = { "Mã", "Tên làng nghề", "Lĩnh vực hoạt động", "Phân loại làng nghề", "Địa chỉ" };
        /// <summary>
        /// CategoryTypes, CategoryFields and Headers[2..3] are parallel: entry k of each describes
        /// spreadsheet column k + 3, so they must keep the same length and order.
        /// </summary>
        private static readonly string[] CategoryTypes = { CategoryTypeConstants.ActivityField, CategoryTypeConstants.CraftVillageClassification };
        /// <summary>
        /// The metadata field names are the constant names taken by nameof, not the constants'
        /// values, so stored nodes are keyed by these names.
        /// </summary>
        private static readonly string[] CategoryFields = { nameof(CategoryTypeConstants.ActivityField), nameof(CategoryTypeConstants.CraftVillageClassification) };
        /// <summary>
        /// The address is kept in FieldValues as the raw cell text, and export reads it back from
        /// FieldValues, not FieldValueTexts.
        /// </summary>
        private const string AddressField = "Address";
        private readonly INodeService _nodeService;
        private readonly BaseServiceDbContext _baseServiceDbContext;

        public CraftVillageImportExportService(INodeService nodeService, BaseServiceDbContext baseServiceDbContext)
        {
            _nodeService = nodeService;
            _baseServiceDbContext = baseServiceDbContext;
        }

        /// <summary>
        /// webRoot is not used. If the header row does not match, ListNodeValid is empty, so
        /// nothing is saved and TotalRecords is 0. Nodes are saved one at a time in row order; if a
        /// save throws, the nodes before it stay saved and the rest are not tried.
        /// </summary>
        public async Task<NodeResponseImportExcelModel> ImportExcel(Guid applicationId, IFormFile file, string webRoot, string type, RequestUser actor)
        {
            using var engine = new ExcelEngine();
            var model = await ValidateAsync(engine, applicationId, file, type);
            var saved = new List<NodeEntity>();
            foreach (var node in model.ListNodeValid) saved.Add(await _nodeService.SaveAsync(applicationId, node, actor));
            return new NodeResponseImportExcelModel { TotalRecords = saved.Count, ListNodeValid = saved, ValidTemplate = model.ValidTemplate };
        }

        /// <summary>
        /// Runs the same checks as ImportExcel but saves nothing; the error column written into the
        /// workbook is discarded with the engine.
        /// </summary>
        public async Task<NodeResponseImportExcelModel> GetResultValidate(Guid applicationId, IFormFile file, string type)
        {
            using var engine = new ExcelEngine();
            var model = await ValidateAsync(engine, applicationId, file, type);
            return new NodeResponseImportExcelModel { TotalRecords = model.TotalRecords, ListNodeValid = model.ListNodeValid, ValidTemplate = model.ValidTemplate };
        }

        /// <summary>
        /// Returns the uploaded workbook with each checked row's errors in column 6. When the
        /// header row does not match, the workbook comes back unchanged, without the error column.
        /// </summary>
        public async Task<MemoryStream> DownloadValidateExcel(Guid applicationId, string webRoot, IFormFile file, string type)
        {
            using var engine = new ExcelEngine();
            return Save((await ValidateAsync(engine, applicationId, file, type)).Workbook);
        }

        /// <summary>
        /// applicationId, actor and type are not used: the template is only the header row on one
        /// sheet.
        /// </summary>
        public Task<MemoryStream> DownloadTemplateExcel(Guid applicationId, RequestUser actor, string type)
        {
            using var engine = new ExcelEngine();
            return Task.FromResult(Save(CreateTemplate(engine)));
        }

        /// <summary>
        /// Node i goes to sheet row i + 2, under the header row. For example, a node with a code
        /// and name but no metadata gives its code, its name and three empty cells.
        /// </summary>
        public async Task<MemoryStream> ExportExcelList(Guid applicationId, NodeQueryModel queryString)
        {
            var nodes = (await _nodeService.GetAllAsync(applicationId, queryString)).Content.ToList();
            using var engine = new ExcelEngine();
            var workbook = CreateTemplate(engine);
            var sheet = workbook.Worksheets[0];
            for (var i = 0; i < nodes.Count; i++)
            {
                // Returns the named metadata field's FieldValueTexts when text is true, otherwise
                // its FieldValues; a missing field or null metadata gives null, which the cell
                // loop writes as an empty string.
                string Meta(string field, bool text) => nodes[i].MetadataObj?.FirstOrDefault(x => x.FieldName == field) is { } m ? (text ? m.FieldValueTexts : m.FieldValues) : null;
                string[] values = { nodes[i].Code, nodes[i].Name, Meta(CategoryFields[0], true), Meta(CategoryFields[1], true), Meta(AddressField, false) };
                for (var c = 0; c < values.Length; c++) sheet.Range[i + 2, c + 1].Text = values[c] ?? "";
            }
            return Save(workbook);
        }

        /// <summary>Checks the header row, then each non-empty row; writes each row's errors in the column after the template's.</summary>
        private async Task<NodeValidateExcelModel> ValidateAsync(ExcelEngine engine, Guid applicationId, IFormFile file, string type)
        {
            // The upload is copied into memory and rewound to position 0 so the workbook is read
            // from its start.
            var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            stream.Position = 0;
            var model = new NodeValidateExcelModel
            {
                Workbook = engine.Excel.Workbooks.Open(stream),
                ListNodeValid = new List<NodeEntity>(),
                ListBaseCategoryValid = await _baseServiceDbContext.BaseCategories.AsNoTracking()
                    .Where(x => x.ApplicationId == applicationId && CategoryTypes.Contains(x.Type)).ToListAsync()
            };
            var sheet = model.Workbook.Worksheets[0];
            // Each of the five header cells must equal its Headers entry after trimming, with case
            // respected; columns after the fifth are not checked.
            model.ValidTemplate = Headers.Select((h, i) => sheet.Range[1, i + 1].Text.Trim() == h).All(x => x);
            // With a wrong header the rows are not read, so ListNodeValid stays empty and
            // TotalRecords keeps its default.
            if (!model.ValidTemplate) return model;

            sheet.Range[1, Headers.Length + 1].Text = "Lỗi";
            // Rows after the sheet's used range are not visited.
            var lastRow = sheet.UsedRange.LastRow;
            for (var row = 2; row <= lastRow; row++)
            {
                var cells = Enumerable.Range(1, Headers.Length).Select(c => sheet.Range[row, c].Text.Trim()).ToArray();
                // Rows with all five cells blank are skipped and get no error cell.
                if (cells.All(x => x == "")) continue;
                var errors = new List<string>();
                // Only the name is required; a blank code becomes a null Code below.
                if (cells[1] == "") errors.Add($"{Headers[1]} không được để trống");
                var metadata = new List<MetaField>();
                for (var k = 0; k < CategoryTypes.Length; k++)
                {
                    if (cells[k + 2] == "") continue;
                    // Matching is by category type and trimmed name, ignoring case, so a cell
                    // "pottery" finds a category named "Pottery " of the right type; with
                    // duplicate names the first one loaded wins. A blank category cell is allowed
                    // and adds no metadata.
                    var category = model.ListBaseCategoryValid.FirstOrDefault(x => x.Type == CategoryTypes[k] && string.Equals(x.Name?.Trim(), cells[k + 2], StringComparison.OrdinalIgnoreCase));
                    // A name with no match makes the row an error row, so it is not imported; a
                    // match stores the category id as the value and its name as the text.
                    if (category == null) errors.Add($"{Headers[k + 2]} \"{cells[k + 2]}\" không tồn tại");
                    else metadata.Add(new MetaField(CategoryFields[k], category.Id.ToString()) { FieldValueTexts = category.Name });
                }
                if (cells[4] != "") metadata.Add(new MetaField(AddressField, cells[4]));
                // The error cell is written on every non-blank row, an empty string when there are
                // no errors, so text already in column 6 is overwritten.
                sheet.Range[row, Headers.Length + 1].Text = string.Join("; ", errors);
                // Only error-free rows become nodes, each given the type passed in by the caller.
                if (errors.Count == 0)
                    model.ListNodeValid.Add(new NodeEntity { Code = cells[0] == "" ? null : cells[0], Name = cells[1], Type = type, MetadataObj = metadata });
            }
            // TotalRecords counts valid rows only, not every row read.
            model.TotalRecords = model.ListNodeValid.Count;
            return model;
        }

        private static IWorkbook CreateTemplate(ExcelEngine engine)
        {
            // A new workbook with one worksheet; the header row is the template's only content.
            var workbook = engine.Excel.Workbooks.Create(1);
            for (var c = 0; c < Headers.Length; c++) workbook.Worksheets[0].Range[1, c + 1].Text = Headers[c];
            return workbook;
        }

        private static MemoryStream Save(IWorkbook workbook)
        {
            var stream = new MemoryStream();
            workbook.SaveAs(stream);
            // Rewound so the caller reads the saved file from its first byte.
            stream.Position = 0;
            return stream;
        }
    }
}
