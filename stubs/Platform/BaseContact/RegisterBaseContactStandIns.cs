// Stand-in registration for the maker's BaseService/BaseContact/Mussurana modules (not available here).
using GALREVAN.BaseContact.Business.ResContact;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Business.Sequence;
using GALREVAN.BaseService.DB;
using GALREVAN.Framework.DB;
using GALREVAN.Mussurana.Business.Statistics;
using GALREVAN.Mussurana.DB;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace GALREVAN.StandIns;

public static class BaseContactStandInsRegistration
{
    public static IServiceCollection RegisterBaseContactStandIns(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddStandInSqliteDbContext<BaseServiceDbContext>(configuration);
        services.AddStandInSqliteDbContext<MussuranaDbContext>(configuration);
        services.TryAddScoped<IResPartnerRepository, ResPartnerRepository>();
        services.TryAddScoped<IResPartnerService, ResPartnerService>();
        services.TryAddScoped<IResContactService, ResContactService>();
        services.TryAddScoped<ISequenceService, SequenceService>();
        services.TryAddScoped<IFarmStatisticsService, FarmStatisticsService>();
        return services;
    }
}
