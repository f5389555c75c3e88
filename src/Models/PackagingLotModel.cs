using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;
using System;
using System.Collections.Generic;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model lô sản phẩm
    /// </summary>
    public class PackagingLotModel : BaseEntity
    {
        /// <summary>
        /// Mã lô sản phẩm
        /// </summary>
        public Guid PackagingLotId { get; set; }

        /// <summary>
        /// Mã đóng gói
        /// </summary>
        public string PackagingLotCode { get; set; }

        /// <summary>
        /// URL Hình ảnh của lô sản phẩm
        /// </summary>
        public List<string> PackagingLotImageUrls { get; set; }

        /// <summary>
        /// Nguồn hàng
        /// </summary>
        public List<string> PackagingSourceCodes { get; set; }

        /// <summary>
        /// Mã loại vật liệu đóng gói
        /// </summary>
        public Guid? PackagingMaterialId { get; set; }


        /// <summary>
        /// Tên vật liệu đóng gói
        /// </summary>
        public string PackagingMaterialName { get; set; }

        /// <summary>
        /// Ngày đóng gói
        /// </summary>
        public DateTime? PackagingDate { get; set; }

        /// <summary>
        /// Khồi lượng (mL, g,...)
        /// </summary>
        public string PackagingLotWeight { get; set; }

        /// <summary>
        /// Ngày sản xuất bắt đầu
        /// </summary>
        public DateTime ProductionDateStart { get; set; }

        /// <summary>
        /// Ngày sản xuất kết thúc
        /// </summary>
        public DateTime ProductionDateFinish { get; set; }

        /// <summary>
        /// Mã sản phẩm
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// Tên sản phẩm
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Mã số sản phẩm
        /// </summary>
        public string GTINCode { get; set; }


        /// <summary>
        /// Số lượng cần gọi trước khi insert (không lưu DB)
        /// </summary>
        public int? Quantity { get; set; }

        /// <summary>
        /// Mã đơn vị tính
        /// </summary>
        public Guid MeasureUnitId { get; set; }

        /// <summary>
        /// Tên đơn vị tính
        /// </summary>
        public string MeasureUnitName { get; set; }

        /// <summary>
        /// Mã doanh nghiệp
        /// </summary>
        public Guid EnterpriseId { get; set; }


        /// <summary>
        /// Tên doanh nghiệp
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// Mã GCP
        /// </summary>
        public string GCPCode { get; set; }


        /// <summary>
        /// Mã GLN
        /// </summary>
        public string GLNCode { get; set; }

        /// <summary>
        /// Đội ngũ thực hiện
        /// </summary>
        public List<string> ExecutionTeam { get; set; }


        /// <summary>
        /// Kho hàng đích
        /// </summary>
        public Guid? WarehouseId { get; set; }

        /// <summary>
        /// Tên kho hàng
        /// </summary>
        public string WarehouseName { get; set; }

        /// <summary>
        /// Bộ giống (ID)
        /// </summary>
        public Guid? BreedId { get; set; }

        /// <summary>
        /// Bộ giống (Name)
        /// </summary>
        public string BreedName { get; set; }

        /// <summary>
        /// Vụ/Mùa sản xuất (ID)
        /// </summary>
        public Guid? SeasonalCropId { get; set; }

        /// <summary>
        /// Vụ/Mùa sản xuất (Name)
        /// </summary>
        public string SeasonalCropName { get; set; }

        /// <summary>
        /// Vùng sản xuất (ID)
        /// </summary>
        public Guid? PlantingAreaId { get; set; }

        /// <summary>
        /// Vùng sản xuất (Name)
        /// </summary>
        public string PlantingAreaName { get; set; }

        /// <summary>
        /// Nguồn gốc (ID)
        /// </summary>
        public Guid? FarmlandId { get; set; }

        /// <summary>
        /// Nguồn gốc (Name)
        /// </summary>
        public string FarmlandName { get; set; }


        /// <summary>
        /// ID nhật ký sản xuất
        /// </summary>
        public Guid ProductionId { get; set; }

        /// <summary>
        /// Tên nhật ký sản xuất
        /// </summary>
        public string ProductionName { get; set; }

        /// <summary>
        /// Điều kiện nhiệt độ
        /// </summary>
        public string TemperatureConditions { get; set; }

        /// <summary>
        /// Điều kiện độ ẩm
        /// </summary>
        public string HumidityConditions { get; set; }

        /// <summary>
        /// Điều kiện khác
        /// </summary>
        public string OtherConditions { get; set; }


        /// <summary>
        /// Danh sách Định danh sản phẩm
        /// </summary>
        public List<ProductEntity> ProductEntities { get; set; }

        /// <summary>
        /// Metadata của ProductLot
        /// </summary>
        public List<MetadataValue> MetadataObj { get; set; }
    }

    /// <summary>
    /// Model "ProductEntity" của "Model PackagingLotModel"
    /// </summary>
    public class ProductEntity
    {
        /// <summary>
        /// ID "ProductEntity"
        /// </summary>
        public Guid ProductEntityId { get; set; }
        /// <summary>
        /// Ảnh của "ProductEntity"
        /// </summary>
        public string ProductEntityImageUrl { get; set; }
        /// <summary>
        /// Tên của "ProductEntity"
        /// </summary>
        public string ProductEntityName { get; set; }
        /// <summary>
        /// Mã "ProductEntity"
        /// </summary>
        public string ProductEntityCode { get; set; }
        /// <summary>
        /// Số lượng "ProductEntity"
        /// </summary>
        public int ProductEntityQuantity { get; set; }
        /// <summary>
        /// Id đơn vị tính của "ProductEntity"
        /// </summary>
        public Guid ProductEntityMeasureUnitId { get; set; }
        /// <summary>
        /// Tên đơn vị tính của "ProductEntity"
        /// </summary>
        public string ProductEntityMeasureUnitName { get; set; }
    }
}
