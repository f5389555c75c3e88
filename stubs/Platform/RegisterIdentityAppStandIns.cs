// Stand-in registration for the maker's Identity, ApplicationMng, EmailService and Dictionary modules (not available here).
using GALREVAN.Dictionary.DbSqlServer;
using GALREVAN.Dictionary.SystemParameters.Business;
using GALREVAN.EmailService.Business;
using GALREVAN.Framework.DB;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace GALREVAN.StandIns
{
    public static class IdentityAppStandInsRegistration
    {
        public static IServiceCollection RegisterIdentityAppStandIns(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddStandInSqliteDbContext<IdentityDataContext>(configuration);
            services.AddStandInSqliteDbContext<DictionarySqlDbContext>(configuration);

            services.TryAddScoped<IApplicationService, ApplicationService>();
            services.TryAddScoped<IUserService, UserService>();
            services.TryAddScoped<IRoleRepository, RoleRepository>();
            services.TryAddScoped<IRightRepository, RightRepository>();
            services.TryAddScoped<IRoleService, RoleService>();
            services.TryAddScoped<IUserMapRoleService, UserMapRoleService>();
            services.TryAddScoped<IEmailService, PickupFolderEmailService>();
            services.TryAddScoped<ISysParamRepository, SysParamRepository>();
            services.TryAddScoped<ISysParamService, SysParamRepository>();
            return services;
        }
    }
}
