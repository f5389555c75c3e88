// Stand-in for the maker's GALREVAN.BasePartner and GALREVAN.ResContacts modules (not available here).
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Common;

namespace GALREVAN.BasePartner.ImportExportExcelBusiness
{
    public interface IResPartnerImportExportExcelService
    {
    }
}

namespace GALREVAN.BasePartner.ImportExportExcelBusiness.Model
{
    /// <summary>Result of a partner spreadsheet import.</summary>
    public class ResPartnerResponseImportExcelModel
    {
        public int TotalRecords { get; set; }
        public List<ResPartnerEntity> ListResPartnerValid { get; set; } = new();
        public bool ValidTemplate { get; set; }
        /// <summary>One message per row that was not saved.</summary>
        public List<string> ListError { get; set; } = new();
    }
}

namespace GALREVAN.ResContacts.Models
{
    public class ResPartnerQueryModel : PaginationRequest
    {
        public string? Type { get; set; }
    }
}
