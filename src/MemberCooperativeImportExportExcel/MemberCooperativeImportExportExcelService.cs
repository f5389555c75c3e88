/*
 * Imports and exports cooperative-member partner lists as Excel workbooks through Syncfusion
 * XlsIO. Import checks the header row, then turns each non-blank row into a ResPartnerEntity of
 * the given type and saves it at once through IResPartnerService. A blank name, or a
 * BusinessException from the save, adds a message with the row number to ListError and moves on to
 * the next row, so one bad row does not stop the rest. Export writes the same header row followed
 * by one partner per row.
 */
using Microsoft.AspNetCore.Http;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BasePartner.ImportExportExcelBusiness.Model;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common.Exceptions;
using GALREVAN.ResContacts.Models;
using Syncfusion.XlsIO;

namespace GALREVAN.ProductTraceability.Business.MemberCooperativeImportExportExcel
{
    /// <summary>
    /// Cooperative-member lists: row 1 holds <see cref="Headers"/>, each later row is one partner of the given type,
    /// saved through the res-partner service. Rows that are not saved are listed in the result's ListError.
    /// </summary>
    public class MemberCooperativeImportExportExcelService : IMemberCooperativeImportExportExcelService
    {
        /// <summary>
        /// Column order maps to Code, Name, PhoneNumber, Email and Street in both import and
        /// export, so the two must change together.
        /// </summary>
        private static readonly string[] Headers = { "Mã thành viên", "Họ và tên", "Số điện thoại", "Email", "Địa chỉ" };
        private readonly IResPartnerService _resPartnerService;

        public MemberCooperativeImportExportExcelService(IResPartnerService resPartnerService)
        {
            _resPartnerService = resPartnerService;
        }

        /// <summary>
        /// webRoot is not used.
        /// </summary>
        public async Task<ResPartnerResponseImportExcelModel> ImportExcel(Guid applicationId, IFormFile file, string webRoot, string type, RequestUser actor)
        {
            var result = new ResPartnerResponseImportExcelModel();
            using var engine = new ExcelEngine();
            var stream = new MemoryStream();
            await file.CopyToAsync(stream);
            // Rewound so the workbook is read from the start of the copied upload.
            stream.Position = 0;
            var sheet = engine.Excel.Workbooks.Open(stream).Worksheets[0];
            // Every header cell must equal its entry after trimming, case included; on a mismatch
            // nothing is read or saved and the lists stay as created.
            result.ValidTemplate = Headers.Select((h, i) => sheet.Range[1, i + 1].Text.Trim() == h).All(x => x);
            if (!result.ValidTemplate) return result;

            var lastRow = sheet.UsedRange.LastRow;
            for (var row = 2; row <= lastRow; row++)
            {
                // Blank cells become null, so an empty phone or email is saved as null rather than
                // an empty string.
                var cells = Enumerable.Range(1, Headers.Length).Select(c => sheet.Range[row, c].Text.Trim()).Select(x => x == "" ? null : x).ToArray();
                if (cells.All(x => x == null)) continue;
                if (cells[1] == null)
                {
                    // The message starts with the sheet row number, for example row 7 for the
                    // seventh line of the sheet.
                    result.ListError.Add($"Dòng {row}: {Headers[1]} không được để trống");
                    continue;
                }
                var partner = new ResPartnerEntity { Code = cells[0], Name = cells[1], PhoneNumber = cells[2], Email = cells[3], Street = cells[4], Type = type };
                try
                {
                    // Each partner is saved as soon as its row is read, so rows before a failure
                    // stay saved. Only BusinessException is caught; any other exception ends the
                    // import.
                    result.ListResPartnerValid.Add(await _resPartnerService.SaveAsync(applicationId, partner, actor));
                }
                catch (BusinessException e)
                {
                    result.ListError.Add($"Dòng {row}: {e.Message}");
                }
            }
            // TotalRecords counts saved partners only, not rows read or rows with errors.
            result.TotalRecords = result.ListResPartnerValid.Count;
            return result;
        }

        public async Task<MemoryStream> ExportExcelList(Guid applicationId, ResPartnerQueryModel queryString)
        {
            var partners = (await _resPartnerService.GetAllAsync(applicationId, queryString)).Content.ToList();
            using var engine = new ExcelEngine();
            var workbook = engine.Excel.Workbooks.Create(1);
            var sheet = workbook.Worksheets[0];
            for (var c = 0; c < Headers.Length; c++) sheet.Range[1, c + 1].Text = Headers[c];
            for (var i = 0; i < partners.Count; i++)
            {
                string[] values = { partners[i].Code, partners[i].Name, partners[i].PhoneNumber, partners[i].Email, partners[i].Street };
                // Null fields are written as empty cells.
                for (var c = 0; c < values.Length; c++) sheet.Range[i + 2, c + 1].Text = values[c] ?? "";
            }
            var stream = new MemoryStream();
            workbook.SaveAs(stream);
            // Rewound so the caller reads the file from its first byte.
            stream.Position = 0;
            return stream;
        }
    }
}
