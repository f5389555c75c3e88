/*
 * Stores and queries blockchain records in the traceability database, always scoped to one
 * application. Every query filters on ApplicationId, so records of other applications are never
 * listed, found, deleted or overwritten. Saving upserts a batch, paging applies defaults and an
 * optional sort, and each write method commits with a single SaveChangesAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.QRService.Entities;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.Framework.Entities.Enums;
using GALREVAN.Framework.Models;
using GALREVAN.ProductTraceability.DB;
using GALREVAN.ProductTraceability.Entities;

namespace GALREVAN.ProductTraceability.Business.BlockchainAPI
{
    public interface IBlockchainRepository
    {
        Task<IEnumerable<BlockchainEntity>> SaveAsync(Guid applicationId, IEnumerable<BlockchainEntity> blockchainEntities, Guid actorId);
        Task<IEnumerable<BlockchainEntity>> DeleteAsync(Guid applicationId, IEnumerable<Guid> ids);
        Task<BlockchainEntity> FindAsync(Guid applicationId, Guid id);
        Task<Pagination<BlockchainEntity>> GetAllAsync(Guid applicationId, BlockchainQueryModel queryModel);
    }

    /// <summary>
    /// Adds no fields; paging and sort come from PaginationRequest.
    /// </summary>
    public class BlockchainQueryModel : PaginationRequest
    {
    }

    public class BlockchainRepository : IBlockchainRepository
    {
        private readonly ProductTraceabilityDbContext _dbContext;

        public BlockchainRepository(ProductTraceabilityDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task<Pagination<BlockchainEntity>> GetAllAsync(Guid applicationId, BlockchainQueryModel queryModel)
        {
            // A missing page size defaults to 20 and a missing page to 1. The defaults are written
            // back onto the caller's query model.
            queryModel.PageSize = queryModel.PageSize ?? 20;
            queryModel.CurrentPage = queryModel.CurrentPage ?? 1;

            var dataQuery = _dbContext.BlockchainEntities.Where(x => x.ApplicationId == applicationId);

            string sort = string.Empty;
            // Without a sort, results are ordered by Id so pages come out in a fixed order. With a
            // sort, the formatted sort string is handed to GetPagedAsync instead.
            if (string.IsNullOrWhiteSpace(queryModel.Sort))
            {
                dataQuery = dataQuery.OrderBy(x => x.Id);
            }
            else
            {
                sort = QueryUtils.FormatSortInput(queryModel.Sort);
            }

            var result = await dataQuery.GetPagedAsync(queryModel.CurrentPage.Value, queryModel.PageSize.Value, sort);
            return result;
        }

        public async Task<IEnumerable<BlockchainEntity>> DeleteAsync(Guid applicationId, IEnumerable<Guid> ids)
        {
            // Ids that do not exist or belong to another application are skipped, and the returned
            // list holds only the removed records.
            var entities = await _dbContext.BlockchainEntities
                                .Where(e => ids.Contains(e.Id) && e.ApplicationId == applicationId)
                                .ToListAsync();

            _dbContext.BlockchainEntities.RemoveRange(entities);
            await _dbContext.SaveChangesAsync();
            return entities;
        }

        /// <summary>
        /// Returns null when no record with that Id exists in the application.
        /// </summary>
        public async Task<BlockchainEntity?> FindAsync(Guid applicationId, Guid id)
        {
            var entity = await _dbContext.BlockchainEntities.FirstOrDefaultAsync(e => e.Id == id && e.ApplicationId == applicationId);
            return entity;
        }

        /// <summary>
        /// For each entity, a record with the same Id in the application has its Type and DataJson
        /// overwritten and its update tracking set; otherwise the entity is added with create
        /// tracking. One lookup query runs per entity, and nothing is saved until the single
        /// SaveChangesAsync at the end.
        /// </summary>
        public async Task<IEnumerable<BlockchainEntity>> SaveAsync(Guid applicationId, IEnumerable<BlockchainEntity> blockchainEntities, Guid actorId)
        {
            var updated = new List<BlockchainEntity>();
            foreach (var entity in blockchainEntities)
            {
                var existingEntity = await _dbContext.BlockchainEntities
                                                    .FirstOrDefaultAsync(e => e.Id == entity.Id && e.ApplicationId == applicationId);

                if (existingEntity != null)
                {
                    existingEntity.Type = entity.Type;
                    existingEntity.DataJson = entity.DataJson;
                    existingEntity.UpdateTracking(actorId);
                    _dbContext.BlockchainEntities.Update(existingEntity);
                    updated.Add(existingEntity);
                }
                else
                {
                    entity.CreateTracking(actorId);
                    await _dbContext.BlockchainEntities.AddAsync(entity);
                    updated.Add(entity);
                }
            }

            await _dbContext.SaveChangesAsync();

            return updated;
        }
    }
}
