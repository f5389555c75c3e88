// Stand-in for the maker's GALREVAN.Identity database (not available here).
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.DB;
using GALREVAN.Identity.DB.Entities;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Identity.DB
{
    public class IdentityDataContext : DbContext
    {
        public IdentityDataContext(DbContextOptions<IdentityDataContext> options) : base(options) { }

        public DbSet<SystemApplication> Applications => Set<SystemApplication>();
        public DbSet<IdmUser> Users => Set<IdmUser>();
        public DbSet<IdmRole> Roles => Set<IdmRole>();
        public DbSet<IdmRight> Rights => Set<IdmRight>();
        public DbSet<IdmRoleMapRight> RoleMapRights => Set<IdmRoleMapRight>();
        public DbSet<IdmUserMapRole> UserMapRoles => Set<IdmUserMapRole>();

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SystemApplication>(e =>
            {
                e.HasIndex(x => x.Code).IsUnique();
                e.Property(x => x.MetadataObj).HasJsonConversion();
            });
            modelBuilder.Entity<IdmUser>().HasIndex(x => new { x.ApplicationId, x.UserName }).IsUnique();
            modelBuilder.Entity<IdmRole>().HasIndex(x => new { x.ApplicationId, x.Code }).IsUnique();
            modelBuilder.Entity<IdmRight>().HasIndex(x => new { x.ApplicationId, x.Code });
            modelBuilder.Entity<IdmRoleMapRight>().HasIndex(x => new { x.RoleId, x.RightId }).IsUnique();
            modelBuilder.Entity<IdmUserMapRole>().HasIndex(x => new { x.UserId, x.RoleId }).IsUnique();
        }
    }
}
