/*
 * Sends query and transaction requests to a remote blockchain HTTP API and turns the JSON replies
 * into response models. Each public method builds a request model with headers from the base class
 * and picks a function name. It posts the request as JSON to the configured base URL plus "/query"
 * or "/transactions", using a client created per application id. A success body is deserialized;
 * any non-success status throws ArgumentException with a message constant from IBlockchainService.
 * SaveDataAsync and EditAsync both route through SaveAsync and differ only in the function name
 * they pass.
 */
using Microsoft.Extensions.Configuration;
using GALREVAN.ProductTraceability.Business.Clients;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.ProductTraceability.DB.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public class BlockchainClientApiService : BlockchainBaseService, IBlockchainService
    {

        public const string SubQueryUrl = "/query";
        public const string SubTransactionUrl = "/transactions";
        /// <summary>
        /// The base class receives the same settings object; here it is read only for
        /// BlockchainBaseUrl on every call.
        /// </summary>
        private readonly BlockchainObreVexSettings _setting;
        public BlockchainClientApiService(BlockchainObreVexSettings setting, IHttpClientFactory httpClientFactory) : base(setting, httpClientFactory)
        {
            _setting = setting;
        }

        /// <summary>
        /// The caller's args go unchanged to the "queryEventsAdvance" function. Query requests set
        /// Strongread to true, which transaction requests do not set.
        /// </summary>
        public virtual async Task<BlockchainQueryApiListResponseModel<T>> GetListDataAsync<T>(Guid applicationId, List<string> args)
        {
            var requestUrl = _setting.BlockchainBaseUrl + SubQueryUrl;

            var request = new BlockchainQueryApiRequestModel()
            {
                Headers = CreateRequestHeader(),
                Func = "queryEventsAdvance",
                Args = args,
                Init = false,
                Strongread = true
            };
            // The client is disposed when this block exits, so each call creates and releases its
            // own client for the given application id.
            using (var client = CreateHttpClient(applicationId))
            {
                // SerializeOptions, DeserializeOptions and JsonMediaType are inherited from the
                // base class and shared by every method here.
                var content = new StringContent(JsonSerializer.Serialize(request, SerializeOptions), Encoding.UTF8, JsonMediaType);

                var response = await client.PostAsync(requestUrl, content);
                if (response.IsSuccessStatusCode)
                {
                    var stringResult = await response.Content.ReadAsStringAsync();
                    var result = JsonSerializer.Deserialize<BlockchainQueryApiListResponseModel<T>>(stringResult, DeserializeOptions)!;
                    return result;
                }
                else
                {
                    // The response body is not read on failure, so the thrown exception carries
                    // only the fixed message and not the server's status or error text.
                    throw new ArgumentException(IBlockchainService.MESSAGE_BLOCKCHAIN_GET_LIST_FAIL);
                }
            }
        }

        /// <summary>
        /// The id is the only argument, in Guid's default format, e.g.
        /// "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
        /// </summary>
        public virtual async Task<BlockchainQueryApiResponseModel<T>> GetDataAsync<T>(Guid applicationId, Guid id)
        {
            var requestUrl = _setting.BlockchainBaseUrl + SubQueryUrl;

            var request = new BlockchainQueryApiRequestModel()
            {
                Headers = CreateRequestHeader(),
                Func = "findEventById",
                Args = new List<string>() { id.ToString() },
                Init = false,
                Strongread = true
            };

            using (var client = CreateHttpClient(applicationId))
            {
                var content = new StringContent(JsonSerializer.Serialize(request, SerializeOptions), Encoding.UTF8, JsonMediaType);

                var response = await client.PostAsync(requestUrl, content);
                if (response.IsSuccessStatusCode)
                {
                    var stringResult = await response.Content.ReadAsStringAsync();
                    var result = JsonSerializer.Deserialize<BlockchainQueryApiResponseModel<T>>(stringResult, DeserializeOptions)!;
                    return result;
                }
                else
                {
                    throw new ArgumentException(IBlockchainService.MESSAGE_BLOCKCHAIN_GET_FAIL);
                }
            }
        }

        /// <summary>
        /// Sends the items to the "createEvent" function.
        /// </summary>
        public virtual async Task<BlockchainTransactionsApiResponseModel> SaveDataAsync<T>(Guid applicationId, IEnumerable<TransactionsArgsModel<T>> transactionsArgs, Guid actorId)
        {
            return await SaveAsync(applicationId, "createEvent", transactionsArgs, actorId);
        }

        /// <summary>
        /// Same path as SaveDataAsync but with "updateEvent", so a failed update throws the same
        /// create-failure message.
        /// </summary>
        public virtual async Task<BlockchainTransactionsApiResponseModel> EditAsync<T>(Guid applicationId, IEnumerable<TransactionsArgsModel<T>> transactionsArgs, Guid actorId)
        {
            return await SaveAsync(applicationId, "updateEvent", transactionsArgs, actorId);
        }

        public virtual async Task<BlockchainTransactionsApiResponseModel> SaveAsync<T>(Guid applicationId, string blockchainEvent, IEnumerable<TransactionsArgsModel<T>> transactionsArgs, Guid actorId)
        {
            var requestUrl = _setting.BlockchainBaseUrl + SubTransactionUrl;


            // Each item becomes its own camelCase JSON string, so Args is a list of JSON texts.
            // When the request is serialized again, those texts end up as escaped strings inside
            // the outer JSON.
            var args = transactionsArgs.Select(x => JsonSerializer.Serialize(x, new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            })).ToList();
            var request = new BlockchainTransactionsApiRequestModel()
            {
                Headers = CreateRequestHeader(),
                Func = blockchainEvent,
                Args = args,
                Init = false
            };

            using (var client = CreateHttpClient(applicationId))
            {
                var content = new StringContent(JsonSerializer.Serialize(request, SerializeOptions), Encoding.UTF8, JsonMediaType);

                var response = await client.PostAsync(requestUrl, content);
                if (response.IsSuccessStatusCode)
                {
                    var stringResult = await response.Content.ReadAsStringAsync();
                    var result = JsonSerializer.Deserialize<BlockchainTransactionsApiResponseModel>(stringResult, DeserializeOptions)!;
                    return result;
                }
                else
                {
                    throw new ArgumentException(IBlockchainService.MESSAGE_BLOCKCHAIN_TRANSACTION_CREATE_FAIL);
                }
            }
        }

        /// <summary>
        /// One argument per id in Guid string form, all sent in a single "deleteEvent" request; an
        /// empty sequence sends an empty Args list.
        /// </summary>
        public virtual async Task<BlockchainTransactionsApiResponseModel> DeleteAsync(Guid applicationId, IEnumerable<Guid> ids)
        {
            var requestUrl = _setting.BlockchainBaseUrl + SubTransactionUrl;


            var args = ids.Select(x => x.ToString()).ToList();

            var request = new BlockchainTransactionsApiRequestModel()
            {
                Headers = CreateRequestHeader(),
                Func = "deleteEvent",
                Args = args,
                Init = false
            };

            using (var client = CreateHttpClient(applicationId))
            {
                var content = new StringContent(JsonSerializer.Serialize(request, SerializeOptions), Encoding.UTF8, JsonMediaType);

                var response = await client.PostAsync(requestUrl, content);
                if (response.IsSuccessStatusCode)
                {
                    var stringResult = await response.Content.ReadAsStringAsync();
                    var result = JsonSerializer.Deserialize<BlockchainTransactionsApiResponseModel>(stringResult, DeserializeOptions)!;
                    return result;
                }
                else
                {
                    throw new ArgumentException(IBlockchainService.MESSAGE_BLOCKCHAIN_TRANSACTION_DELETE_FAIL);
                }
            }
        }

    }
}
