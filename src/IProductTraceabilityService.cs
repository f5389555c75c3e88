/*
 * Looks up trace information by trace code or production code, and generates QR trace codes whose
 * output comes back in a MemoryStream.
 */
using GALREVAN.ProductTraceability.Business.Models;
using System;
using System.IO;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public interface IProductTraceabilityService
    {
        public const string Message_QRCodeNotActivated = "QRCodeNotActivated";
        Task<ProductTraceabilityResponseModel> TraceInfoAsync(Guid applicationId, string traceCode);
        /// <summary>
        /// This is the only lookup without an application ID, so it takes the trace code alone.
        /// </summary>
        Task<ProductTraceabilityResponseModel> TraceInfoByCodeAsync(string traceCode);
        Task<ProductTraceabilityResponseModel> TraceInfoByProductionCodeAsync(Guid applicationId, string productionCode);
        Task<MemoryStream> GenerateTraceCodeAsync(Guid applicationId, TraceCodeQRGenerationRequestModel model, Guid actorId);
    }
}
