// Stand-in for the maker's GALREVAN.Framework.Logging module (not available here).
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging.Models;
using GALREVAN.Framework.Logging.Models.Enums;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Framework.Logging.Models.Enums
{
    public enum ActionEvent
    {
        Login = 1,
        Save = 2,
        XoaDuLieu = 3
    }
}

namespace GALREVAN.Framework.Logging.Models
{
    /// <summary>One tracked audit event.</summary>
    public class LoggingEvent
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid UserId { get; set; }
        public string? UserName { get; set; }
        public string? FullName { get; set; }
        public string? FeatureName { get; set; }
        public ActionEvent Action { get; set; }
        public string? ObjectType { get; set; }
        public string? ObjectId { get; set; }
        public string? Message { get; set; }
        public DateTime CreatedOnDate { get; set; }
    }
}

namespace GALREVAN.Framework.Logging
{
    public interface ILoggingService
    {
        /// <summary>Records what <paramref name="user"/> did in a feature to an object.</summary>
        Task TrackEventAsync(Guid applicationId, RequestUser user, string featureName, ActionEvent action,
            string objectType, string objectId, string message);
    }

    public class LoggingDbContext : DbContext
    {
        public LoggingDbContext(DbContextOptions<LoggingDbContext> options) : base(options)
        {
        }

        public DbSet<LoggingEvent> Events { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<LoggingEvent>(e =>
            {
                e.HasKey(x => x.Id);
                e.HasIndex(x => new { x.ApplicationId, x.CreatedOnDate });
            });
        }
    }

    /// <summary>Keeps each tracked event as a row of <see cref="LoggingDbContext.Events"/>.</summary>
    public class LoggingService : ILoggingService
    {
        private readonly LoggingDbContext _dbContext;

        public LoggingService(LoggingDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        public async Task TrackEventAsync(Guid applicationId, RequestUser user, string featureName, ActionEvent action,
            string objectType, string objectId, string message)
        {
            _dbContext.Events.Add(new LoggingEvent
            {
                Id = Guid.NewGuid(),
                ApplicationId = applicationId,
                UserId = user?.UserId ?? Guid.Empty,
                UserName = user?.UserName,
                FullName = user?.FullName,
                FeatureName = featureName,
                Action = action,
                ObjectType = objectType,
                ObjectId = objectId,
                Message = message,
                CreatedOnDate = DateTime.UtcNow
            });
            await _dbContext.SaveChangesAsync();
        }
    }
}
