/*
 * Exports and counts QR codes and links objects to them, per application. Message keys cover codes
 * that are all used, partly used, invalid or not found.
 */
using GALREVAN.Framework.Business;
using GALREVAN.ProductTraceability.Business.Models;
using System;
using System.IO;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public interface IQRExtendService
    {
        public const string Message_QRCodeAllUsed = "QrStampAllUsed";
        public const string Messaage_QRCodeSomeUsed = "QrStampSomeUsed";
        public const string Message_InvalidCode = "InvalidCode";
        public const string Message_QRCodeNotFound = "QrStampNotFound";
        Task<MemoryStream> ExportFileQRCodes(Guid applicationId, ExportQRCodeModel model);
        Task<MemoryStream> ExportFileQRCodesExtend(Guid applicationId, ExportQRCodeModel model);
        Task<int> GetCountQRCodes(Guid applicationId, ExportQRCodeModel model);
        /// <summary>
        /// Takes the full RequestUser rather than an actor ID and returns a relation model.
        /// </summary>
        Task<RelationQRCodeModel> RelateObjectToQRCode(Guid applicationId, RelationQRCodeModel model, RequestUser actor);
    }
}
