using Microsoft.AspNetCore.Http;
using GALREVAN.FileManagementService.Entities;
using System.Collections.Generic;
using Syncfusion.XlsIO;
using GALREVAN.BaseService.Entities;

namespace GALREVAN.ProductTraceability.Business.Models.NodeValidateExcel;

/// <summary>
/// Carries the state of a node category spreadsheet import between its validation steps. That state
/// includes the open workbook, the rows that passed validation, the success count and whether the
/// template was accepted.
/// </summary>
public class NodeValidateExcelModel
{
    /// <summary>
    /// The XlsIO workbook being validated. It is held here so later steps can read or write the
    /// same workbook instance.
    /// </summary>
    public IWorkbook Workbook { get; set; }
    /// <summary>
    /// Danh sách danh mục truy xuất nguồn gốc hợp lệ
    /// </summary>
    public List<NodeEntity> ListNodeValid { get; set; }
    /// <summary>
    /// Danh sách danh mục nhóm sản phẩm hợp lệ
    /// </summary>
    public List<BaseCategoryEntity> ListBaseCategoryValid { get; set; }
    
    /// <summary>
    /// Tổng số bản ghi import thành công
    /// </summary>
    public int TotalRecords { get; set; }

    /// <summary>
    /// Xác nhận 1 template hợp lệ
    /// </summary>
    public bool ValidTemplate { get; set; }
}
