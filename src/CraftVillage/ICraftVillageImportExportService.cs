/*
 * Declares Excel import, validation, template download and list export for craft village nodes.
 * Each call is scoped by an application id, and most take a type string. Results come back as
 * import models or in-memory streams.
 */
using Microsoft.AspNetCore.Http;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Business;
using GALREVAN.ProductTraceability.Business.Models.NodeResponseImport;
using System;
using System.IO;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business.CraftVillage
{
    public interface ICraftVillageImportExportService
    {
        /// <summary>
        /// Import needs the uploaded file, a web root path and the acting user.
        /// </summary>
        Task<NodeResponseImportExcelModel> ImportExcel(Guid applicationId, IFormFile file, string webRoot, string type, RequestUser actor);

        Task<NodeResponseImportExcelModel> GetResultValidate(Guid applicationId, IFormFile file, string type);

        /// <summary>
        /// Returns the validation result as a downloadable stream rather than a model, and also
        /// needs the web root.
        /// </summary>
        Task<MemoryStream> DownloadValidateExcel(Guid applicationId, string webRoot, IFormFile file, string type);

        Task<MemoryStream> DownloadTemplateExcel(Guid applicationId, RequestUser actor, string type);

        Task<MemoryStream> ExportExcelList(Guid applicationId, NodeQueryModel queryString);

    }
}
