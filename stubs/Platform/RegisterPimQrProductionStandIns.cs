// Stand-in registration for the maker's GALREVAN.PIM, GALREVAN.QRService and GALREVAN.SProduction modules (not available here).
using GALREVAN.Framework.DB;
using GALREVAN.PIM.Business;
using GALREVAN.PIM.DB;
using GALREVAN.QRService.Business;
using GALREVAN.QRService.DB;
using GALREVAN.SProduction.Business.Implementations;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.SProduction.DB;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace GALREVAN.StandIns
{
    public static class PimQrProductionStandInsRegistration
    {
        public static IServiceCollection RegisterPimQrProductionStandIns(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddStandInSqliteDbContext<PIMServiceDbContext>(configuration);
            services.AddStandInSqliteDbContext<QRServiceDbContext>(configuration);
            services.AddStandInSqliteDbContext<SProductionDbContext>(configuration);

            services.TryAddScoped<IProductProductV2Service, ProductProductV2Service>();
            services.TryAddScoped<IProductTemplateV2Service, ProductTemplateV2Service>();

            services.TryAddScoped<IQRCodeService, QRCodeService>();
            services.TryAddScoped<IQrLotRepository, QrLotRepository>();
            services.TryAddScoped<QrLotService>();

            services.TryAddScoped<IProductionRepository, ProductionRepository>();
            services.TryAddScoped<IWorkOrderRepository, WorkOrderRepository>();
            services.TryAddScoped<IRoutingService, RoutingService>();
            services.TryAddScoped<IProductionService, ProductionService>();
            return services;
        }
    }
}
