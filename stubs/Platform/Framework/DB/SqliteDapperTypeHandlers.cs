// Stand-in helper (not part of the maker's platform): lets Dapper read and bind Guids the way EF Core stores them in SQLite.
using System.Data;
using Dapper;

namespace GALREVAN.Framework.DB;

public static class SqliteDapperTypeHandlers
{
    private static int _registered;

    /// <summary>Registers (once) a Dapper Guid handler: Guids as upper-case TEXT, as EF Core's SQLite provider stores them.</summary>
    public static void Register()
    {
        if (Interlocked.Exchange(ref _registered, 1) == 1) return;
        SqlMapper.RemoveTypeMap(typeof(Guid));
        SqlMapper.RemoveTypeMap(typeof(Guid?));
        SqlMapper.AddTypeHandler(new GuidHandler());
    }

    private sealed class GuidHandler : SqlMapper.TypeHandler<Guid>
    {
        public override void SetValue(IDbDataParameter parameter, Guid value)
        {
            parameter.DbType = DbType.String;
            parameter.Value = value.ToString().ToUpperInvariant();
        }

        public override Guid Parse(object value) => value switch
        {
            Guid g => g,
            byte[] bytes => new Guid(bytes),
            _ => Guid.Parse(Convert.ToString(value)!)
        };
    }
}
