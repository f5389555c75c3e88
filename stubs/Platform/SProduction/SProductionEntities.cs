// Stand-in for the maker's GALREVAN.SProduction module (not available here): productions and routings.
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.SProduction.Entities
{
    public class Production : BaseEntity
    {
        public string? Name { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? RoutingId { get; set; }
        public double ProductQty { get; set; }
        /// <summary>Metadata; "InfoGraphisc" holds the JSON list of the routing's steps with their isActive flags.</summary>
        public List<MetaField> MetadataContentObjs { get; set; } = new();
    }

    public class Routing
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string? Name { get; set; }
    }

    /// <summary>One step (operation) of a routing, done at a work center.</summary>
    public class RoutingWorkcenter
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid RoutingId { get; set; }
        public string? Name { get; set; }
        public Guid WorkCenterId { get; set; }
        public int Sequence { get; set; }
    }
}
