using System.ComponentModel.DataAnnotations;

namespace GALREVAN.ProductTraceability.Business.Constants.RightEnums
{
    /// <summary>
    /// Quản lý thông tin lô tem
    /// </summary>
    public enum StampRights
    {
        /// <summary>
        /// Quyền Xem lô tem
        /// </summary>
        [Display(Name = "tampLot_Read", GroupName = "Stamp", Description = "Quyền Xem lô tem")]
        tampLotRead = 827529,
        /// <summary>
        /// Quyền Thêm mới lô tem
        /// </summary>
        [Display(Name = "tampLot_Create", GroupName = "Stamp", Description = "Quyền Thêm mới lô tem")]
        tampLotCreate = 827528,
        /// <summary>
        /// Quyền Cập nhật lô tem
        /// </summary>
        [Display(Name = "tampLot_Update", GroupName = "Stamp", Description = "Quyền Cập nhật lô tem")]
        tampLotUpdate = 827536,
        /// <summary>
        /// Quyền Xóa lô tem
        /// </summary>
        [Display(Name = "tampLot_Delete", GroupName = "Stamp", Description = "Quyền Xóa lô tem")]
        tampLotDelete = 827537,

    }
}
