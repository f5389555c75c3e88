namespace GALREVAN.ProductTraceability.Business.Models;

/// <summary>
/// Serial range for a QR label export. The bounds are strings, which keeps leading zeros.
/// IsHasBackground starts as false, but an explicit JSON null still sets it to null.
/// </summary>
public class ExportQRCodeModel
{
    /// <summary>
    /// Số sê ri bắt đầu
    /// </summary>
    public string SerialStart { get; set; }
    /// <summary>
    /// Số sê ri kết thúc
    /// </summary>
    public string SerialEnd { get; set; }
    /// <summary>
    /// Có thêm background hay không
    /// </summary>
    public bool? IsHasBackground { get; set; } = false;
}

/// <summary>
/// Links a serial range to a related object. The lower bound is named SerialBegin here but
/// SerialStart in ExportQRCodeModel, so client JSON must use the matching name for each.
/// </summary>
public class RelationQRCodeModel
{
    /// <summary>
    /// Số sê ri bắt đầu
    /// </summary>
    public string SerialBegin { get; set; }
    /// <summary>
    /// Số sê ri kết thúc
    /// </summary>
    public string SerialEnd { get; set; }
    /// <summary>
    /// Đối tượng liên quan
    /// </summary>
    public GALREVAN.Framework.Entities.RelatedObj RelatedObj { get; set; }
}
