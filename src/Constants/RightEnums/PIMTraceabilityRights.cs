using System.ComponentModel.DataAnnotations;

namespace GALREVAN.ProductTraceability.Business.Constants.RightEnums
{
    /// <summary>
    /// Rights for product information, grouped as PIM. Product rights take the run 59153 to 59157,
    /// and variant rights start at 59253, so they sit a hundred above the matching product right:
    /// ProductRead 59153 pairs with ProductProductRead 59253. Read manages the list and View opens
    /// a single record, so they are two separate rights.
    /// </summary>
    public enum PIMTraceabilityRights
    {
        /// <summary>
        /// Quản lý thông tin sản phẩm
        /// </summary>
        [Display(Name = "Product_Read", GroupName = "PIM", Description = "Quản lý thông tin sản phẩm")]
        ProductRead = 59153,

        /// <summary>
        /// Xem chi tiết thông tin sản phẩm
        /// </summary>
        [Display(Name = "Product_View", GroupName = "PIM", Description = "Xem chi tiết thông tin sản phẩm")]
        ProductView = 59154,

        /// <summary>
        /// Quyền Tạo thông tin sản phẩm
        /// </summary>
        [Display(Name = "Product_Create", GroupName = "PIM", Description = "Quyền Tạo thông tin sản phẩm")]
        ProductCreate = 59155,

        /// <summary>
        /// Quyền Sửa thông tin sản phẩm
        /// </summary>
        [Display(Name = "Product_Update", GroupName = "PIM", Description = "Quyền Sửa thông tin sản phẩm")]
        ProductUpdate = 59156,

        /// <summary>
        /// Quyền Xóa thông tin sản phẩm
        /// </summary>
        [Display(Name = "Product_Delete", GroupName = "PIM", Description = "Quyền Xóa thông tin sản phẩm")]
        ProductDelete = 59157,

        /// <summary>
        /// Quản lý thông tin biến thể sản phẩm
        /// </summary>
        [Display(Name = "ProductProduct_Read", GroupName = "PIM", Description = "Quản lý thông tin biến thể sản phẩm")]
        ProductProductRead = 59253,

        /// <summary>
        /// Xem chi tiết thông tin biến thể sản phẩm
        /// </summary>
        [Display(Name = "ProductProduct_View", GroupName = "PIM", Description = "Xem chi tiết thông tin biến thể sản phẩm")]
        ProductProductView = 59254,
    }
}
