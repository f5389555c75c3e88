using GALREVAN.Framework.Entities;

namespace GALREVAN.ProductTraceability.Entities
{
    /// <summary>
    /// A ledger record kept in the database store: its type and the record's JSON.
    /// </summary>
    public class BlockchainEntity : BaseEntity
    {
        public int Type { get; set; }
        public string DataJson { get; set; }
    }
}
