// Stand-in for the maker's GALREVAN.Dictionary module (not available here).
using System.ComponentModel.DataAnnotations;
using GALREVAN.Dictionary.DbSqlServer;
using GALREVAN.Dictionary.Entities;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Dictionary.Entities
{
    public class District
    {
        [Key]
        public string MaQuanHuyen { get; set; }
    }

    public class SysParam
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string Key { get; set; }
        public string? Value { get; set; }
    }
}

namespace GALREVAN.Dictionary.DbSqlServer
{
    public class DictionarySqlDbContext : DbContext
    {
        public DictionarySqlDbContext(DbContextOptions<DictionarySqlDbContext> options) : base(options) { }

        public DbSet<District> Districts => Set<District>();
        public DbSet<SysParam> SysParams => Set<SysParam>();

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SysParam>().HasIndex(x => new { x.ApplicationId, x.Key }).IsUnique();
        }
    }
}

namespace GALREVAN.Dictionary.SystemParameters.Business
{
    public interface ISysParamRepository
    {
        Task<List<SysParam>> ListByKeysAsync(Guid applicationId, List<string> keys);
    }

    public interface ISysParamService
    {
        Task<SysParam?> FindByKeyAsync(Guid applicationId, string key);
        Task<SysParam> SaveAsync(Guid applicationId, string key, string? value);
    }

    /// <summary>System parameters (key/value per application), serving both the repository and the service.</summary>
    public class SysParamRepository : ISysParamRepository, ISysParamService
    {
        private readonly DictionarySqlDbContext _db;
        public SysParamRepository(DictionarySqlDbContext db) => _db = db;

        public async Task<List<SysParam>> ListByKeysAsync(Guid applicationId, List<string> keys)
        {
            var rows = await _db.SysParams.AsNoTracking().Where(x => x.ApplicationId == applicationId && keys.Contains(x.Key)).ToListAsync();
            return rows.OrderBy(x => keys.IndexOf(x.Key)).ToList();
        }

        public Task<SysParam?> FindByKeyAsync(Guid applicationId, string key) =>
            _db.SysParams.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Key == key);

        public async Task<SysParam> SaveAsync(Guid applicationId, string key, string? value)
        {
            var row = await _db.SysParams.FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Key == key);
            if (row == null)
            {
                row = new SysParam { Id = Guid.NewGuid(), ApplicationId = applicationId, Key = key };
                _db.SysParams.Add(row);
            }
            row.Value = value;
            await _db.SaveChangesAsync();
            return row;
        }
    }
}
