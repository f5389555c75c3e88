using GALREVAN.ProductTraceability.Entities;
using System;
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models;

/// <summary>
/// Model truy vấn tùy biến EXECUTION_DATE kế hoạch canh tác , dùng để khai báo các trường được truyền dưới dạng query (?info.executionDate= {số....})
/// </summary>
public class ExecutionWorkExecutionDateFinishQueryCustomModel
{
    /// <summary>
    /// Truy vấn ngày thực hiện hoạt động kết thúc
    /// </summary>
    [JsonPropertyName("info.executionDate")]
    public QueryCustomLessThanOrEqualCondition<DateTime> ExecutionDateFinish { get; set; }
}
