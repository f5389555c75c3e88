// Stand-in for the maker's GALREVAN.BaseService module (not available here).
using GALREVAN.BaseContact.Entities.ResPartners;
using GALREVAN.BaseService.Entities;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.BaseService.DB;

public class BaseServiceDbContext : DbContext
{
    public BaseServiceDbContext(DbContextOptions<BaseServiceDbContext> options) : base(options) { }

    public DbSet<ResPartnerEntity> ResPartners => Set<ResPartnerEntity>();
    public DbSet<ResContactEntity> ResContacts => Set<ResContactEntity>();
    public DbSet<BaseCategoryEntity> BaseCategories => Set<BaseCategoryEntity>();
    public DbSet<Sequence> Sequences => Set<Sequence>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.ApplyConfiguration(new ResPartnerEntityConfiguration());
        modelBuilder.Entity<ResContactEntity>(b => { b.HasKey(x => x.Id); b.HasQueryFilter(x => !x.IsDeleted); });
        modelBuilder.Entity<BaseCategoryEntity>(b =>
        {
            b.HasKey(x => x.Id);
            b.HasQueryFilter(x => !x.IsDeleted);
            b.HasIndex(x => new { x.ApplicationId, x.Type });
        });
        modelBuilder.Entity<Sequence>(b =>
        {
            b.HasKey(x => x.Id);
            b.HasIndex(x => new { x.ApplicationId, x.Code }).IsUnique();
        });
    }
}
