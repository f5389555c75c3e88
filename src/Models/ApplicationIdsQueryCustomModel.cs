/*
 * Nested filter that serializes to {"info": {"applicationId": {"$in": [...]}}}, so a record
 * matches when its application id is in the list.
 */
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models;

public class ApplicationIdsQueryCustomModel
{
    [JsonPropertyName("info")]
    public Info? Info { get; set; }
}

public class Info
{
    [JsonPropertyName("applicationId")]
    public ApplicationIdCustom? ApplicationId { get; set; }
}

public class ApplicationIdCustom()
{
    [JsonPropertyName("$in")]
    public List<Guid>? In { get; set; }
}
