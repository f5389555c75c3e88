// Stand-in for the maker's GALREVAN.Mussurana farm module (not available here).
using GALREVAN.Mussurana.DB;
using GALREVAN.Mussurana.Entities;
using GALREVAN.Musurana.Models.Statistics;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Musurana.Models.Statistics
{
    public class StatisticsCountAllQueryModel
    {
        public List<Guid?>? OrgIds { get; set; }
        public List<Guid>? AppIds { get; set; }
    }

    public class StatisticsCountAllModel
    {
        public int TotalOrganization { get; set; }
        public int TotalFarm { get; set; }
        public int TotalFarmer { get; set; }
        public double TotalArea { get; set; }
    }
}

namespace GALREVAN.Mussurana.Entities
{
    /// <summary>A farm (planting area) run by a farmer and belonging to an organisation.</summary>
    public class FarmEntity
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? FarmerId { get; set; }
        public double Area { get; set; }
    }
}

namespace GALREVAN.Mussurana.DB
{
    public class MussuranaDbContext : DbContext
    {
        public MussuranaDbContext(DbContextOptions<MussuranaDbContext> options) : base(options) { }

        public DbSet<FarmEntity> Farms => Set<FarmEntity>();

        protected override void OnModelCreating(ModelBuilder modelBuilder)
            => modelBuilder.Entity<FarmEntity>(b => { b.HasKey(x => x.Id); b.HasIndex(x => new { x.ApplicationId, x.OrganizationId }); });
    }
}

namespace GALREVAN.Mussurana.Business.Statistics
{
    public interface IFarmStatisticsService
    {
        /// <summary>Counts the farms of the given organisations in the given applications (applicationId when AppIds is empty).</summary>
        Task<StatisticsCountAllModel?> GetCountAllByOrganizationAsync(Guid applicationId, StatisticsCountAllQueryModel queryModel);
    }

    public class FarmStatisticsService : IFarmStatisticsService
    {
        private readonly MussuranaDbContext _db;

        public FarmStatisticsService(MussuranaDbContext db) => _db = db;

        public async Task<StatisticsCountAllModel?> GetCountAllByOrganizationAsync(Guid applicationId, StatisticsCountAllQueryModel queryModel)
        {
            var appIds = queryModel.AppIds is { Count: > 0 } ? queryModel.AppIds : new List<Guid> { applicationId };
            var q = _db.Farms.AsNoTracking().Where(x => appIds.Contains(x.ApplicationId));
            if (queryModel.OrgIds != null)
            {
                var orgIds = queryModel.OrgIds;
                q = q.Where(x => orgIds.Contains(x.OrganizationId));
            }
            var rows = await q.Select(x => new { x.OrganizationId, x.FarmerId, x.Area }).ToListAsync();
            return new StatisticsCountAllModel
            {
                TotalOrganization = rows.Where(x => x.OrganizationId != null).Select(x => x.OrganizationId).Distinct().Count(),
                TotalFarm = rows.Count,
                TotalFarmer = rows.Where(x => x.FarmerId != null).Select(x => x.FarmerId).Distinct().Count(),
                TotalArea = rows.Sum(x => x.Area)
            };
        }
    }
}
