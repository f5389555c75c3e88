/*
 * Filter objects for execution work queries. The name is matched by an $or of regex conditions,
 * product and production ids by $eq, and the execution date from a start value by $gte. Each
 * filter serializes under a dotted key such as "info.productId".
 */
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models;

public class ExecutionWorkQueryCustomModel
{
    [JsonPropertyName("info.executionWorkName")]
    public QueryCustomOrCondition<QueryCustomRegexCondition>? ExecutionWorkName { get; set; }
}

public class ExecutionWorkProductIdQueryCustomModel
{
    [JsonPropertyName("info.productId")]
    public QueryCustomEqualCondition<Guid>? ProductId { get; set; }
}

public class ExecutionWorkProductionIdQueryCustomModel
{
    [JsonPropertyName("info.productionId")]
    public QueryCustomEqualCondition<Guid>? ProductionId { get; set; }
}

public class ExecutionWorkExecutionDateStartQueryCustomModel
{
    [JsonPropertyName("info.executionDate")]
    public QueryCustomGreaterThanOrEqualCondition<DateTime> ExecutionDateStart { get; set; }
}
