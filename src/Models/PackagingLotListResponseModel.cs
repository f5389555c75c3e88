using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.ProductTraceability.Entities;
using System;
using System.Collections.Generic;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model danh sách lô sản phẩm
    /// </summary>
    public class PackagingLotListFieldsModel
    {
        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (index = 1)
        /// </summary>
        public Guid PackagingLotId { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (search = 1)
        /// </summary>
        public string PackagingLotCode { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (index = 1)
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này có được thông qua thuộc tính <see cref="ProductId"/>
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (search=1)
        /// </summary>
        public string PackagingLotWeight { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (index = 1)
        /// </summary>
        public Guid EnterpriseId { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này có được thông qua thuộc tính <see cref="EnterpriseId"/>
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (search = 1)
        /// </summary>
        public DateTime? PackagingDate { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (search = 1)
        /// </summary>
        public int? Quantity { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (index = 1)
        /// </summary>
        public Guid MeasureUnitId { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (index = 1)
        /// </summary>
        public Guid ProductionId { get; set; }

        /// <summary>
        /// Tên sổ nhật ký sản xuất
        /// </summary>
        public string ProductionName { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này có được thông qua thuộc tính <see cref="MeasureUnitId"/>
        /// </summary>
        public string MeasureUnitName { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (search = 1)
        /// </summary>
        public List<string> ExecutionTeam { get; set; }
        
        /// <summary>
        /// ApplicationId thuộc sổ nhật ký SX mà lô sản phẩm đó thuộc về
        /// </summary>
        public Guid ApplicationId { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="PackagingLotModel"/> , thuộc tính này được đánh chỉ mục mongodb (index = 1)
        /// </summary>
        public List<MetadataValue> MetadataObj { get; set; }
    }

    /// <summary>
    /// Model custom phản hồi danh sách lô sản phẩm
    /// </summary>
    public class PackagingLotListResponseModel :
        BlockchainBaseListResponseModel<PackagingLotListFieldsModel>
    {
    }
}
