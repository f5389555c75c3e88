// Stand-in for the maker's GALREVAN.BaseContact module (not available here).
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.DB;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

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
        builder.Property(x => x.MetadataObj).HasColumnName("Metadata").HasJsonConversion();
        builder.Property(x => x.UserInfo).HasJsonConversion();
    }
}
