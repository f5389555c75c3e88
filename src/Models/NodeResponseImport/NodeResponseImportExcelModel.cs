using GALREVAN.FileManagementService.Entities;
using System.Collections.Generic;

namespace GALREVAN.ProductTraceability.Business.Models.NodeResponseImport
{
    /// <summary>
    /// Result returned after importing node categories. TotalRecords counts successful rows, and
    /// ValidTemplate false means the file's layout was rejected.
    /// </summary>
    public class NodeResponseImportExcelModel
    {
        /// <summary>
        /// Tổng số bản ghi import thành công
        /// </summary>
        public int TotalRecords { get; set; }
        /// <summary>
        /// Danh sách bản ghi import thành công
        /// </summary>
        public List<NodeEntity> ListNodeValid { get; set; }

        /// <summary>
        /// Xác nhận 1 template hợp lệ
        /// </summary>
        public bool ValidTemplate { get; set; }
    }
}
