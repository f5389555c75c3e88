// Stand-in for the maker's GALREVAN.SProduction module (not available here): production and routing logic.
using GALREVAN.BaseService.Business.Sequence;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.SProduction.Business.Models;
using GALREVAN.SProduction.DB;
using GALREVAN.SProduction.Entities;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace GALREVAN.SProduction.Business.Implementations
{
    public class ProductionService : IProductionService
    {
        protected IProductionRepository ProductionRepository { get; }

        public ProductionService(IProductionRepository productionRepository, ISequenceService sequenceService, IWorkOrderRepository workOrderRepository)
        {
            ProductionRepository = productionRepository;
        }

        public virtual Task<Production?> FindAsync(Guid applicationId, Guid id)
            => ProductionRepository.FindAsync(applicationId, id);

        public virtual Task<Production> CreateAsync(Guid applicationId, Production model, Guid actorId)
            => ProductionRepository.SaveAsync(applicationId, model, actorId);

        public virtual Task<Production> EditAsync(Guid applicationId, Production model, Guid actorId)
            => ProductionRepository.SaveAsync(applicationId, model, actorId);
    }

    public class ProductionRepository : IProductionRepository
    {
        public const string InfoGraphiscField = "InfoGraphisc";
        private readonly SProductionDbContext _db;

        public ProductionRepository(SProductionDbContext db)
        {
            _db = db;
        }

        public async Task<Production?> FindAsync(Guid applicationId, Guid id)
        {
            return await _db.Productions.FirstOrDefaultAsync(x => x.Id == id && x.ApplicationId == applicationId);
        }

        /// <summary>A new production with a routing gets an "InfoGraphisc" field listing the routing's steps
        /// (camel-case JSON, isActive false) unless it already has one.</summary>
        public async Task<Production> SaveAsync(Guid applicationId, Production model, Guid actorId)
        {
            model.MetadataContentObjs ??= new List<MetaField>();
            var existing = model.Id == Guid.Empty ? null
                : await _db.Productions.FirstOrDefaultAsync(x => x.Id == model.Id && x.ApplicationId == applicationId);
            if (existing == null)
            {
                if (model.Id == Guid.Empty || await _db.Productions.AnyAsync(x => x.Id == model.Id))
                {
                    model.Id = Guid.NewGuid();
                }
                if (model.RoutingId.HasValue && !model.MetadataContentObjs.Any(m => m.FieldName == InfoGraphiscField))
                {
                    model.MetadataContentObjs.Add(new MetaField(InfoGraphiscField, await BuildInfoGraphiscAsync(applicationId, model.RoutingId.Value)));
                }
            }
            model.ApplicationId = applicationId;
            return await _db.UpsertAsync(existing, model, actorId);
        }

        private async Task<string> BuildInfoGraphiscAsync(Guid applicationId, Guid routingId)
        {
            var steps = await _db.RoutingWorkcenters.AsNoTracking()
                .Where(x => x.RoutingId == routingId && x.ApplicationId == applicationId)
                .OrderBy(x => x.Sequence).ToListAsync();
            var serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });
            var items = new JArray();
            foreach (var step in steps)
            {
                var item = JObject.FromObject(step, serializer);
                item["isActive"] = false;
                items.Add(item);
            }
            return items.ToString(Formatting.Indented);
        }
    }

    public class WorkOrderRepository : IWorkOrderRepository
    {
    }

    public class RoutingService : IRoutingService
    {
        private readonly SProductionDbContext _db;

        public RoutingService(SProductionDbContext db)
        {
            _db = db;
        }

        public async Task<RoutingModel?> FindAsync(Guid applicationId, Guid id)
        {
            var routing = await _db.Routings.AsNoTracking().FirstOrDefaultAsync(x => x.Id == id && x.ApplicationId == applicationId);
            if (routing == null)
            {
                return null;
            }
            return new RoutingModel
            {
                Id = routing.Id,
                Name = routing.Name,
                RoutingWorkcenters = await _db.RoutingWorkcenters.AsNoTracking()
                    .Where(x => x.RoutingId == id && x.ApplicationId == applicationId)
                    .OrderBy(x => x.Sequence).ToListAsync()
            };
        }
    }
}
