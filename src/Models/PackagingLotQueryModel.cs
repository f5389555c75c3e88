using System;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn lô sản phẩm
    /// </summary>
    public class PackagingLotQueryModel : BlockchainBaseQueryModel
    {
        /// <summary>
        /// ID của doanh nghiệp
        /// </summary>
        public Guid EnterpriseId { get; set; }
    }
}
