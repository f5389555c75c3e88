using GALREVAN.ProductTraceability.Entities;
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn tùy biến PackagingLot, dùng để khai báo các trường được truyền dưới dạng query (?info.productEntities = {string}...)
    /// </summary>
    public class PackagingLotProductEntitiesQueryCustomModel
    {
        /// <summary>
        /// Truy vấn ProductEntityCode loài khớp với danh sách các ProductEntities
        /// </summary>
        [JsonPropertyName("info.productEntities")]
        public QueryCustomElementMatchCondition<PackagingLotProductEntitiesProductEntityCodeQueryCustomModel>
            ProductEntities
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Filter for one element of the productEntities array. Its JSON name has no "info." prefix
    /// because the element-match wrapper above already places it inside info.productEntities. A lot
    /// matches when at least one of its entities has a productEntityCode that matches the regex.
    /// </summary>
    public class PackagingLotProductEntitiesProductEntityCodeQueryCustomModel
    {
        /// <summary>
        /// Truy vấn mã ProductEntityCode
        /// </summary>
        [JsonPropertyName("productEntityCode")]
        public QueryCustomRegexCondition ProductEntityCode { get; set; }
    }
}
