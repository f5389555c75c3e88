using GALREVAN.ProductTraceability.Entities;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.ProductTraceability.DB
{
    /// <summary>
    /// The traceability database: the ledger records of the database store.
    /// </summary>
    public class ProductTraceabilityDbContext : DbContext
    {
        public ProductTraceabilityDbContext(DbContextOptions<ProductTraceabilityDbContext> options) : base(options)
        {
        }

        public DbSet<BlockchainEntity> BlockchainEntities { get; set; }
    }
}
