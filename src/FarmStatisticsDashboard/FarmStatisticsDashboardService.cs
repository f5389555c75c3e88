/*
 * Counts farm statistics across all cooperative organizations of the given apps: it lists the
 * partners of type "cooperative-infomation", then passes their ids to the farm statistics service.
 */
using GALREVAN.Mussurana.Business.Statistics;
using GALREVAN.Musurana.Models.Statistics;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.ResContacts.Models;

namespace GALREVAN.ProductTraceability.Business.FarmStatisticsDashboard;

public class FarmStatisticsDashboardService : IFarmStatisticsDashboardService
{
    private readonly IResPartnerService _resPartnerService;
    private readonly IFarmStatisticsService _farmStatisticsService;
    public FarmStatisticsDashboardService(
        IResPartnerService resPartnerService,
        IFarmStatisticsService farmStatisticsService
        )
    {
        _resPartnerService = resPartnerService;
        _farmStatisticsService = farmStatisticsService;
    }

    public virtual async Task<StatisticsCountAllModel?> GetCountAllByAllOrganizationAsync(Guid applicationId, StatisticsCountAllQueryModel queryModel)
    {
        // Only one page of up to 999 partners is requested, so any partners beyond that page are
        // left out of the count.
        var queryModelPartner = new ResPartnerQueryModel
        {
            PageSize = 999,
            Type = "cooperative-infomation"
            // Chỉ lấy hợp tác xã tức là tổ chức
        };
        var orgs = await _resPartnerService.GetAllAsync(queryModel.AppIds, queryModelPartner);
        // Returns null when the lookup or its content is null or empty, so the statistics service
        // is never called.
        if (orgs is null || orgs.Content?.Any() != true) return null;
        var orgIds = orgs.Content!.Select(x => (Guid?)x.Id).ToList();
        // Only AppIds is carried over from the incoming query; any other fields it holds are
        // dropped here.
        var queryModelCount = new StatisticsCountAllQueryModel
        {
            OrgIds = orgIds,
            AppIds = queryModel.AppIds

        };
        var result = await _farmStatisticsService.GetCountAllByOrganizationAsync(applicationId, queryModelCount);
        return result;
    }
}
