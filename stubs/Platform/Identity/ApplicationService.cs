// Stand-in for the maker's GALREVAN.Identity application service (not available here).
using GALREVAN.ApplicationMng.Business.Interceptors;
using GALREVAN.ApplicationMng.Business.Models;
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.Identity.DB;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.Identity.Business
{
    public interface IApplicationService
    {
        Task<SystemApplication> CreateAsync(ApplicationCreateModel model, RequestUser actor);
        Task<SystemApplication?> FindAsync(Guid id);
    }

    public class ApplicationService : IApplicationService
    {
        private readonly IdentityDataContext _db;
        private readonly IServiceProvider _serviceProvider;

        public ApplicationService(IdentityDataContext db, IServiceProvider serviceProvider)
        {
            _db = db;
            _serviceProvider = serviceProvider;
        }

        public async Task<SystemApplication> CreateAsync(ApplicationCreateModel model, RequestUser actor)
        {
            var application = new SystemApplication
            {
                Id = Guid.NewGuid(),
                Code = model.Code.Trim(),
                Name = model.Name.Trim(),
                ParentId = model.ParentId == Guid.Empty ? null : model.ParentId,
                MetadataObj = model.MetadataObj,
                CreatedOnDate = DateTime.UtcNow,
                CreatedByUserId = actor?.UserId
            };
            _db.Applications.Add(application);
            await _db.SaveChangesAsync();

            await _serviceProvider.GetServices<IApplicationAfterSavedInterceptor>().RunInOrderAsync(x => x.Intercept(null!, application, actor!));
            return application;
        }

        public async Task<SystemApplication?> FindAsync(Guid id)
        {
            return await _db.Applications.AsNoTracking().FirstOrDefaultAsync(x => x.Id == id);
        }
    }
}
