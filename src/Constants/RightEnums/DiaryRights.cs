using System.ComponentModel.DataAnnotations;

namespace GALREVAN.ProductTraceability.Business.Constants.RightEnums
{
    /// <summary>
    /// Quản lý nhật ký công việc
    /// </summary>
    public enum DiaryRights
    {
        #region Nhật ký công việc

        /// <summary>
        /// Xem danh sách nhật ký công việc
        /// </summary>
        [Display(Name = "WorkDiary_Read", GroupName = "Diary", Description = "Quyền Xem nhật ký công việc")]
        WorkDiaryRead = 827408,

        /// <summary>
        /// Thêm mới nhật ký công việc
        /// </summary>
        [Display(Name = "WorkDiary_Create", GroupName = "Diary", Description = "Quyền Thêm mới nhật ký công viêc")]
        WorkDiaryCreate = 827401,

        /// <summary>
        /// Cập nhật nhật ký công việc
        /// </summary>
        [Display(Name = "WorkDiary_Update", GroupName = "Diary", Description = "Quyền Cập nhật nhật ký công việc")]
        WorkDiaryUpdate = 827409,

        /// <summary>
        /// Xóa nhật ký công việc
        /// </summary>
        [Display(Name = "WorkDiary_Delete", GroupName = "Diary", Description = "Quyền Xóa nhật ký công việc")]
        WorkDiaryDelete = 827410,
        #endregion

        #region Nhật ký đóng lô đóng gói
        /// <summary>
        /// Xem nhật ký đóng gói
        /// </summary>
        [Display(Name = "PackingDiary_Read", GroupName = "Diary", Description = "Quyền Xem nhật ký đóng gói")]
        PackingDiaryRead = 827398,
        /// <summary>
        /// Thêm mới nhật ký đóng gói
        /// </summary>
        [Display(Name = "PackingDiary_Create", GroupName = "Diary", Description = "Quyền Thêm mới nhật ký đóng gói")]
        PackingDiaryCreate = 827397,
        /// <summary>
        /// Cập nhật nhật ký đóng gói
        /// </summary>
        [Display(Name = "PackingDiary_Update", GroupName = "Diary", Description = "Quyền Cập nhật nhật ký đóng gói")]
        PackingDiaryUpdate = 827399,
        /// <summary>
        /// Xóa nhật ký đóng gói
        /// </summary>
        [Display(Name = "PackingDiary_Delete", GroupName = "Diary", Description = "Quyền Xóa nhật ký đóng gói")]
        PackingDiaryDelete = 827400
        #endregion
    }
}
