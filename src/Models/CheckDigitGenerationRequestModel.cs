namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model yêu cầu sinh check digit cho mã sản phẩm
    /// </summary>
    public class CheckDigitGenerationRequestModel
    {
        /// <summary>
        /// Mã GCP
        /// </summary>
        public string GCPCode { get; set; }

        /// <summary>
        /// Mã tham chiếu sản phẩm
        /// </summary>
        public string ProductReferenceCode { get; set; }
    }
}
