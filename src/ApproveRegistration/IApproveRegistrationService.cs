/*
 * Defines the registration approval contract, where both operations take the same request model
 * and calling user and return the same response type.
 */
using GALREVAN.Framework.Business;
using GALREVAN.ProductTraceability.Business.ApproveRegistration.Model;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business.ApproveRegistration
{
    public interface IApproveRegistrationService
    {
        Task<ApproveRegistrationResponsive> ApproveAsync(ApproveRegistrationRequestModel model, RequestUser user);

        Task<ApproveRegistrationResponsive> SendEmailDecine(ApproveRegistrationRequestModel model, RequestUser user);
    }
}
