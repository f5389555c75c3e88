/*
 * Registers the product traceability business layer with a dependency injection container in one
 * call. It adds the pooled SQL Server DbContext and the scoped domain services. It adds the
 * interceptors that hook into application, sign-in, node, product template and partner events. It
 * then adds replacements for platform services and finally the client components. Order matters:
 * when one service is resolved, the container returns the last registration of its interface, but
 * an interface registered several times is resolved as an enumerable of all of them.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Framework.Common.Configs;
using GALREVAN.FileManagementService.Business;
using GALREVAN.ProductTraceability.Business.Constants.ApplicationRoot;
using GALREVAN.ProductTraceability.Business.Interceptors.ExecutionWork;
using GALREVAN.ProductTraceability.Business.ResPartnerImportExportExcelExtend;
using GALREVAN.Metadata.BusinessSqlServer;
using GALREVAN.ProductTraceability.Business.Interceptors.PackagingLot;
using GALREVAN.ProductTraceability.Business.ApproveRegistration;
using GALREVAN.ProductTraceability.Business.FarmStatisticsDashboard;
using GALREVAN.ProductTraceability.Business.CraftVillage;
using GALREVAN.ProductTraceability.Business.MemberCooperativeImportExportExcel;
using GALREVAN.BasePartner.ImportExportExcelBusiness;
using GALREVAN.ProductTraceability.Client;
using GALREVAN.ProductTraceability.DB;
using GALREVAN.ProductTraceability.DB.Configs;
using GALREVAN.ApplicationMng.Business.Interceptors;
using GALREVAN.BaseContact.Business.ResPartners.Interceptors;
using GALREVAN.FileManagementService.Business.Nodes.Interceptors;
using GALREVAN.Identity.Authentication.Interceptors;
using GALREVAN.Metadata.Business;
using GALREVAN.NodeMng.Business;
using GALREVAN.PIM.Business.ProductTemplates.Interceptors;
using GALREVAN.ProductTraceability.Business.BlockchainAPI;
using GALREVAN.ProductTraceability.Business.Interceptors;
using GALREVAN.ProductTraceability.Business.Interceptors.Nodes;
using GALREVAN.ProductTraceability.Business.Interceptors.PIM;
using GALREVAN.ProductTraceability.Business.Interceptors.Respartner;
using GALREVAN.ProductTraceability.Business.Production;
using GALREVAN.ProductTraceability.Business.Register;
using GALREVAN.ProductTraceability.Business.Repositories;
using GALREVAN.QRService.Business;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.Weltefen.Business.Nodes;

namespace GALREVAN.ProductTraceability.Business
{
  public static class ServiceCollectionExtensions
  {
    /// <summary>
    /// Extension entry point meant to be called once at startup. It needs a configuration that
    /// holds database settings under either the ProductTraceabilityDBSettings section or, failing
    /// that, the DBSettings section. It returns the same collection so calls can be chained.
    /// </summary>
    public static IServiceCollection RegisterProductTraceabilityServiceComponents(this IServiceCollection services, IConfiguration configuration)
    {
      // register syncfusion license
      Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");

      // register db
      var dbSettings = configuration.GetSection(nameof(ProductTraceabilityDBSettings)).Get<ProductTraceabilityDBSettings>() ?? configuration.GetSection(nameof(DBSettings)).Get<ProductTraceabilityDBSettings>();
      // Pooled DbContext instances are reused across requests instead of being built per scope;
      // 1024 is the pool size, the number of context instances kept for reuse. The connection
      // string comes from whichever settings section was found above.
      services.AddDbContextPool<ProductTraceabilityDbContext>(x => x.UseSqlServer(dbSettings!.ConnectionString), 1024);
      // Registers the file management database components with the same configuration; later lines
      // in this method can replace some of what it adds.
      services.RegisterFileManagementDbComponents(configuration);

      // register services
      services.AddSingleton<ApplicationRoot>();
      // Scoped services get one instance per DI scope (per request in ASP.NET Core), so state held
      // by a service does not leak between requests.
      services.AddScoped<IQRExtendService, QRExtendService>();
      services.AddScoped<IResPartnerImportExportExcelService, ResPartnerImportExportExcelExtendService>(); 
      services.AddScoped<ICraftVillageImportExportService, CraftVillageImportExportService>();
      services.AddScoped<IExecutionWorkService, ExecutionWorkService>();
      services.AddScoped<IPackagingLotService, PackagingLotService>();
      services.AddScoped<IInventoryTradeService, InventoryTradeService>();
      services.AddScoped<IDeliveryOrderService, DeliveryOrderService>();
      services.AddScoped<IShippingRouteService, ShippingRouteService>();
      services.AddScoped<IGTINCodeService, GTINCodeService>();
      services.AddScoped<IProductTraceabilityService, ProductTraceabilityService>();
      services.AddScoped<IApproveRegistrationService, ApproveRegistrationService>();

      //services for MemberCooperativeImportExportExcel
      services.AddScoped<IMemberCooperativeImportExportExcelService, MemberCooperativeImportExportExcelService>();

      services.AddScoped<IFarmStatisticsDashboardService, FarmStatisticsDashboardService>();
      // Registers the metadata SQL Server services; IMetaClassRepository is registered again
      // below, and for a single resolve the later registration is used.
      services.RegisterMetadataSqlServerDbServiceComponents(configuration);

      //interceptor
      services.AddScoped<IExecutionWorkBeforeSavedInterceptor, ExecutionWorkBeforeSavedInterceptor>();
      services.AddScoped<IExecutionWorkAfterSavedInterceptor, ExecutionWorkAfterSavedInterceptor>();
      services.AddScoped<IPackagingLotBeforeSavedInterceptor, PackagingLotBeforeSavedInterceptor>();
      services.AddScoped<IPackagingLotAfterSavedInterceptor, PackagingLotAfterSavedInterceptor>();
      // Three implementations share this interface; a consumer that asks for IEnumerable of it
      // receives all three in registration order, while asking for a single instance yields only
      // the last one.
      services.AddScoped<IApplicationAfterSavedInterceptor, CreateDefaultRightsForNewApplicationInterceptor>();
      services.AddScoped<IApplicationAfterSavedInterceptor, CreateDefaultRolesForNewApplicationInterceptor>();
      services.AddScoped<IApplicationAfterSavedInterceptor, ImportMetadataClassesForNewApplicationInterceptor>();
      services.AddScoped<IUserAfterSignInInterceptor, TraceabilitySignInInterceptor>();
      services.AddScoped<INodeBeforeSavedInterceptor, WeltefenAddACLBeforeSavedNodes>();
      services.AddScoped<INodeAfterSavedInterceptor, LoggingAfterNodeSavedInterceptor>();
      services.AddScoped<INodeAfterDeletedInterceptor, LoggingAfterNodeDeletedInterceptor>();
      services.AddScoped<IProductTemplateAfterSavedInterceptor, LoggingAfterProductTemplateSavedInterceptor>();
      // Second registration for the same product template interface; both the logging and the
      // plain after-saved interceptor are returned when resolved as an enumerable.
      services.AddScoped<IProductTemplateAfterSavedInterceptor, ProductTemplateAfterSavedInterceptor>();
      services.AddScoped<IProductTemplateAfterDeletedInterceptor, LoggingAfterProductTemplateDeletedInterceptor>();
      services.AddScoped<IRespartnerBeforeSaveInterceptor, LoggingResPartnerBeforeSavedInterceptor>();
      services.AddScoped<IRespartnerAfterDeletedInterceptor, LoggingResPartnerAfterDeletedInterceptor>();

      // platform overrides
      services.AddScoped<IProductionService, ProductionTraceabilityService>();
      // Keyed by the concrete QrLotService type, so any consumer that asks for QrLotService
      // receives TraceabilityQRLotService instead.
      services.AddScoped<QrLotService, TraceabilityQRLotService>();
      // These replace platform implementations by registering later than any earlier registration
      // of the same interface; moving them above the platform Register calls would let the
      // platform versions win on a single resolve.
      services.AddScoped<INodeBaseService, ProductTraceabilityNodeBaseService>();
      services.AddScoped<IFlatNodeRepository, ProductTraceabilityFlatNodeV2Repository>();
      services.AddScoped<IFileRepository, ProductTraceabilitySqlFileRepository>();
      services.AddScoped<IMetaClassRepository, CustomSqlMetaClassRepository>();
      services.AddScoped<IBlockchainRepository, BlockchainRepository>();
      // Registered only under its own concrete type, so it is injectable by class name rather than
      // through an interface.
      services.AddScoped<BlockchainDbService>();
      services.AddScoped<IRegisterPortalService, RegisterPortalService>();

      // Client components are registered last; any interface they also register takes precedence
      // over the registrations above.
      services.RegisterProductTraceabilityClientComponents(configuration);
      return services;
    }
  }
}
