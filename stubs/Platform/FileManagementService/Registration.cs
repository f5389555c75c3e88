// Stand-in for the maker's GALREVAN.FileManagementService registration, plus the registration of the metadata, file and node stand-ins.
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Business.ModelFactories.Metadata;
using GALREVAN.FileManagementService.Business.Permissions;
using GALREVAN.FileManagementService.Common;
using GALREVAN.FileManagementService.DB;
using GALREVAN.Framework.DB;
using GALREVAN.Metadata.BusinessSqlServer;
using GALREVAN.NodeMng.Business;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace GALREVAN.FileManagementService.Business
{
    public static class FileManagementServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the file management context (ConnectionStrings:FileMngDataContext), FileSettings (section "FileSettings"),
        /// node/file/metadata/ACL repositories, the node services and the flat node listing.
        /// </summary>
        public static IServiceCollection RegisterFileManagementDbComponents(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddStandInSqliteDbContext<FileMngDataContext>(configuration);
            services.TryAddSingleton(configuration.GetSection(nameof(FileSettings)).Get<FileSettings>() ?? new FileSettings());
            services.TryAddSingleton<INodeCacheKeyBuilder, NodeCacheKeyBuilder>();
            services.TryAddSingleton<IMetadataFactory, MetadataFactory>();
            services.TryAddSingleton<IPermissionValidatorResolver, PermissionValidatorResolver>();
            services.TryAddScoped<IMetadataRepository, SqlMetadataRepository>();
            services.TryAddScoped<IACLItemRepository, SqlACLItemRepository>();
            services.TryAddScoped<INodeRepository, SqlNodeRepository>();
            services.TryAddScoped<IFileRepository, SqlFileRepository>();
            services.TryAddScoped<INodeService, NodeService>();
            services.TryAddScoped<INodeBaseService, NodeBaseService>();
            services.TryAddScoped<IFlatNodeRepository, FlatNodeRepository>();
            return services;
        }
    }
}

namespace GALREVAN.StandIns
{
    public static class MetadataFilesStandInRegistration
    {
        /// <summary>Registers the GALREVAN.Metadata, .FileManagementService and .NodeMng stand-ins.</summary>
        public static IServiceCollection RegisterMetadataFilesStandIns(this IServiceCollection services, IConfiguration configuration)
        {
            services.RegisterFileManagementDbComponents(configuration);
            services.RegisterMetadataSqlServerDbServiceComponents(configuration);
            return services;
        }
    }
}
