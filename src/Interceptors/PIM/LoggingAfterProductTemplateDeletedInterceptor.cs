/*
 * After product templates are deleted, writes one audit event for the whole batch under the
 * product feature name. The actor is looked up through the user service to build the logged user
 * from the stored name and id, and all deleted template names go into a single message.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.Identity.Business;
using GALREVAN.PIM.Business.ProductTemplates.Interceptors;
using GALREVAN.PIM.Entities;


namespace GALREVAN.ProductTraceability.Business.Interceptors.PIM
{
    public class LoggingAfterProductTemplateDeletedInterceptor : IProductTemplateAfterDeletedInterceptor
    {
        private readonly ILoggingService _loggingService;
        private readonly IUserService _userService;
        public int Order { get; set; } = 3;

        public LoggingAfterProductTemplateDeletedInterceptor(ILoggingService loggingService, IUserService userService)
        {
            _loggingService = loggingService;
            _userService = userService;
        }

        /// <summary>
        /// Delegates to the public Interceptor method, which holds the work.
        /// </summary>
        public Task Intercept(Guid applicationId, List<ProductTemplate> deletedProductTemplates, RequestUser actor)
        {
            return Interceptor(applicationId, deletedProductTemplates, actor);
        }

        public async Task Interceptor(Guid applicationId, List<ProductTemplate> deletedProductTemplates, RequestUser actor)
        {

            // Create RequestUser for logging
            var loggingUser = await _userService.FindAsync(applicationId, actor.UserId);
            var loggingRequestUser = new RequestUser
            {
                FullName = loggingUser.Name,
                UserId = loggingUser.Id,
            };

            // Names are joined with a comma and a space inside brackets, e.g. templates A and B
            // give the prefix followed by "[A, B]"; an empty list gives "[]".
            var loggingMsg = "Xóa [" + string.Join(", ", deletedProductTemplates.Select(template => template.Name)) + "]";

            var featureName = $"Quản lý sản phẩm";
            // Logging
            await _loggingService.TrackEventAsync(applicationId, loggingRequestUser, featureName, ActionEvent.XoaDuLieu,
                nameof(ProductTemplate), "ProductTemplateId", loggingMsg);

        }
    }
}
