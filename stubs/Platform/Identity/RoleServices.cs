// Stand-in for the maker's GALREVAN.Identity role and right services (not available here).
using GALREVAN.Framework.Business;
using GALREVAN.Identity.DB;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models.Models;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Identity.Business
{
    public interface IRoleRepository
    {
        Task<List<IdmRole>> ListAllAsync(Guid applicationId);
        Task<IdmRole?> FindByCodeAsync(Guid applicationId, string code);
    }

    public interface IRightRepository
    {
        Task<List<IdmRight>> ListAllAsync(Guid applicationId);
        Task<List<IdmRight>> SaveAsync(Guid applicationId, List<IdmRight> rights, Guid actorId);
    }

    public interface IRoleService
    {
        Task<List<IdmRole>> CreateAsync(Guid applicationId, IEnumerable<RoleCreateModel> models, RequestUser actor);
    }

    public interface IUserMapRoleService
    {
        Task<List<IdmRole>> UpdateRolesOfAUserAsync(Guid applicationId, Guid userId, List<Guid> roleIds, RequestUser actor);
    }

    public class RoleRepository : IRoleRepository
    {
        private readonly IdentityDataContext _db;
        public RoleRepository(IdentityDataContext db) => _db = db;

        public Task<List<IdmRole>> ListAllAsync(Guid applicationId) =>
            _db.Roles.AsNoTracking().Where(x => x.ApplicationId == applicationId).OrderBy(x => x.Order).ThenBy(x => x.Code).ToListAsync();

        public Task<IdmRole?> FindByCodeAsync(Guid applicationId, string code) =>
            _db.Roles.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Code == code);
    }

    public class RightRepository : IRightRepository
    {
        private readonly IdentityDataContext _db;
        public RightRepository(IdentityDataContext db) => _db = db;

        public Task<List<IdmRight>> ListAllAsync(Guid applicationId) =>
            _db.Rights.AsNoTracking().Where(x => x.ApplicationId == applicationId).OrderBy(x => x.GroupCode).ThenBy(x => x.Code).ToListAsync();

        public async Task<List<IdmRight>> SaveAsync(Guid applicationId, List<IdmRight> rights, Guid actorId)
        {
            var ids = rights.Select(x => x.Id).ToList();
            var existing = await _db.Rights.Where(x => x.ApplicationId == applicationId && ids.Contains(x.Id)).ToDictionaryAsync(x => x.Id);
            foreach (var right in rights)
            {
                if (existing.TryGetValue(right.Id, out var row))
                {
                    row.Code = right.Code;
                    row.GroupCode = right.GroupCode;
                    row.Name = right.Name;
                    row.Description = right.Description;
                    row.IsSystem = right.IsSystem;
                    continue;
                }
                right.Id = right.Id == Guid.Empty ? Guid.NewGuid() : right.Id;
                right.ApplicationId = applicationId;
                right.CreatedByUserId = actorId;
                _db.Rights.Add(right);
            }
            await _db.SaveChangesAsync();
            return rights;
        }
    }

    public class RoleService : IRoleService
    {
        private readonly IdentityDataContext _db;
        public RoleService(IdentityDataContext db) => _db = db;

        public async Task<List<IdmRole>> CreateAsync(Guid applicationId, IEnumerable<RoleCreateModel> models, RequestUser actor)
        {
            var created = new List<IdmRole>();
            foreach (var model in models)
            {
                var role = new IdmRole
                {
                    Id = Guid.NewGuid(),
                    ApplicationId = applicationId,
                    Code = model.Code,
                    Name = model.Name,
                    ImageUrl = model.ImageUrl,
                    Description = model.Description,
                    AutoAssignment = model.AutoAssignment,
                    Order = model.Order
                };
                _db.Roles.Add(role);
                _db.RoleMapRights.AddRange((model.ListAddRightId ?? []).Distinct().Select(rightId => new IdmRoleMapRight
                {
                    Id = Guid.NewGuid(), ApplicationId = applicationId, RoleId = role.Id, RightId = rightId
                }));
                created.Add(role);
            }
            await _db.SaveChangesAsync();
            return created;
        }
    }

    public class UserMapRoleService : IUserMapRoleService
    {
        private readonly IdentityDataContext _db;
        public UserMapRoleService(IdentityDataContext db) => _db = db;

        public async Task<List<IdmRole>> UpdateRolesOfAUserAsync(Guid applicationId, Guid userId, List<Guid> roleIds, RequestUser actor)
        {
            var roles = await _db.Roles.Where(x => x.ApplicationId == applicationId && roleIds.Contains(x.Id)).ToListAsync();
            var wanted = roles.Select(x => x.Id).ToList();

            var current = await _db.UserMapRoles.Where(x => x.ApplicationId == applicationId && x.UserId == userId).ToListAsync();
            _db.UserMapRoles.RemoveRange(current.Where(x => !wanted.Contains(x.RoleId)));
            _db.UserMapRoles.AddRange(wanted.Where(id => current.All(x => x.RoleId != id)).Select(id => new IdmUserMapRole
            {
                Id = Guid.NewGuid(), ApplicationId = applicationId, UserId = userId, RoleId = id
            }));
            await _db.SaveChangesAsync();
            return roles;
        }
    }
}
