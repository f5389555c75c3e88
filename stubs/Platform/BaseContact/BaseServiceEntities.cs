// Stand-in for the maker's GALREVAN.BaseService module (not available here).
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.BaseService.Entities;

public class ResPartnerEntity : BaseEntity
{
    public string? Code { get; set; }
    public string? Name { get; set; }
    public string? Ref { get; set; }
    public string? Type { get; set; }
    public string? Vat { get; set; }
    public string? ImageUrl { get; set; }
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Mobile { get; set; }
    public string? Street { get; set; }
    public string? Province { get; set; }
    public string? ProvinceName { get; set; }
    public string? District { get; set; }
    public string? DistrictName { get; set; }
    public string? Ward { get; set; }
    public string? WardName { get; set; }
    public Guid? UserId { get; set; }
    public UserInfo? UserInfo { get; set; }
    public bool IsActive { get; set; } = true;
    public List<MetaField> MetadataObj { get; set; } = new();
}

public class UserInfo
{
    public string? Username { get; set; }
}

public class ResContactEntity : BaseEntity
{
    public string? Name { get; set; }
    public bool IsActive { get; set; } = true;
}

public class BaseCategoryEntity : BaseEntity
{
    public string? Name { get; set; }
    public string? Type { get; set; }
}

public class Sequence : BaseApplicationEntity
{
    public string Code { get; set; } = "";
    public string? Name { get; set; }
    public string? Implementation { get; set; }
    public bool IsActive { get; set; } = true;
    public string Prefix { get; set; } = "";
    public long NumberNext { get; set; } = 1;
    public int NumberIncrement { get; set; } = 1;
    public int Padding { get; set; }
}
