using Microsoft.AspNetCore.Http;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Business;
using GALREVAN.ProductTraceability.Business.Models.NodeResponseImport;

namespace GALREVAN.ProductTraceability.Business.CraftVillage
{
    // PLACEHOLDER: being written (issue 6).
    public class CraftVillageImportExportService : ICraftVillageImportExportService
    {
        public Task<NodeResponseImportExcelModel> ImportExcel(Guid applicationId, IFormFile file, string webRoot, string type, RequestUser actor) => throw new NotImplementedException();
        public Task<NodeResponseImportExcelModel> GetResultValidate(Guid applicationId, IFormFile file, string type) => throw new NotImplementedException();
        public Task<MemoryStream> DownloadValidateExcel(Guid applicationId, string webRoot, IFormFile file, string type) => throw new NotImplementedException();
        public Task<MemoryStream> DownloadTemplateExcel(Guid applicationId, RequestUser actor, string type) => throw new NotImplementedException();
        public Task<MemoryStream> ExportExcelList(Guid applicationId, NodeQueryModel queryString) => throw new NotImplementedException();
    }
}
