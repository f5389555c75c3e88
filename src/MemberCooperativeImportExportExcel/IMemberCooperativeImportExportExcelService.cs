/*
 * Declares Excel import and list export for cooperative member partners within an application.
 * Import takes the uploaded file, web root, type string and acting user.
 */
using Microsoft.AspNetCore.Http;
using GALREVAN.BasePartner.ImportExportExcelBusiness.Model;
using GALREVAN.Framework.Business;
using GALREVAN.ResContacts.Models;
using System;
using System.IO;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business.MemberCooperativeImportExportExcel
{
    public interface IMemberCooperativeImportExportExcelService
    {
        Task<ResPartnerResponseImportExcelModel> ImportExcel(Guid applicationId, IFormFile file, string webRoot, string type, RequestUser actor);

        /// <summary>
        /// Export filters by the partner query model and returns the Excel content as an in-memory
        /// stream.
        /// </summary>
        Task<MemoryStream> ExportExcelList(Guid applicationId, ResPartnerQueryModel queryString);
    }
}
