using Microsoft.AspNetCore.Http;
using GALREVAN.BasePartner.ImportExportExcelBusiness.Model;
using GALREVAN.Framework.Business;
using GALREVAN.ResContacts.Models;

namespace GALREVAN.ProductTraceability.Business.MemberCooperativeImportExportExcel
{
    // PLACEHOLDER: being written (issue 7).
    public class MemberCooperativeImportExportExcelService : IMemberCooperativeImportExportExcelService
    {
        public Task<ResPartnerResponseImportExcelModel> ImportExcel(Guid applicationId, IFormFile file, string webRoot, string type, RequestUser actor) => throw new NotImplementedException();
        public Task<MemoryStream> ExportExcelList(Guid applicationId, ResPartnerQueryModel queryString) => throw new NotImplementedException();
    }
}
