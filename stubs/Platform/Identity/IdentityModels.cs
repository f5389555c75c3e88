// Stand-in for the maker's GALREVAN.Identity models and helpers (not available here).
using GALREVAN.Framework.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Entities.Enums;

namespace GALREVAN.Identity.Models
{
    /// <summary>A user as the identity services answer it (no password hash).</summary>
    public class UserModel
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string UserName { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? PhoneNumber { get; set; }
        public UserTypeEnum TypeObj { get; set; }
        public bool IsActive { get; set; }

        public static UserModel From(IdmUser user) => new()
        {
            Id = user.Id,
            ApplicationId = user.ApplicationId,
            UserName = user.UserName,
            Name = user.Name,
            Email = user.Email,
            PhoneNumber = user.PhoneNumber,
            TypeObj = user.Type,
            IsActive = user.IsActive
        };
    }
}

namespace GALREVAN.Identity.Models.UserModels
{
    public class UserCreateModel
    {
        public Guid? Id { get; set; }
        public Guid? ApplicationId { get; set; }
        public string? Name { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string? PhoneNumber { get; set; }
        public string? Email { get; set; }
        public UserTypeEnum TypeObj { get; set; }
        public bool IsActive { get; set; }
    }
}

namespace GALREVAN.Identity.Models.Models
{
    public class RoleCreateModel
    {
        public Guid ApplicationId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string? ImageUrl { get; set; }
        public string? Description { get; set; }
        public bool AutoAssignment { get; set; }
        public int Order { get; set; }
        public List<Guid>? ListAddRightId { get; set; }
    }
}

namespace GALREVAN.Identity.Common
{
    public static class RequestUserUtils
    {
        public static RequestUser CreateRequestUser(Guid applicationId, Guid userId, string? userName = null)
        {
            return new RequestUser
            {
                ApplicationId = applicationId,
                UserId = userId,
                UserName = userName
            };
        }
    }
}
