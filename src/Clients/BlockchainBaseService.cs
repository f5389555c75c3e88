/*
 * Base for HTTP calls to the blockchain service. Each call to CreateHttpClient takes a new client
 * named BlockchainClient from the factory and adds a JSON accept header and an X-ApplicationId
 * header for the given application. CreateRequestHeader copies type, signer, channel and chaincode
 * from the settings into a headers model. Requests serialize with camelCase names, and responses
 * deserialize case-insensitively.
 */
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.ProductTraceability.DB.Configs;
using System.Text.Json;

namespace GALREVAN.ProductTraceability.Business.Clients;

public class BlockchainBaseService
{
    public const string BlockchainClient = nameof(BlockchainClient);
    private readonly BlockchainObreVexSettings _setting;
    protected readonly IHttpClientFactory _httpClientFactory;

    protected readonly JsonSerializerOptions SerializeOptions = new JsonSerializerOptions
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };
    protected readonly JsonSerializerOptions DeserializeOptions = new JsonSerializerOptions
    {
        PropertyNameCaseInsensitive = true
    };

    protected readonly string JsonMediaType = "application/json";

    public BlockchainBaseService(BlockchainObreVexSettings setting, IHttpClientFactory httpClientFactory)
    {
        _setting = setting;
        _httpClientFactory = httpClientFactory;
    }

    /// <summary>
    /// Headers are added to each newly created client, so each client carries only the application
    /// Id it was made for.
    /// </summary>
    protected virtual HttpClient CreateHttpClient(Guid applicationId)
    {
        var httpClient = _httpClientFactory.CreateClient(BlockchainClient);
        httpClient.DefaultRequestHeaders.Add("accept", JsonMediaType);
        httpClient.DefaultRequestHeaders.Add("X-ApplicationId", applicationId.ToString());
        return httpClient;
    }

    protected virtual BlockchainHeadersRequestModel CreateRequestHeader() => new BlockchainHeadersRequestModel
    {
        Type = _setting.Type,
        Signer = _setting.Signer,
        Channel = _setting.Channel,
        Chaincode = _setting.ChainCode
    };
}
