/*
 * Filter that serializes to {"packagingLotIds": {"$in": [...]}}, matching records linked to any of
 * the listed packaging lots.
 */
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models;

public class PackagingLotIdsQueryCustomModel
{
    [JsonPropertyName("packagingLotIds")]
    public QueryCustomInCondition<Guid>? PackagingLotIds { get; set; }
}
