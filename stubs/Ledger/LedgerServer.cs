// Stand-in for the ledger (blockchain) gateway, which cannot be had here.
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.FileProviders;

namespace GALREVAN.Stubs.Ledger;

/// <summary>
/// The ledger gateway stand-in: POST /query (findEventById, queryEventsAdvance) and
/// POST /transactions (createEvent, updateEvent, deleteEvent) over one in-memory store keyed by
/// record id, plus static files from configuration key Files:Root under /files.
/// </summary>
public static class LedgerServer
{
    static readonly JsonSerializerOptions Output = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>Builds the server; args are the usual host args, e.g. "--urls", "http://127.0.0.1:0".</summary>
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.AddSingleton<LedgerStore>();
        var app = builder.Build();

        var root = app.Configuration["Files:Root"];
        if (!string.IsNullOrWhiteSpace(root))
        {
            var full = Path.GetFullPath(root, app.Environment.ContentRootPath);
            Directory.CreateDirectory(full);
            app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(full), RequestPath = "/files" });
        }

        app.MapPost("/query", (HttpContext ctx, LedgerStore store) => Handle(ctx, store, query: true));
        app.MapPost("/transactions", (HttpContext ctx, LedgerStore store) => Handle(ctx, store, query: false));
        return app;
    }

    /// <summary>The first address the started server listens on (the real port when 0 was asked), without a trailing slash.</summary>
    public static string BaseAddress(WebApplication app) =>
        app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First().TrimEnd('/');

    static async Task<IResult> Handle(HttpContext ctx, LedgerStore store, bool query)
    {
        try
        {
            var body = await JsonNode.ParseAsync(ctx.Request.Body) as JsonObject
                ?? throw new LedgerException("the body must be a JSON object");
            var func = Prop(body, "func")?.GetValue<string>() ?? throw new LedgerException("\"func\" is missing");
            var args = (Prop(body, "args") as JsonArray ?? throw new LedgerException("\"args\" must be an array"))
                .Select(a => a?.GetValueKind() == JsonValueKind.String ? a.GetValue<string>() : throw new LedgerException("every arg must be a string"))
                .ToList();

            var answer = new JsonObject();
            switch (query, func)
            {
                case (true, "findEventById"):
                    if (args.Count != 1) throw new LedgerException("findEventById takes one arg: the id");
                    answer["result"] = new JsonObject { ["data"] = store.Find(args[0]) };
                    break;
                case (true, "queryEventsAdvance"):
                    answer["result"] = QueryEvents(store, args);
                    break;
                case (false, "createEvent" or "updateEvent"):
                    AddTransaction(answer, store.Upsert(args.Select(ParseRecord).ToList()));
                    break;
                case (false, "deleteEvent"):
                    AddTransaction(answer, store.Delete(args));
                    break;
                default:
                    throw new LedgerException($"unknown function \"{func}\" on {(query ? "/query" : "/transactions")}");
            }
            return Results.Content(answer.ToJsonString(Output), "application/json");
        }
        catch (Exception e) when (e is LedgerException or JsonException or ArgumentException
                                      or RegexMatchTimeoutException or InvalidOperationException or FormatException)
        {
            return Results.Json(new { error = e.Message }, statusCode: StatusCodes.Status400BadRequest);
        }
    }

    static void AddTransaction(JsonObject answer, int blockNumber)
    {
        answer["headers"] = new JsonObject { ["id"] = Guid.NewGuid().ToString() };
        answer["blockNumber"] = blockNumber;
    }

    static JsonObject ParseRecord(string json)
    {
        var record = JsonNode.Parse(json) as JsonObject ?? throw new LedgerException("a record must be a JSON object");
        if (record["id"] is not JsonValue id || id.GetValueKind() != JsonValueKind.String || id.GetValue<string>().Length == 0)
            throw new LedgerException("a record needs a string \"id\"");
        return record;
    }

    static JsonObject QueryEvents(LedgerStore store, List<string> args)
    {
        if (args.Count != 1) throw new LedgerException("queryEventsAdvance takes one arg: the query JSON");
        var q = JsonNode.Parse(args[0]) as JsonObject ?? throw new LedgerException("the query must be a JSON object");
        var type = Prop(q, "type");
        var pageSize = Prop(q, "pageSize")?.GetValue<int>() ?? 0;
        var fields = (Prop(q, "fields") as JsonArray)?.Select(f => f!.GetValue<string>()).ToList() ?? new List<string>();
        var bookmark = Prop(q, "bookmark")?.GetValue<string>();
        var selectors = Prop(q, "queryCustom") switch
        {
            null => new List<JsonObject>(),
            JsonArray a => a.Select(s => s as JsonObject ?? throw new LedgerException("each queryCustom item must be an object")).ToList(),
            _ => throw new LedgerException("\"queryCustom\" must be an array"),
        };
        selectors.ForEach(Selector.Validate);

        string? after = null;
        if (!string.IsNullOrEmpty(bookmark))
        {
            try { after = Encoding.UTF8.GetString(Base64Url.DecodeFromChars(bookmark)); }
            catch (FormatException) { throw new LedgerException("unknown bookmark"); }
        }

        var (page, last) = store.Query(
            r => (type is null || (r.TryGetPropertyValue("type", out var t) && Selector.JsonEq(t, type)))
                 && selectors.All(s => Selector.Match(r, true, s)),
            after, pageSize, r => Selector.Project(r, fields));

        return new JsonObject
        {
            ["bookmark"] = last is null ? bookmark ?? "" : Base64Url.EncodeToString(Encoding.UTF8.GetBytes(last)),
            ["fetchedRecordsCount"] = page.Count,
            ["data"] = new JsonArray(page.ToArray<JsonNode?>()),
        };
    }

    /// <summary>Reads a property by exact name, else case-insensitively (for the envelope and query args only).</summary>
    static JsonNode? Prop(JsonObject o, string name) =>
        o.TryGetPropertyValue(name, out var v) ? v : o.FirstOrDefault(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
}

