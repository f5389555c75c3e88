/*
 * After each sign-in attempt, writes one login event for the user with a message that states
 * success or failure and includes the user name. Both branches log under an anonymous request user
 * built from the anonymous user id rather than the signing-in user, and key the event by the
 * user's id.
 */
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.Identity.Authentication.Interceptors;
using GALREVAN.Identity.DB.Entities;

namespace GALREVAN.ProductTraceability.Business.Interceptors
{
    public class TraceabilitySignInInterceptor : IUserAfterSignInInterceptor
    {
        private readonly ILoggingService _loggingService;

        public int Order { get; set; } = 99;

        public TraceabilitySignInInterceptor(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        public virtual async Task Intercept(Guid applicationId, IdmUser user, string ipAddress, string userAgent, string device, bool isLoginFailed)
        {
            // Anonymous user for login/logout logging
            var requestUser = GALREVAN.Identity.Common.RequestUserUtils.CreateRequestUser(applicationId, GALREVAN.Framework.Constants.Constants.UserConstants.AnonymousUserId, "AnonymousUser");

            // Both outcomes use the same feature name and ActionEvent.Login and differ only in the
            // message; a failure always carries the fixed IncorrectPassword label, since the flag
            // gives no reason.
            if (!isLoginFailed)
            {
                await _loggingService.TrackEventAsync(
                    applicationId,
                    requestUser,
                    "Đăng nhập/Đăng xuất",
                    ActionEvent.Login,
                    nameof(IdmUser),
                    user.Id.ToString(),
                    $"Đăng nhập thành công [{user.UserName}]");
            }
            else
            {
                await _loggingService.TrackEventAsync(
                    applicationId,
                    requestUser,
                    "Đăng nhập/Đăng xuất",
                    ActionEvent.Login,
                    nameof(IdmUser),
                    user.Id.ToString(),
                    $"Đăng nhập thất bại-IncorrectPassword [{user.UserName}]");
            }
        }
    }

}
