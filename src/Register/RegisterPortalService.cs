/*
 * Registers a portal account in three steps, all run under the administrator identity: a user of
 * type ApplicationPortal, a partner record whose Ref is the new user's id, and a contact record.
 * When a later step throws, the earlier records are deleted by hand. A partner failure deletes the
 * user, and a contact failure deletes both the user and the partner. The error is then rethrown as
 * a new Exception with the same message. On success the method returns the request mapped to
 * RegisterModelResponse.
 */
using GALREVAN.BaseContact.Business.ResContact;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Constants;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.Common;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Identity.Models.UserModels;
using GALREVAN.ProductTraceability.Entities.Model;

namespace GALREVAN.ProductTraceability.Business.Register;
public class RegisterPortalService : IRegisterPortalService
{
    private readonly IUserService _userService;
    private readonly IResPartnerService _resPartnerService;
    private readonly IResContactService _resContactService;

    public RegisterPortalService(IUserService userService, IResPartnerService resPartnerService, IResContactService resContactService)
    {
        _userService = userService;
        _resPartnerService = resPartnerService;
        _resContactService = resContactService;
    }

    public async Task<RegisterModelResponse> Register(Guid applicationId, RegisterRequestModel model)
    {
        // All three services are called as the administrator, not as the person registering.
        RequestUser actor = RequestUserUtils.CreateRequestUser(applicationId, GALREVAN.Framework.Constants.Constants.UserConstants.AdministratorId);
        UserCreateModel userModel = new UserCreateModel()
        {
            Id = Guid.NewGuid(),
            ApplicationId = applicationId,
            Name = model.FullName,
            Email = model.Email,
            UserName = model.UserName,
            IsActive = model.IsActive,
            Password = model.Password,
            TypeObj = UserTypeEnum.ApplicationPortal
        };

        ResPartnerEntity resPartnerModel = new ResPartnerEntity
        {
            Id = Guid.NewGuid(),
            Ref = userModel.Id.ToString(),
            Code = model.Code,
            Name = model.Name,
            ImageUrl = model.ImageUrl,
            Vat = model.Vat,
            Type = model.ResPartnerType,
            Mobile = model.Mobile,
            IsActive = model.IsActiveRespartner,
            Email = model.EmailRespartner,
            Street = model.Street,
            ApplicationId = applicationId,
            MetadataObj = model.MetadataObj
        };

        ResContactEntity resContactModel = new ResContactEntity
        {
            Id = Guid.NewGuid(),
            Name = model.Name,
            ApplicationId = applicationId,
            IsActive = model.IsActiveResContact
        };

        // The user is created outside any try block, so a failure here leaves nothing to undo.
        var user = await _userService.CreateAsync(applicationId, userModel, actor);
        try
        {
            await _resPartnerService.SaveAsync(applicationId, resPartnerModel, actor);
        }
        catch (Exception ex)
        {
            // The user is deleted by the user name of the created user.
            await _userService.DeleteAsync(applicationId, user.UserName, actor);

            throw new Exception(ex.Message);
        }
        try
        {
            await _resContactService.SaveAsync(applicationId, resContactModel, actor);
        }
        catch (Exception ex)
        {
            await _userService.DeleteAsync(applicationId, user.UserName, actor);
            // The partner is deleted by the Id assigned to the model above.
            await _resPartnerService.DeleteAsync(applicationId, resPartnerModel.Id, actor);

            throw new Exception(ex.Message);
        }

        // The response is built from the request model, not from the saved entities.
        return model.AutoMap<RegisterRequestModel, RegisterModelResponse>();
    }
}
