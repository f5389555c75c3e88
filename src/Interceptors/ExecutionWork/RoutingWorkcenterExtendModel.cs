/*
 * Adds an IsActive flag to RoutingWorkcenter so InfoGraphisc steps can be marked.
 */
using GALREVAN.SProduction.Entities;

namespace GALREVAN.ProductTraceability.Business.Interceptors.ExecutionWork
{
    public class RoutingWorkcenterExtendModel : RoutingWorkcenter
    {
        public bool IsActive { get; set; }
    }
}
