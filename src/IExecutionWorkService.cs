/*
 * Execution work operations, all scoped by one application ID except a query that spans several
 * applications. Saves take the acting user's ID, and reads and deletes return response models.
 */
using GALREVAN.ProductTraceability.Business.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public interface IExecutionWorkService
    {
        Task<ExecutionWorkListResponseModel> GetAllAsync(Guid applicationId, ExecutionWorkQueryModel queryModel);

        /// <summary>
        /// Takes a set of application IDs, so one query with the same filter covers several
        /// applications.
        /// </summary>
        Task<ExecutionWorkListResponseModel> GetAllAppAsync(IEnumerable<Guid> applicationIds, ExecutionWorkQueryModel queryModel);

        /// <summary>
        /// A start and a finish date bound the execution dates for one product.
        /// </summary>
        Task<List<ExecutionWorkResponseModel>> GetByProductIdAndExecutionDateAsync(Guid applicationId, Guid productId, DateTime executionDateStart, DateTime executionDateFinish);
        Task<ExecutionWorkResponseModel> GetAsync(Guid applicationId, Guid id);
        Task<ExecutionWorkResponseModel> SaveAsync(Guid applicationId, ExecutionWorkModel model, Guid actorId);
        Task<List<ExecutionWorkResponseModel>> GetByProductionIdAndExecutionAsync(Guid applicationId, Guid productionId);
        Task<ExecutionWorkResponseModel> DeleteAsync(Guid applicationId, Guid id);
    }
}
