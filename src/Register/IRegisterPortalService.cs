/*
 * Declares one asynchronous portal registration that takes a request model and is scoped to an
 * application id.
 */
using GALREVAN.Framework.Business;
using GALREVAN.ProductTraceability.Entities.Model;
using System;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business.Register
{
    public interface IRegisterPortalService
    {
        Task<RegisterModelResponse> Register(Guid applicationId, RegisterRequestModel model);
    }
}
