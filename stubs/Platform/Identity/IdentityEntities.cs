// Stand-in for the maker's GALREVAN.Identity entities (not available here).
using GALREVAN.Identity.Entities.Enums;

namespace GALREVAN.Identity.Entities.Enums
{
    public enum UserTypeEnum
    {
        Admin = 1,
        ApplicationPortal = 2
    }
}

namespace GALREVAN.Identity.DB
{
    public class BsdNavigation
    {
        public string? ParentCode { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string? IconClass { get; set; }
        public string? LanguageCode { get; set; }
        public string? UrlRewrite { get; set; }
        public bool HasChild { get; set; }
        public int c_level { get; set; }
        public int Order { get; set; }
        public List<string> RightCodeObj { get; set; } = [];
    }
}

namespace GALREVAN.Identity.DB.Entities
{
    public class IdmUser
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string UserName { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public string? PhoneNumber { get; set; }
        public string PasswordHash { get; set; }
        public UserTypeEnum Type { get; set; }
        public bool IsActive { get; set; }
        public DateTime CreatedOnDate { get; set; }
        public Guid? CreatedByUserId { get; set; }
    }

    public class IdmRole
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string? ImageUrl { get; set; }
        public string? Description { get; set; }
        public bool AutoAssignment { get; set; }
        public int Order { get; set; }
    }

    public class IdmRight
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string Code { get; set; }
        public string? GroupCode { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
        public bool IsSystem { get; set; }
        public Guid? CreatedByUserId { get; set; }
    }

    public class IdmRoleMapRight
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid RoleId { get; set; }
        public Guid RightId { get; set; }
    }

    public class IdmUserMapRole
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid UserId { get; set; }
        public Guid RoleId { get; set; }
    }
}
