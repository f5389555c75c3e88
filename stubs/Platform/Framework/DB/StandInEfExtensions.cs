// Stand-in helper (not part of the maker's platform): JSON columns and the insert-or-update the platform stand-ins share.
using GALREVAN.Framework.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Newtonsoft.Json;

namespace GALREVAN.Framework.DB;

public static class StandInEfExtensions
{
    /// <summary>Stores the property as a JSON text column (compared by its JSON).</summary>
    public static PropertyBuilder<T> HasJsonConversion<T>(this PropertyBuilder<T> builder) => builder.HasConversion(
        v => JsonConvert.SerializeObject(v), v => JsonConvert.DeserializeObject<T>(v)!,
        new ValueComparer<T>((a, b) => JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b),
            v => JsonConvert.SerializeObject(v).GetHashCode(), v => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(v))!));

    /// <summary>CreateTracking when <paramref name="existing"/> (the stored row) is null, else existing's created fields and UpdateTracking.</summary>
    public static void TrackChange<T>(this T entity, T? existing, Guid actorId) where T : BaseEntity
    {
        if (existing == null)
        {
            entity.CreateTracking(actorId);
            return;
        }
        (entity.CreatedByUserId, entity.CreatedOnDate) = (existing.CreatedByUserId, existing.CreatedOnDate);
        entity.UpdateTracking(actorId);
    }

    /// <summary>
    /// Adds <paramref name="entity"/> when <paramref name="existing"/> is null, else copies its values onto existing,
    /// tracking the change (<see cref="TrackChange"/>); saves and returns the tracked row.
    /// </summary>
    public static async Task<T> UpsertAsync<T>(this DbContext db, T? existing, T entity, Guid actorId) where T : BaseEntity
    {
        entity.TrackChange(existing, actorId);
        if (existing == null) db.Add(entity);
        else if (!ReferenceEquals(existing, entity)) db.Entry(existing).CurrentValues.SetValues(entity);
        await db.SaveChangesAsync();
        return existing ?? entity;
    }
}
