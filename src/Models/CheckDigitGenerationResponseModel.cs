namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model phản hồi sinh check digit cho mã sản phẩm
    /// </summary>
    public class CheckDigitGenerationResponseModel
    {
        /// <summary>
        /// Check Digit
        /// </summary>
        public string CheckDigit { get; set; }
    }
}
