// Stand-in for the maker's GALREVAN.Framework.Business module (not available here).
namespace GALREVAN.Framework.Business;

/// <summary>The user on whose behalf a call runs.</summary>
public class RequestUser
{
    public Guid UserId { get; set; }
    public Guid ApplicationId { get; set; }
    public string? UserName { get; set; }
    public string? FullName { get; set; }
    public List<string>? ListRoles { get; set; }
}
