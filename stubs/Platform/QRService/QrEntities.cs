// Stand-in for the maker's GALREVAN.QRService module (not available here): QR stamps and QR lots.
using GALREVAN.Framework.Entities;

namespace GALREVAN.QRService.Entities
{
    public class QREntity : BaseEntity
    {
        public Guid? QrLotId { get; set; }
        public string? Name { get; set; }
        public string Code { get; set; } = string.Empty;
        /// <summary>Text encoded in the QR image.</summary>
        public string? Content { get; set; }
        public string? ImageUrl { get; set; }
        /// <summary>A stamp becomes active once an object is related to it.</summary>
        public bool IsActive { get; set; }
        public List<RelatedObj>? RelatedObjs { get; set; }
    }

    public class QrLotEntity : BaseEntity
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public int Quantity { get; set; }
        public string? SerialStart { get; set; }
        public string? SerialEnd { get; set; }
        public string? ContentType { get; set; }
        public string? BaseUrl { get; set; }
    }
}
