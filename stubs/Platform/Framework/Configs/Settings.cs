// Stand-in for the maker's GALREVAN.Framework.Common.Configs / .ServiceClient.Configs namespaces (not available here).
namespace GALREVAN.Framework.Common.Configs
{
    /// <summary>Names the configuration section "DBSettings".</summary>
    public class DBSettings
    {
    }
}

namespace GALREVAN.Framework.ServiceClient.Configs
{
    /// <summary>Base of settings classes for HTTP service clients.</summary>
    public class BaseServiceSettings
    {
    }
}
