// Stand-in for the maker's GALREVAN.QRService module (not available here): query and publish models.
using GALREVAN.Framework.Common;

namespace GALREVAN.QRService.Models
{
    public class QRCodeQueryModel : PaginationRequest
    {
        public List<string>? ListCodes { get; set; }
        public bool? IsActive { get; set; }
    }

    public class QrLotPublishModel
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public int Quantity { get; set; }
        public BreaderQrData.GenerateQRConfigs? GenerateQRConfigs { get; set; }
    }

    /// <summary>What a QR stamp carries: how its content is built from the stamp code.</summary>
    public static class BreaderQrData
    {
        public enum QRContentType
        {
            Code = 0,
            CreateTraceInfo = 1
        }

        public class GenerateQRConfigs
        {
            public QRContentType ContentType { get; set; }
            public string? BaseUrl { get; set; }
        }

        /// <summary>CreateTraceInfo gives "{BaseUrl}/{code}"; otherwise the code itself.</summary>
        public static string BuildContent(GenerateQRConfigs? configs, string code)
        {
            return configs?.ContentType == QRContentType.CreateTraceInfo
                ? $"{configs.BaseUrl}".TrimEnd('/') + "/" + Uri.EscapeDataString(code)
                : code;
        }
    }
}
