using Microsoft.Extensions.Logging;
using GALREVAN.ApplicationMng.Business.Interceptors;
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Metadata.Business;
using GALREVAN.Metadata.Entities;
using GALREVAN.ProductTraceability.Business.Constants.ApplicationRoot;

namespace GALREVAN.ProductTraceability.Business.Interceptors
{
    /// <summary>
    /// Interceptor to automatically import all metadata classes from PTrac application when creating new application
    /// </summary>
    public class ImportMetadataClassesForNewApplicationInterceptor : IApplicationAfterSavedInterceptor
    {
        private readonly IMetaClassService _metaClassService;
        private readonly ApplicationRoot _applicationRoot;
        private readonly ILogger<ImportMetadataClassesForNewApplicationInterceptor> _logger;

        /// <summary>
        /// Order 95 runs after the rights and role interceptors, so an import failure here cannot
        /// stop them.
        /// </summary>
        public int Order { get; } = 95;

        public ImportMetadataClassesForNewApplicationInterceptor(IMetaClassService metaClassService, ApplicationRoot applicationRoot, ILogger<ImportMetadataClassesForNewApplicationInterceptor> logger)
        {
            _metaClassService = metaClassService;
            _applicationRoot = applicationRoot;
            _logger = logger;
        }

        public virtual async Task Intercept(SystemApplication oldApplication, SystemApplication updatedApplication, RequestUser actor)
        {
            // Only import metadata classes for new applications (when oldApplication is null)
            if (oldApplication != null)
                return;

            var newAppId = updatedApplication.Id;
            // Metadata classes are always copied from the root application supplied by
            // ApplicationRoot, not from the actor's application.
            var ptracApplicationId = _applicationRoot.ApplicationIdRoot;

            // Get all metadata classes from PTrac application with pagination
            var queryModel = new MetaClassQueryModel
            {
                PageSize = int.MaxValue // Get all classes at once
            };

            var ptracClassesPaginated = await _metaClassService.GetAllAsync(ptracApplicationId, queryModel);

            if (ptracClassesPaginated == null || ptracClassesPaginated.Content == null || !ptracClassesPaginated.Content.Any())
                return;

            // Create copies of all classes for the new application
            var classesToCreate = new List<MetaClass>();
            foreach (var ptracClass in ptracClassesPaginated.Content)
            {
                // Each copy carries no Id, only the new ApplicationId; MetaFields is assigned the
                // same reference as the source class, not a separate copy.
                var newClass = new MetaClass
                {
                    ApplicationId = newAppId,
                    Type = ptracClass.Type,
                    Code = ptracClass.Code,
                    FriendlyName = ptracClass.FriendlyName,
                    Description = ptracClass.Description,
                    MetaFieldsJson = ptracClass.MetaFieldsJson,
                    MetadataProvider = ptracClass.MetadataProvider,
                    IsActive = ptracClass.IsActive,
                    IsDeleted = ptracClass.IsDeleted,
                    Order = ptracClass.Order,
                    MetaFields = ptracClass.MetaFields
                };

                classesToCreate.Add(newClass);
            }

            // Save all classes to new application
            if (classesToCreate.Any())
            {
                // Any exception from saving is logged and swallowed so application creation
                // continues; a failed import leaves the new application with no metadata classes.
                try
                {
                    await _metaClassService.SaveAsync(newAppId, classesToCreate);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, $"{nameof(ImportMetadataClassesForNewApplicationInterceptor)}");
                    // Errors are not rethrown, to avoid blocking application creation
                    // If metadata import fails, the application should still be created
                }
            }
        }
    }
}
