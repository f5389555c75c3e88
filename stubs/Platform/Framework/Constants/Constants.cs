// Stand-in for the maker's GALREVAN.Framework.Constants module (not available here).
namespace GALREVAN.Framework.Constants;

public static class Constants
{
    public static class UserConstants
    {
        public static readonly Guid AdministratorId = new("00000000-0000-0000-0000-000000000001");
        public static readonly Guid AnonymousUserId = new("00000000-0000-0000-0000-000000000002");
        public static readonly Guid InternalSystemUserId = new("00000000-0000-0000-0000-000000000003");
    }
}
