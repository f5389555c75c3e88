// Stand-in for the maker's GALREVAN.Identity user services (not available here).
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interface;
using GALREVAN.Identity.DB;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models;
using GALREVAN.Identity.Models.UserModels;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Identity.Business
{
    public interface IUserService
    {
        Task<UserModel> CreateAsync(Guid applicationId, UserCreateModel model, RequestUser actor);
        Task<UserModel?> DeleteAsync(Guid applicationId, string userName, RequestUser actor);
        Task<UserModel?> FindAsync(Guid applicationId, Guid userId);
    }

    public class UserService : IUserService
    {
        private static readonly PasswordHasher<IdmUser> Hasher = new();
        private readonly IdentityDataContext _db;

        public UserService(IdentityDataContext db) => _db = db;

        public async Task<UserModel> CreateAsync(Guid applicationId, UserCreateModel model, RequestUser actor)
        {
            var user = new IdmUser
            {
                Id = model.Id is { } given && given != Guid.Empty ? given : Guid.NewGuid(),
                ApplicationId = applicationId,
                UserName = model.UserName.Trim(),
                Name = model.Name,
                Email = model.Email,
                PhoneNumber = model.PhoneNumber,
                Type = model.TypeObj,
                IsActive = model.IsActive,
                CreatedOnDate = DateTime.UtcNow,
                CreatedByUserId = actor?.UserId
            };
            user.PasswordHash = Hasher.HashPassword(user, model.Password);
            _db.Users.Add(user);
            await _db.SaveChangesAsync();
            return UserModel.From(user);
        }

        public async Task<UserModel?> DeleteAsync(Guid applicationId, string userName, RequestUser actor)
        {
            var lowered = userName.Trim().ToLower();
            var user = await _db.Users.FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.UserName.ToLower() == lowered);
            if (user == null)
                return null;
            _db.UserMapRoles.RemoveRange(_db.UserMapRoles.Where(x => x.UserId == user.Id));
            _db.Users.Remove(user);
            await _db.SaveChangesAsync();
            return UserModel.From(user);
        }

        public async Task<UserModel?> FindAsync(Guid applicationId, Guid userId)
        {
            var user = await _db.Users.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Id == userId);
            return user == null ? null : UserModel.From(user);
        }
    }
}

namespace GALREVAN.Identity.Authentication.Interceptors
{
    /// <summary>Runs after each sign-in attempt of a known user, successful or not.</summary>
    public interface IUserAfterSignInInterceptor : IOrderedInterceptor
    {
        Task Intercept(Guid applicationId, IdmUser user, string ipAddress, string userAgent, string device, bool isLoginFailed);
    }
}
