using GALREVAN.ProductTraceability.Entities;
using System;
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn tùy biến "EnterpriseId" của "PackagingLot", dùng để khai báo các trường được truyền dưới dạng query (?info.enterpriseId= {số....})
    /// </summary>
    public class PackagingLotEnterpriseIdQueryCustomModel
    {
        /// <summary>
        /// Truy vấn điều kiện "=" của "EnterpriseId" ở "PackagingLot"
        /// </summary>
        [JsonPropertyName("info.enterpriseId")]
        public QueryCustomEqualCondition<Guid> EnterpriseId { get; set; }
    }
}
