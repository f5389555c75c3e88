/*
 * After a product template is saved, writes one audit event recording whether it was created or
 * changed. The actor is looked up through the user service and copied into a fresh RequestUser
 * with name, id and user name. BuildLoggingMsg picks the message from whether an old template was
 * passed, and the event is keyed by the updated template's id.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.Identity.Business;
using GALREVAN.PIM.Business.ProductTemplates.Interceptors;
using GALREVAN.PIM.Entities;
using System.Text;

namespace GALREVAN.ProductTraceability.Business.Interceptors.PIM
{
    public class LoggingAfterProductTemplateSavedInterceptor : IProductTemplateAfterSavedInterceptor
    {
        private readonly ILoggingService _loggingService;
        private readonly IUserService _userService;
        public int Order { get; set; } = 5;

        public LoggingAfterProductTemplateSavedInterceptor(ILoggingService loggingService, IUserService userService)
        {
            _loggingService = loggingService;
            _userService = userService;
        }

        public Task Intercept(Guid applicationId, ProductTemplate oldProductTemplate, ProductTemplate updatedProductTemplate, RequestUser actor)
        {
            return Interceptor(applicationId, oldProductTemplate, updatedProductTemplate, actor);
        }

        public async Task Interceptor(Guid applicationId, ProductTemplate oldProductTemplate, ProductTemplate updatedProductTemplate, RequestUser actor)
        {

            // Create RequestUser for logging
            var loggingUser = await _userService.FindAsync(applicationId, actor.UserId);
            var loggingRequestUser = new RequestUser
            {
                FullName = loggingUser.Name,
                UserId = loggingUser.Id,
                UserName = loggingUser.UserName
            };


            var loggingMsg = BuildLoggingMsg(oldProductTemplate, updatedProductTemplate);


            var featureName = $"Quản lý sản phẩm";
            // Logging
            await _loggingService.TrackEventAsync(applicationId, loggingRequestUser, featureName, ActionEvent.Save,
                nameof(ProductTemplate), updatedProductTemplate.Id.ToString(), loggingMsg);
        }
        /// <summary>
        /// A null old entity means the template is new and gets the first prefix; any non-null old
        /// entity gets the second. Either way the new name follows in brackets, and being virtual,
        /// a subclass can supply a different message.
        /// </summary>
        protected virtual string BuildLoggingMsg(ProductTemplate oldEntity, ProductTemplate newEntity)
        {
            var sb = new StringBuilder();
            if (oldEntity == null)
            {
                sb.Append($"Thêm mới [{newEntity.Name}]");
            }
            else
            {
                sb.Append($"Cập nhật [{newEntity.Name}]");
            }
            return sb.ToString();
        }
    }
}
