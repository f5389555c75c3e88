/*
 * Generic building blocks for selector-style filters: each class serializes to a single operator
 * key ($and, $or, $eq, $gte, $lte, $regex, $elemMatch, $in) that holds its value. The classes
 * nest, so QueryCustomOrCondition<QueryCustomRegexCondition> gives {"$or": [{"$regex": "..."},
 * ...]}.
 */
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models;

public class QueryCustomAndCondition<T>
{
    [JsonPropertyName("$and")]
    public List<T>? AndConditions { get; set; }
}

public class QueryCustomOrCondition<T>
{
    [JsonPropertyName("$or")]
    public List<T>? OrConditions { get; set; }
}

public class QueryCustomEqualCondition<T>
{
    [JsonPropertyName("$eq")]
    public T EqualCondition { get; set; }
}

public class QueryCustomGreaterThanOrEqualCondition<T>
{
    [JsonPropertyName("$gte")]
    public T GreaterThanOrEqualCondition { get; set; }
}

public class QueryCustomLessThanOrEqualCondition<T>
{
    [JsonPropertyName("$lte")]
    public T LessThanOrEqualCondition { get; set; }
}

/// <summary>
/// This condition is not generic: the pattern is always a string.
/// </summary>
public class QueryCustomRegexCondition
{
    [JsonPropertyName("$regex")]
    public string RegexCondition { get; set; }
}

/// <summary>
/// T holds the sub-filter applied to the elements of an array field.
/// </summary>
public class QueryCustomElementMatchCondition<T>
{
    [JsonPropertyName("$elemMatch")]
    public T ElementMatchCondition { get; set; }
}

public class QueryCustomInCondition<T>
{
    [JsonPropertyName("$in")]
    public List<T>? InConditions { get; set; }
}