/// <summary>A client error: answered with 400 and {"error": message}.</summary>
public sealed class LedgerException(string message) : Exception(message);

/// <summary>One store for all applications, keyed by record id (Guids normalized), ordered by id; thread-safe.</summary>
public sealed class LedgerStore
{
    readonly object _gate = new();
    /// <summary>
    /// Records live only in this process's memory, so every start of this server begins with an
    /// empty store and all records are lost when it stops, unlike a real ledger, which keeps its
    /// records.
    /// </summary>
    readonly SortedDictionary<string, JsonObject> _records = new(StringComparer.Ordinal);
    int _blockNumber;

    public static string Key(string id) => Guid.TryParse(id, out var g) ? g.ToString("D") : id;

    /// <summary>Full-replace upsert of every record (all or nothing); returns the new block number.</summary>
    public int Upsert(IReadOnlyList<JsonObject> records)
    {
        lock (_gate)
        {
            foreach (var r in records) _records[Key(r["id"]!.GetValue<string>())] = r;
            return ++_blockNumber;
        }
    }

    /// <summary>Removes the ids that exist; missing ids are ignored. Returns the new block number.</summary>
    public int Delete(IEnumerable<string> ids)
    {
        lock (_gate)
        {
            foreach (var id in ids) _records.Remove(Key(id));
            return ++_blockNumber;
        }
    }

    public JsonObject? Find(string id)
    {
        lock (_gate) return _records.TryGetValue(Key(id), out var r) ? (JsonObject)r.DeepClone() : null;
    }

    /// <summary>Records after <paramref name="afterId"/> (ordinal id order) that match, up to pageSize (0 or less: all).</summary>
    public (List<JsonObject> Page, string? LastId) Query(Func<JsonObject, bool> match, string? afterId, int pageSize, Func<JsonObject, JsonObject> project)
    {
        lock (_gate)
        {
            var page = new List<JsonObject>();
            string? last = null;
            foreach (var (id, record) in _records)
            {
                if (afterId is not null && string.CompareOrdinal(id, afterId) <= 0) continue;
                if (!match(record)) continue;
                page.Add(project(record));
                last = id;
                if (pageSize > 0 && page.Count >= pageSize) break;
            }
            return (page, last);
        }
    }
}

/// <summary>The Mango-like selector language of queryEventsAdvance.</summary>
public static class Selector
{
    static readonly ConcurrentDictionary<string, Regex> Regexes = new();
    static readonly Regex LeadingOptions = new(@"^\^(\(\?[imnsx-]+\))");
    static readonly string[] ValueOps = { "$eq", "$gte", "$lte" };

    /// <summary>Throws LedgerException (or ArgumentException for a bad pattern) on a malformed selector, before any record is read.</summary>
    public static void Validate(JsonObject selector)
    {
        foreach (var (key, value) in selector)
        {
            switch (key)
            {
                case "$and" or "$or":
                    foreach (var s in value as JsonArray ?? throw new LedgerException($"{key} needs an array"))
                        Validate(s as JsonObject ?? throw new LedgerException($"{key} items must be objects"));
                    break;
                case "$regex":
                    CompiledRegex(value);
                    break;
                case "$in":
                    if (value is not JsonArray) throw new LedgerException($"{key} needs an array");
                    break;
                case "$elemMatch":
                    Validate(value as JsonObject ?? throw new LedgerException("$elemMatch needs an object"));
                    break;
                default:
                    if (key.StartsWith('$')) { if (!ValueOps.Contains(key)) throw new LedgerException($"unsupported operator {key}"); }
                    else if (value is JsonObject nested) Validate(nested);
                    break;
            }
        }
    }

    /// <summary>Does <paramref name="node"/> (absent when !exists) satisfy every entry of the selector?</summary>
    public static bool Match(JsonNode? node, bool exists, JsonObject selector)
    {
        foreach (var (key, value) in selector)
        {
            var ok = key switch
            {
                "$and" => value!.AsArray().All(s => Match(node, exists, s!.AsObject())),
                "$or" => value!.AsArray().Any(s => Match(node, exists, s!.AsObject())),
                _ when key.StartsWith('$') => Operator(node, exists, key, value),
                _ => exists && Resolve(node, key, out var child) ? Condition(child, true, value) : Condition(null, false, value),
            };
            if (!ok) return false;
        }
        return true;
    }

