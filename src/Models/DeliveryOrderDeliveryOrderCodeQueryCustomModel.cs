/*
 * Filter keyed on "info.deliveryOrderCode"; T is the condition object placed under that key, for
 * example an equal or regex condition.
 */
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models;

public class DeliveryOrderDeliveryOrderCodeQueryCustomModel<T>
{
    [JsonPropertyName("info.deliveryOrderCode")]
    public T? DeliveryOrderCode { get; set; }
}
