using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.SProduction.Business.Models;
using GALREVAN.SProduction.Entities;
using System;
using System.Collections.Generic;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model phản hồi truy xuất sản phẩm
    /// </summary>
    public class ProductTraceabilityResponseModel
    {
        /// <summary>
        /// Model thông tin truy xuất định danh sản phẩm
        /// </summary>
        public ProductEntityTraceInfo ProductEntityTraceInfo { get; set; }

        /// <summary>
        /// Model thông tin nhật ký sản xuất
        /// </summary>
        public RoutingModel RoutingModel { get; set; }

        /// <summary>
        /// Thông tin Nhật ký sản xuất
        /// </summary>
        public GALREVAN.SProduction.Entities.Production ProductionInformation { get; set; }

        /// <summary>
        /// Thông tin nhật ký truy xuất định danh sản phẩm
        /// </summary>
        public List<DiaryTraceInfo> DiaryTraceInfos { get; set; }
    }

    /// <summary>
    /// One traced stage of a product's history, grouped under the enterprise that held it. Each
    /// list may be null or empty when that stage has no work records, trades, delivery orders or
    /// shipping routes.
    /// </summary>
    public class DiaryTraceInfo
    {
        /// <summary>
        /// Tên doanh nghiệp Kho Nguồn
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// Danh sách thông tin truy xuất công việc
        /// </summary>
        public List<ExecutionWorkDiaryTraceInfo> ExecutionWorkDiaryTraceInfos { get; set; }

        /// <summary>
        /// Thông tin truy xuất lô sản phẩm
        /// </summary>
        public PackagingLotDiaryTraceInfo PackagingLotDiaryTraceInfo { get; set; }

        /// <summary>
        /// Thông tin doanh nghiệp thực hiện công việc
        /// </summary>
        public EnterpriseTraceInfo EnterpriseTraceInfo { get; set; }

        /// <summary>
        /// Thông tin truy xuất nhập kho
        /// </summary>
        public List<InventoryTradeDiaryTraceInfo> InventoryTradeDiaryTraceInfos { get; set; }

        /// <summary>
        /// Thông tin truy xuất phiếu xuất kho
        /// </summary>
        public List<DeliveryOrderDiaryTraceInfo> DeliveryOrderDiaryTraceInfos { get; set; }

        /// <summary>
        /// Thông tin truy xuất vận đơn
        /// </summary>
        public List<ShippingRouteDiaryTraceInfo> ShippingRouteDiaryTraceInfos { get; set; }
    }

    /// <summary>
    /// Model thông tin truy xuất định danh sản phẩm
    /// </summary>
    public class ProductEntityTraceInfo
    {
        #region ProductEntity

        /// <summary>
        /// ID
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Url hình ảnh đại diện
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// Tên sản phẩm
        /// </summary>
        public string ProductEntityName { get; set; }

        /// <summary>
        /// Mã số GTIN của sản phẩm
        /// </summary>
        public string GTINCode { get; set; }

        /// <summary>
        /// Mã định danh sản phẩm
        /// </summary>
        public string SerialNumber { get; set; }

        #endregion ProductEntity

        #region PackagingLot

        /// <summary>
        /// Tên lô hàng
        /// </summary>
        public string PackagingLotCode { get; set; }

        /// <summary>
        /// Tên chi nhánh
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// Loại sản phẩm
        /// </summary>
        public string ProductTypeName { get; set; }

        /// <summary>
        /// Nhóm sản phẩm
        /// </summary>
        public string ProductGroupName { get; set; }

        /// <summary>
        /// Nhà sản xuất
        /// </summary>
        public string ManufacturerName { get; set; }

        /// <summary>
        /// Mô tả sản phẩm
        /// </summary>
        public string Usage { get; set; }

        /// <summary>
        /// Hướng dẫn bảo quản
        /// </summary>
        public string CareInstructions { get; set; }

        #endregion PackagingLot
    }

    /// <summary>
    /// One work record shown in the trace view. Materials, ImageUrls, ExecutionTeams and
    /// MetadataObj can each be null, so callers should check before iterating.
    /// </summary>
    public class ExecutionWorkDiaryTraceInfo
    {
        /// <summary>
        /// Tên sản phẩm
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Tên hoạt động
        /// </summary>
        public string ExecutionWorkName { get; set; }

        /// <summary>
        /// Ngày thực hiện
        /// </summary>
        public DateTime ExecutionDate { get; set; }

        /// <summary>
        /// Mô tả hoặc Ghi chú
        /// </summary>
        public string WorkDescription { get; set; }

        /// <summary>
        /// Danh sách vật tư
        /// </summary>
        public List<ExecutionWorkMaterial> Materials { get; set; }

        /// <summary>
        /// Ảnh đại diện cho nhật ký công việc
        /// </summary>
        public List<string> ImageUrls { get; set; }

        /// <summary>
        /// Người thực hiện
        /// </summary>
        public List<string> ExecutionTeams { get; set; }

        /// <summary>
        /// Thông tin bổ sung
        /// </summary>
        public List<MetadataValue> MetadataObj { get; set; }
    }

    /// <summary>
    /// A material used in a work record. Quantity is nullable, so a material can be listed with no
    /// amount. When Quantity is null, MeasureUnitName has nothing to qualify.
    /// </summary>
    public class ExecutionWorkMaterial
    {
        /// <summary>
        /// Tên vật tư
        /// </summary>
        public string MaterialName { get; set; }

        /// <summary>
        /// Số lượng
        /// </summary>
        public int? Quantity { get; set; }

        /// <summary>
        /// Tên đơn vị tính
        /// </summary>
        public string MeasureUnitName { get; set; }
    }

    /// <summary>
    /// Trace view of a packaging lot. The protection_data region repeats fields from
    /// PackagingLotModel under the same names, so values can be copied across by name. Quantity
    /// here is nullable and is described as not stored in the database, so it may be absent on lots
    /// read back from storage.
    /// </summary>
    public class PackagingLotDiaryTraceInfo
    {
        /// <summary>
        /// Mã lô sản phẩm
        /// </summary>
        public string PackagingLotCode { get; set; }

        /// <summary>
        /// Vật liệu đóng gói
        /// </summary>
        public string PackagingMaterialName { get; set; }

        /// <summary>
        /// Ngày đóng gói
        /// </summary>
        public DateTime? PackagingDate { get; set; }

        /// <summary>
        /// Đội thực hiện
        /// </summary>
        public List<string> ExecutionTeams { get; set; }

        /// <summary>
        /// Tên doanh nghiệp sản xuất
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// Kho nguồn
        /// </summary>
        public string WarehouseName { get; set; }

        /// <summary>
        /// Khối lượng
        /// </summary>
        public string PackagingLotWeight { get; set; }

        /// <summary>
        /// Ảnh đại diện cho lô sản phẩm
        /// </summary>
        public List<string> PackagingLotImageUrls { get; set; }

        /// <summary>
        /// Thông tin bổ sung
        /// </summary>
        public List<MetadataValue> MetadataObj { get; set; }

        #region protection_data

        /// <summary>
        /// Tên sản phẩm
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Nguồn hàng
        /// </summary>
        public List<string> PackagingSourceCodes { get; set; }

        /// <summary>
        /// Ngày sản xuất bắt đầu
        /// </summary>
        public DateTime ProductionDateStart { get; set; }

        /// <summary>
        /// Ngày sản xuất kết thúc
        /// </summary>
        public DateTime ProductionDateFinish { get; set; }

        /// <summary>
        /// Số lượng cần gọi trước khi insert (không lưu DB)
        /// </summary>
        public int? Quantity { get; set; }

        /// <summary>
        /// Mã đơn vị tính
        /// </summary>
        public string MeasureUnitName { get; set; }

        /// <summary>
        /// Mã số sản phẩm
        /// </summary>
        public string GTINCode { get; set; }

        /// <summary>
        /// Mã GCP
        /// </summary>
        public string GCPCode { get; set; }

        /// <summary>
        /// Mã GLN
        /// </summary>
        public string GLNCode { get; set; }

        #endregion protection_data
    }

    /// <summary>
    /// Trace view of one warehouse trade. It carries only names, with no IDs, so it cannot be
    /// joined back to the warehouse or the work type.
    /// </summary>
    public class InventoryTradeDiaryTraceInfo
    {
        /// <summary>
        /// Mã hồ sơ
        /// </summary>
        public string RecordCode { get; set; }

        /// <summary>
        /// Tên kho
        /// </summary>
        public string WarehouseName { get; set; }

        /// <summary>
        /// Ngày giao dịch
        /// </summary>
        public DateTime TradeDate { get; set; }


        /// <summary>
        /// Tên hình thức thực hiện công việc
        /// </summary>
        public string ExecutionWorkTypeName { get; set; }

        /// <summary>
        /// Ghi chú
        /// </summary>
        public string Note { get; set; }
    }

    /// <summary>
    /// Trace view of one delivery order. Both ShippingDate and ReceivingDate are non-nullable, so a
    /// missing date serializes as DateTime.MinValue rather than null.
    /// </summary>
    public class DeliveryOrderDiaryTraceInfo
    {
        /// <summary>
        /// Mã phiếu xuất kho
        /// </summary>
        public string DeliveryOrderCode { get; set; }

        /// <summary>
        /// Tên doanh nghiệp gửi (Enterprise)
        /// </summary>
        public string SenderEnterpriseName { get; set; }

        /// <summary>
        /// Ngày gửi
        /// </summary>
        public DateTime ShippingDate { get; set; }

        /// <summary>
        /// Tên doanh nghiệp nhận (Enterprise)
        /// </summary>
        public string ReceiverEnterpriseName { get; set; }

        /// <summary>
        /// Ngày nhận
        /// </summary>
        public DateTime ReceivingDate { get; set; }

        /// <summary>
        /// Đơn vị vận chuyển (Warehouse) (Tên kho thuộc doanh nghiệp mà là đối tác đơn vị vận chuyển)
        /// </summary>
        public string DeliveryOrg { get; set; }

        /// <summary>
        /// Hình ảnh file di kèm
        /// </summary>
        public List<string> AttachedImageUrls { get; set; }
    }

    /// <summary>
    /// Trace view of one shipping route. ShippingDate is nullable here, unlike the dates in
    /// DeliveryOrderDiaryTraceInfo, so a route with no departure date yet still shows up.
    /// </summary>
    public class ShippingRouteDiaryTraceInfo
    {
        /// <summary>
        /// Mã vận đơn
        /// </summary>
        public string ShippingRouteCode { get; set; }

        /// <summary>
        /// Tên kho (Xuất phát) (Tên kho hàng thuộc doanh nghiệp mà là đối tác xuất hàng)
        /// </summary>
        public string WarehouseName { get; set; }

        /// <summary>
        /// NSX (Ngày xuất phát)
        /// </summary>
        public DateTime? ShippingDate { get; set; }
    }

    /// <summary>
    /// Contact and GS1 identity data of the enterprise that performed the work, as shown to end
    /// users. GLNCode holds one selected location, while GlnCodeData describes the entries a
    /// location list holds.
    /// </summary>
    public class EnterpriseTraceInfo
    {
        /// <summary>
        /// ID đối tượng
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Mã GCP
        /// </summary>
        public string GCPCode { get; set; }

        /// <summary>
        /// Mã GLN (Mã của "Địa điểm đăng ký thực hiện công việc" ĐƯỢC CHỌN từ màn "Hồ sơ doanh nghiệp > Chứng thực quản lý > Danh sách môi trường sản xuất")
        /// </summary>
        public string GLNCode { get; set; }

        /// <summary>
        /// Tên doanh nghiệp
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Địa chỉ
        /// </summary>
        public string Street { get; set; }

        /// <summary>
        /// Số Điện thoại
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Hòm thư điện tử
        /// </summary>
        public string Email { get; set; }
    }

    /// <summary>
    /// A location's GLN code plus whether it is the default one for the layout. IsDefault is
    /// nullable, so null must be treated separately from false.
    /// </summary>
    public class GlnCodeData
    {
        /// <summary>
        /// Mã GLN của địa điểm
        /// </summary>
        public string GlnCode { get; set; }
        /// <summary>
        /// Địa điểm đó có phải là mặc định cho layout hay không
        /// </summary>
        public bool? IsDefault { get; set; }
    }
}
