// Stand-in for the maker's GALREVAN.SProduction module (not available here): routing model.
using GALREVAN.SProduction.Entities;

namespace GALREVAN.SProduction.Business.Models
{
    public class RoutingModel
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string? Code { get; set; }
        public string? Name { get; set; }
        public string? Note { get; set; }
        public List<RoutingWorkcenter> RoutingWorkcenters { get; set; } = new();
    }
}
