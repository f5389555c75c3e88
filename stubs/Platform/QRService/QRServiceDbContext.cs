// Stand-in for the maker's GALREVAN.QRService module (not available here): its database context.
using GALREVAN.Framework.DB;
using GALREVAN.QRService.Entities;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.QRService.DB
{
    public class QRServiceDbContext : DbContext
    {
        public QRServiceDbContext(DbContextOptions<QRServiceDbContext> options) : base(options)
        {
        }

        public DbSet<QREntity> QREntities => Set<QREntity>();
        public DbSet<QrLotEntity> QrLots => Set<QrLotEntity>();

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<QREntity>(e =>
            {
                e.HasKey(x => x.Id);
                e.HasIndex(x => new { x.ApplicationId, x.Code }).IsUnique();
                e.Property(x => x.RelatedObjs).HasJsonConversion();
            });
            modelBuilder.Entity<QrLotEntity>(e => e.HasKey(x => x.Id));
        }
    }
}
