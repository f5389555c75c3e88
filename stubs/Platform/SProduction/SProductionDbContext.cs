// Stand-in for the maker's GALREVAN.SProduction module (not available here): its database context.
using GALREVAN.Framework.DB;
using GALREVAN.SProduction.Entities;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.SProduction.DB
{
    public class SProductionDbContext : DbContext
    {
        public SProductionDbContext(DbContextOptions<SProductionDbContext> options) : base(options)
        {
        }

        public DbSet<Production> Productions => Set<Production>();
        public DbSet<Routing> Routings => Set<Routing>();
        public DbSet<RoutingWorkcenter> RoutingWorkcenters => Set<RoutingWorkcenter>();

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Production>(e =>
            {
                e.HasKey(x => x.Id);
                e.Property(x => x.MetadataContentObjs).HasJsonConversion();
            });
            modelBuilder.Entity<Routing>(e => e.HasKey(x => x.Id));
            modelBuilder.Entity<RoutingWorkcenter>(e =>
            {
                e.HasKey(x => x.Id);
                e.HasIndex(x => x.RoutingId);
            });
        }
    }
}
