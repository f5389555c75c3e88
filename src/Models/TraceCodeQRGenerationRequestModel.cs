using System.Collections.Generic;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model yêu cầu sinh QRCodeService
    /// </summary>
    public class TraceCodeQRGenerationRequestModel
    {
        /// <summary>
        /// Mã code nhãn truy xuất nguồn gốc
        /// </summary>
        public string TraceabilityLabelCode { get; set; }

        /// <summary>
        /// Danh sách mã truy xuất nguồn gốc
        /// </summary>
        public List<string> TraceCodes { get; set; }
    }
}