    /// <summary>An object is a nested selector / operator set; anything else is implicit $eq.</summary>
    static bool Condition(JsonNode? node, bool exists, JsonNode? condition) =>
        condition is JsonObject o ? Match(node, exists, o) : exists && JsonEq(node, condition);

    static bool Operator(JsonNode? node, bool exists, string op, JsonNode? arg)
    {
        if (!exists) return false;
        return op switch
        {
            "$eq" => JsonEq(node, arg),
            "$gte" => Compare(node, arg) >= 0,
            "$lte" => Compare(node, arg) <= 0,
            "$regex" => node?.GetValueKind() == JsonValueKind.String && CompiledRegex(arg).IsMatch(node.GetValue<string>()),
            "$in" => In(node, arg!.AsArray()),
            "$elemMatch" => node is JsonArray a && a.Any(e => Condition(e, true, arg)),
            _ => throw new LedgerException($"unsupported operator {op}"),
        };
    }

    static bool In(JsonNode? node, JsonArray list) =>
        node is JsonArray a ? a.Any(e => list.Any(x => JsonEq(e, x))) : list.Any(x => JsonEq(node, x));

    static Regex CompiledRegex(JsonNode? arg)
    {
        if (arg?.GetValueKind() != JsonValueKind.String) throw new LedgerException("$regex needs a string");
        var pattern = arg.GetValue<string>();
        if (Regexes.TryGetValue(pattern, out var rx)) return rx;
        // "^(?i)abc" -> "(?i)^abc": inline options go first.
        var dotnet = LeadingOptions.Replace(pattern, m => m.Groups[1].Value + "^");
        rx = new Regex(dotnet, RegexOptions.CultureInvariant, TimeSpan.FromSeconds(1)); // throws ArgumentException when invalid
        if (Regexes.Count > 1000) Regexes.Clear();
        return Regexes[pattern] = rx;
    }

    /// <summary>Walks a dotted path ("info.applicationId"; numeric segments index arrays).</summary>
    public static bool Resolve(JsonNode? node, string path, out JsonNode? value)
    {
        foreach (var segment in path.Split('.'))
        {
            if (node is JsonObject o && o.TryGetPropertyValue(segment, out var next)) node = next;
            else if (node is JsonArray a && int.TryParse(segment, out var i) && i >= 0 && i < a.Count) node = a[i];
            else { value = null; return false; }
        }
        value = node;
        return true;
    }

    /// <summary>No fields: the whole record; else only those paths, rebuilt as nested objects.</summary>
    public static JsonObject Project(JsonObject record, List<string> fields)
    {
        if (fields.Count == 0) return (JsonObject)record.DeepClone();
        var result = new JsonObject();
        foreach (var path in fields)
        {
            if (!Resolve(record, path, out var value)) continue;
            var segments = path.Split('.');
            var target = result;
            foreach (var segment in segments[..^1])
                target = target[segment] as JsonObject ?? (JsonObject)(target[segment] = new JsonObject());
            target[segments[^1]] = value?.DeepClone();
        }
        return result;
    }

    /// <summary>JSON equality: numbers by value, strings ordinally, objects and arrays deeply.</summary>
    public static bool JsonEq(JsonNode? a, JsonNode? b)
    {
        var (ka, kb) = (Kind(a), Kind(b));
        if (ka != kb) return false;
        return ka switch
        {
            JsonValueKind.Null or JsonValueKind.True or JsonValueKind.False => true,
            JsonValueKind.Number => CompareNumbers(a!, b!) == 0,
            JsonValueKind.String => a!.GetValue<string>() == b!.GetValue<string>(),
            JsonValueKind.Array => a!.AsArray().Count == b!.AsArray().Count && a.AsArray().Zip(b.AsArray()).All(p => JsonEq(p.First, p.Second)),
            JsonValueKind.Object => a!.AsObject().Count == b!.AsObject().Count
                && a.AsObject().All(p => b.AsObject().TryGetPropertyValue(p.Key, out var v) && JsonEq(p.Value, v)),
            _ => false,
        };
    }

    /// <summary>Numbers numerically, strings ordinally; null when the kinds cannot be compared.</summary>
    static int? Compare(JsonNode? a, JsonNode? b) => (Kind(a), Kind(b)) switch
    {
        (JsonValueKind.Number, JsonValueKind.Number) => CompareNumbers(a!, b!),
        (JsonValueKind.String, JsonValueKind.String) => Math.Sign(string.CompareOrdinal(a!.GetValue<string>(), b!.GetValue<string>())),
        _ => null,
    };

    static int CompareNumbers(JsonNode a, JsonNode b) =>
        a.AsValue().TryGetValue<decimal>(out var da) && b.AsValue().TryGetValue<decimal>(out var db)
            ? da.CompareTo(db)
            : a.GetValue<double>().CompareTo(b.GetValue<double>());

    static JsonValueKind Kind(JsonNode? n) => n?.GetValueKind() ?? JsonValueKind.Null;
}
