/*
 * Declares one asynchronous operation that counts statistics across all organizations of an
 * application, filtered by a query model.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Musurana.Models.Statistics;
using System;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business.FarmStatisticsDashboard
{
    public interface IFarmStatisticsDashboardService
    {
        Task<StatisticsCountAllModel> GetCountAllByAllOrganizationAsync(Guid applicationId, StatisticsCountAllQueryModel queryModel);
    }
}
