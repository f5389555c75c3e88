/*
 * Implements the same blockchain service interface over a local repository instead of HTTP. Writes
 * store each transaction item as a BlockchainEntity whose DataJson is the item's camelCase JSON,
 * and reads parse that JSON back into the response data model. Write methods return a new, empty
 * response model once the repository call completes. Save and edit both pass an empty event name
 * to SaveAsync, which ignores it, so create and update go through the same repository call.
 */
using GALREVAN.ProductTraceability.Business.BlockchainAPI;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.ProductTraceability.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public class BlockchainDbService : IBlockchainService
    {
        private readonly IBlockchainRepository _blockchainRepository;
        public BlockchainDbService(IBlockchainRepository blockchainRepository)
        {
            _blockchainRepository = blockchainRepository;
        }

        public async Task<BlockchainTransactionsApiResponseModel> DeleteAsync(Guid applicationId, IEnumerable<Guid> ids)
        {
            await _blockchainRepository.DeleteAsync(applicationId, ids);
            // No result data is produced; callers get a response model with default property
            // values.
            return new BlockchainTransactionsApiResponseModel();
        }

        public Task<BlockchainTransactionsApiResponseModel> EditAsync<T>(Guid applicationId, IEnumerable<TransactionsArgsModel<T>> transactionsArgs, Guid actorId)
        {
            return SaveAsync(applicationId, string.Empty, transactionsArgs, actorId);
        }

        public Task<BlockchainTransactionsApiResponseModel> SaveDataAsync<T>(Guid applicationId, IEnumerable<TransactionsArgsModel<T>> transactionsArgs, Guid actorId)
        {
            return SaveAsync(applicationId, string.Empty, transactionsArgs, actorId);
        }

        public async Task<BlockchainTransactionsApiResponseModel> SaveAsync<T>(Guid applicationId, string blockchainEvent, IEnumerable<TransactionsArgsModel<T>> transactionsArgs, Guid actorId)
        {
            // Select is lazy, so the entities are built and each item serialized only when the
            // repository enumerates the sequence. Id and Type are copied out so they are stored
            // alongside the JSON.
            var args = transactionsArgs.Select(x => new BlockchainEntity()
            {
                ApplicationId = applicationId,
                DataJson = JsonSerializer.Serialize(x, new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                }),
                Id = x.Id,
                Type = x.Type
            });
            await _blockchainRepository.SaveAsync(applicationId, args, actorId);
            return new BlockchainTransactionsApiResponseModel();
        }

        public async Task<BlockchainQueryApiResponseModel<T>> GetDataAsync<T>(Guid applicationId, Guid id)
        {
            var result = await _blockchainRepository.FindAsync(applicationId, id);
            // A missing record or empty JSON yields a shell with empty Headers, Result and Data
            // rather than null, so callers can read result.Result.Data without null checks. The
            // found path below leaves Headers at its default.
            if (result == null || string.IsNullOrEmpty(result.DataJson))
            {
                return new BlockchainQueryApiResponseModel<T>()
                {
                    Headers = new BlockchainHeadersResponseModel(),
                    Result = new BlockchainResultResponseModel<T>()
                    {
                        Data = new BlockchainDataResponseModel<T>()
                    }
                };
            }
            return new BlockchainQueryApiResponseModel<T>()
            {
                Result = new BlockchainResultResponseModel<T>()
                {
                    Data = JsonSerializer.Deserialize<BlockchainDataResponseModel<T>>(result.DataJson, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    })
                }
            };

        }

        public Task<BlockchainQueryApiListResponseModel<T>> GetListDataAsync<T>(Guid applicationId, List<string> args)
        {
            throw new Exception();
        }
    }
}
