// Stand-in for the maker's GALREVAN.BaseContact module (not available here).
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Entities.Metadata;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;

namespace GALREVAN.BaseContact.Entities.ResPartners;

/// <summary>Maps ResPartnerEntity; the metadata list and the user info are kept as JSON columns.</summary>
public class ResPartnerEntityConfiguration : IEntityTypeConfiguration<ResPartnerEntity>
{
    public void Configure(EntityTypeBuilder<ResPartnerEntity> builder)
    {
        builder.ToTable("ResPartners");
        builder.HasKey(x => x.Id);
        builder.HasQueryFilter(x => !x.IsDeleted);
        builder.HasIndex(x => new { x.ApplicationId, x.Code });
        builder.Property(x => x.MetadataObj).HasColumnName("Metadata")
            .HasConversion(v => JsonConvert.SerializeObject(v), v => FromJson<List<MetaField>>(v) ?? new List<MetaField>(),
                new ValueComparer<List<MetaField>>((a, b) => JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b),
                    v => JsonConvert.SerializeObject(v).GetHashCode(), v => FromJson<List<MetaField>>(JsonConvert.SerializeObject(v))!));
        builder.Property(x => x.UserInfo)
            .HasConversion(v => v == null ? null : JsonConvert.SerializeObject(v), v => FromJson<UserInfo>(v),
                new ValueComparer<UserInfo?>((a, b) => JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b),
                    v => JsonConvert.SerializeObject(v).GetHashCode(), v => FromJson<UserInfo>(JsonConvert.SerializeObject(v))));
    }

    private static T? FromJson<T>(string? json) where T : class
        => string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);
}
