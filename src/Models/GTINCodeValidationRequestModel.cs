namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model yêu cầu validate mã GTIN
    /// </summary>
    public class GTINCodeValidationRequestModel
    {
        /// <summary>
        /// Mã GTIN kiểm tra
        /// </summary>
        public string GTINCode { get; set; }
    }
}
