using GALREVAN.ProductTraceability.Entities;
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn tùy biến PackagingLotCode của PackagingLot, dùng để khai báo các trường được truyền dưới dạng query (?info.packagingLotCode= {string}....)
    /// </summary>
    public class PackagingLotPackagingLotCodeQueryCustomModel<T>
    {
        /// <summary>
        /// Mã lô sản phẩm
        /// </summary>
        [JsonPropertyName("info.packagingLotCode")]
        public T PackagingLotCode { get; set; }
    }
}
