/*
 * Filter that serializes to {"productEntityIds": {"$in": [...]}}, matching records linked to any
 * of the listed product entities.
 */
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models;

public class ProductEntityIdsQueryCustomModel
{
    [JsonPropertyName("productEntityIds")]
    public QueryCustomInCondition<Guid>? ProductEntityIds { get; set; }
}
