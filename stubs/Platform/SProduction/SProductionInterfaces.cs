// Stand-in for the maker's GALREVAN.SProduction module (not available here): service and repository contracts.
using GALREVAN.SProduction.Business.Models;
using GALREVAN.SProduction.Entities;

namespace GALREVAN.SProduction.Business.Interfaces
{
    public interface IProductionService
    {
        Task<Production?> FindAsync(Guid applicationId, Guid id);
        Task<Production> CreateAsync(Guid applicationId, Production model, Guid actorId);
        Task<Production> EditAsync(Guid applicationId, Production model, Guid actorId);
    }

    public interface IProductionRepository
    {
        /// <summary>Inserts (new or unknown Id) or updates the production.</summary>
        Task<Production> SaveAsync(Guid applicationId, Production model, Guid actorId);
        Task<Production?> FindAsync(Guid applicationId, Guid id);
    }

    public interface IWorkOrderRepository
    {
    }

    public interface IRoutingService
    {
        Task<RoutingModel?> FindAsync(Guid applicationId, Guid id);
    }
}
