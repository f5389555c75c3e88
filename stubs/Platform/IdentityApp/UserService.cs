// Stand-in for the maker's GALREVAN.Identity user services (not available here).
using GALREVAN.Framework.Business;
using GALREVAN.Identity.Authentication.Interceptors;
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
            ArgumentNullException.ThrowIfNull(model);
            if (string.IsNullOrWhiteSpace(model.UserName))
                throw new ArgumentException("UserNameRequired");
            if (string.IsNullOrEmpty(model.Password))
                throw new ArgumentException("PasswordRequired");
            var userName = model.UserName.Trim();
            var lowered = userName.ToLower();
            if (await _db.Users.AnyAsync(x => x.ApplicationId == applicationId && x.UserName.ToLower() == lowered))
                throw new InvalidOperationException("UserNameExisted");
            var id = model.Id is { } given && given != Guid.Empty ? given : Guid.NewGuid();
            if (await _db.Users.AnyAsync(x => x.Id == id))
                throw new InvalidOperationException("UserIdExisted");

            var user = new IdmUser
            {
                Id = id,
                ApplicationId = applicationId,
                UserName = userName,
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
            var lowered = (userName ?? string.Empty).Trim().ToLower();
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
    public interface IUserAfterSignInInterceptor
    {
        int Order { get; }
        Task Intercept(Guid applicationId, IdmUser user, string ipAddress, string userAgent, string device, bool isLoginFailed);
    }
}
