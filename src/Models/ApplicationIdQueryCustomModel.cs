/*
 * Filter object that serializes to {"info.applicationId": {"$eq": id}}, matching records by one
 * application id.
 */
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models;

public class ApplicationIdQueryCustomModel
{
    [JsonPropertyName("info.applicationId")]
    public QueryCustomEqualCondition<Guid>? ApplicationId { get; set; }
}
