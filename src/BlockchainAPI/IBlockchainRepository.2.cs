using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.Framework.Common;
using GALREVAN.ProductTraceability.Entities;
using GALREVAN.QRService.Entities;

namespace GALREVAN.ProductTraceability.Business.BlockchainAPI
{
    /// <summary>
    /// Persistence for blockchain records, scoped to an applicationId.
    /// </summary>
    public interface IBlockchainRepository
    {
        /// <summary>
        /// Saves records under the acting user's id and returns the stored entities.
        /// </summary>
        Task<IEnumerable<BlockchainEntity>> SaveAsync(Guid applicationId, IEnumerable<BlockchainEntity> blockchainEntities, Guid actorId);
        Task<IEnumerable<BlockchainEntity>> DeleteAsync(Guid applicationId, IEnumerable<Guid> ids);
        Task<BlockchainEntity> FindAsync(Guid applicationId, Guid id);
        /// <summary>
        /// Returns one page of records matching the query.
        /// </summary>
        Task<Pagination<BlockchainEntity>> GetAllAsync(Guid applicationId, BlockchainQueryModel queryModel);
    }
}
