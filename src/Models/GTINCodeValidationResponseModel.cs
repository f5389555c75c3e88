namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model phản hồi mã GTIN
    /// </summary>
    public class GTINCodeValidationResponseModel
    {
        /// <summary>
        /// Message hợp lệ --> "La an hop le" | Message không hợp lệ --> "Mã số sản phẩm không hợp lệ"
        /// </summary>
        public string ValidationMessage { get; set; }
    }
}
