// Stand-in for the maker's GALREVAN.PIM module (not available here): its database context.
using GALREVAN.Framework.DB;
using GALREVAN.PIM.Entities;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.PIM.DB
{
    public class PIMServiceDbContext : DbContext
    {
        public PIMServiceDbContext(DbContextOptions<PIMServiceDbContext> options) : base(options)
        {
        }

        public DbSet<ProductTemplate> ProductTemplates => Set<ProductTemplate>();
        public DbSet<ProductProduct> ProductProducts => Set<ProductProduct>();

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ProductTemplate>(e =>
            {
                e.HasKey(x => x.Id);
                e.HasIndex(x => new { x.ApplicationId, x.Type });
                e.Property(x => x.MetadataContentObjs).HasJsonConversion();
            });
            modelBuilder.Entity<ProductProduct>(e =>
            {
                e.HasKey(x => x.Id);
                e.HasIndex(x => new { x.ApplicationId, x.ProductTmplId });
                e.Property(x => x.MetadataContentObjs).HasJsonConversion();
            });
        }
    }
}
