// Stand-in for the maker's GALREVAN.SProduction module (not available here): routing model.
using GALREVAN.SProduction.Entities;

namespace GALREVAN.SProduction.Business.Models
{
    public class RoutingModel
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public List<RoutingWorkcenter> RoutingWorkcenters { get; set; } = new();
    }
}
