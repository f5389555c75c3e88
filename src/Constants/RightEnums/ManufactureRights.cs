using System.ComponentModel.DataAnnotations;

namespace GALREVAN.ProductTraceability.Business.Constants.RightEnums
{
    /// <summary>
    /// Rights for manufacturing: tracking events, procedures, raw material norms, sample norms and
    /// production orders. Each value is a right code, and each Display Name is the key the right is
    /// known by, so changing either breaks rights already granted under the old code or key. Within
    /// each group the Create code sits one below the Read code, with Update and Delete just above
    /// Read: for tracking events Create is 827510, Read 827511, Update 827512 and Delete 827513.
    /// Codes are unique across the enums shown here, so a new right needs a code no other enum
    /// uses. The Display Description is the label shown for the right and can be reworded without
    /// changing the right itself.
    /// </summary>
    public enum ManufactureRights
    {
        #region Sự kiện theo dõi

        /// <summary>
        /// Xem danh sách sự kiện theo dõi
        /// </summary>
        [Display(Name = "ManufactureStage_Read", GroupName = "Manufacture", Description = "Quyền Xem sự kiện theo dõi")]
        ManufactureStageRead = 827511,

        /// <summary>
        /// Thêm mới sự kiện theo dõi
        /// </summary>
        [Display(Name = "ManufactureStage_Create", GroupName = "Manufacture", Description = "Quyền Thêm mới sự kiện theo dõi")]
        ManufactureStageCreate = 827510,

        /// <summary>
        /// Cập nhật sự kiện theo dõi
        /// </summary>
        [Display(Name = "ManufactureStage_Update", GroupName = "Manufacture", Description = "Quyền Cập nhật sự kiện theo dõi")]
        ManufactureStageUpdate = 827512,

        /// <summary>
        /// Xóa sự kiện theo dõi
        /// </summary>
        [Display(Name = "ManufactureStage_Delete", GroupName = "Manufacture", Description = "Quyền Xóa sự kiện theo dõi")]
        ManufactureStageDelete = 827513,
        #endregion

        #region QUy trình sản xuất

        /// <summary>
        /// Xem danh sách Quy trình sản xuất
        /// </summary>
        [Display(Name = "ManufactureProcedure_Read", GroupName = "Manufacture", Description = "Quyền Xem quy trình sản xuất")]
        ManufactureProcedureRead = 827521,

        /// <summary>
        /// Thêm mới Quy trình sản xuất
        /// </summary>
        [Display(Name = "ManufactureProcedure_Create", GroupName = "Manufacture", Description = "Quyền Thêm mới quy trình sản xuất")]
        ManufactureProcedureCreate = 827520,

        /// <summary>
        /// Cập nhật Quy trình sản xuất
        /// </summary>
        [Display(Name = "ManufactureProcedure_Update", GroupName = "Manufacture", Description = "Quyền Cập nhật quy trình sản xuất")]
        ManufactureProcedureUpdate = 827522,

        /// <summary>
        /// Xóa Quy trình sản xuất
        /// </summary>
        [Display(Name = "ManufactureProcedure_Delete", GroupName = "Manufacture", Description = "Quyền Xóa quy trình sản xuất")]
        ManufactureProcedureDelete = 827523,
        #endregion
        #region Định mức nguyên vật liệu

        /// <summary>
        /// Xem danh sách Định mức nguyên vật liệu
        /// </summary>
        [Display(Name = "ManufactureRawMaterial_Read", GroupName = "Manufacture", Description = "Quyền Xem định mức nguyên vật liệu")]
        ManufactureRawMaterialRead = 827539,

        /// <summary>
        /// Thêm mới Định mức nguyên vật liệu
        /// </summary>
        [Display(Name = "ManufactureRawMaterial_Create", GroupName = "Manufacture", Description = "Quyền Thêm mới định mức nguyên vật liệu")]
        ManufactureRawMaterialCreate = 827538,

        /// <summary>
        /// Cập nhật Định mức nguyên vật liệu
        /// </summary>
        [Display(Name = "ManufactureRawMaterial_Update", GroupName = "Manufacture", Description = "Quyền Cập nhật định mức nguyên vật liệu")]
        ManufactureRawMaterialUpdate = 827540,

        /// <summary>
        /// Xóa Định mức nguyên vật liệu
        /// </summary>
        [Display(Name = "ManufactureRawMaterial_Delete", GroupName = "Manufacture", Description = "Quyền Xóa định mức nguyên vât liệu")]
        ManufactureRawMaterialDelete = 827541,
        #endregion
        #region Định mức mẫu

        /// <summary>
        /// Xem danh sách Định mức mẫu
        /// </summary>
        [Display(Name = "ManufactureSample_Read", GroupName = "Manufacture", Description = "Quyền Xem định mức mẫu")]
        ManufactureSampleRead = 827543,

        /// <summary>
        /// Thêm mới Định mức mẫu
        /// </summary>
        [Display(Name = "ManufactureSample_Create", GroupName = "Manufacture", Description = "Quyền Thêm mới định mức mẫu")]
        ManufactureSampleCreate = 827542,

        /// <summary>
        /// Cập nhật Định mức mẫu
        /// </summary>
        [Display(Name = "ManufactureSample_Update", GroupName = "Manufacture", Description = "Quyền Cập nhật định mức mẫu")]
        ManufactureSampleUpdate = 827544,

        /// <summary>
        /// Xóa Định mức mẫu
        /// </summary>
        [Display(Name = "ManufactureSample_Delete", GroupName = "Manufacture", Description = "Quyền Xóa định mức mẫu")]
        ManufactureSampleDelete = 827545,
        #endregion

        #region Lệnh sản xuất

        /// <summary>
        /// Xem danh sách Lệnh sản xuất
        /// </summary>
        [Display(Name = "ProductionTracking_Read", GroupName = "Manufacture", Description = "Quyền Xem lệnh sản xuất")]
        ProductionTrackingRead = 827525,

        /// <summary>
        /// Thêm mới Lệnh sản xuất
        /// </summary>
        [Display(Name = "ProductionTracking_Create", GroupName = "Manufacture", Description = "Quyền Thêm mới lệnh sản xuất")]
        ProductionTrackingCreate = 827524,

        /// <summary>
        /// Cập nhật Lệnh sản xuất
        /// </summary>
        [Display(Name = "ProductionTracking_Update", GroupName = "Manufacture", Description = "Quyền Cập nhật lệnh sản xuất")]
        ProductionTrackingUpdate = 827526,

        /// <summary>
        /// Xóa Lệnh sản xuất
        /// </summary>
        [Display(Name = "ProductionTracking_Delete", GroupName = "Manufacture", Description = "Quyền Xóa lệnh sản xuất")]
        ProductionTrackingDelete = 827527,
        #endregion
    }
}
