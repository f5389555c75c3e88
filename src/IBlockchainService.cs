/*
 * Sets out blockchain access per application: typed reads of one record or a list, writes that
 * carry typed transaction arguments and an actor ID, and deletes by ID. Message keys for failed
 * reads and transactions are shared as constants.
 */
using GALREVAN.ProductTraceability.Business.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public interface IBlockchainService
    {
        /// <summary>
        /// Interface constants are compile-time values, so implementers and callers can use the
        /// same keys.
        /// </summary>
        public const string MESSAGE_BLOCKCHAIN_GET_FAIL = "BlockChainGetFail";
        public const string MESSAGE_BLOCKCHAIN_GET_LIST_FAIL = "BlockChainGetListFail";

        public const string MESSAGE_BLOCKCHAIN_TRANSACTION_CREATE_FAIL = "BlockChainCreateFail";
        public const string MESSAGE_BLOCKCHAIN_TRANSACTION_UPDATE_FAIL = "BlockChainTransactionUpdateFail";
        public const string MESSAGE_BLOCKCHAIN_TRANSACTION_DELETE_FAIL = "BlockChainTransactionDeleteFail";
        Task<BlockchainQueryApiListResponseModel<T>> GetListDataAsync<T>(Guid applicationId, List<string> args);
        Task<BlockchainQueryApiResponseModel<T>> GetDataAsync<T>(Guid applicationId, Guid id);
        Task<BlockchainTransactionsApiResponseModel> SaveDataAsync<T>(Guid applicationId, IEnumerable<TransactionsArgsModel<T>> transactionsArgs, Guid actorId);
        Task<BlockchainTransactionsApiResponseModel> EditAsync<T>(Guid applicationId, IEnumerable<TransactionsArgsModel<T>> transactionsArgs, Guid actorId);
        /// <summary>
        /// Unlike SaveDataAsync and EditAsync, this takes an explicit blockchain event name along
        /// with the transaction arguments.
        /// </summary>
        Task<BlockchainTransactionsApiResponseModel> SaveAsync<T>(Guid applicationId, string blockchainEvent, IEnumerable<TransactionsArgsModel<T>> transactionsArgs, Guid actorId);
        /// <summary>
        /// Deletion takes only IDs and no actor ID, unlike the write methods.
        /// </summary>
        Task<BlockchainTransactionsApiResponseModel> DeleteAsync(Guid applicationId, IEnumerable<Guid> ids);
    }
}
