/*
 * Filter that serializes to {"deliveryOrderIds": {"$in": [...]}}, matching records linked to any
 * of the listed delivery orders.
 */
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models;

public class DeliveryOrderIdsQueryCustomModel
{
    [JsonPropertyName("deliveryOrderIds")]
    public QueryCustomInCondition<Guid>? DeliveryOrderIds { get; set; }
}
