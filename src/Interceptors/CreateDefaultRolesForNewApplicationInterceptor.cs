/*
 * On the first save of an application, lists every right stored for it and creates one admin role
 * that holds all of them, on behalf of the actor. It relies on the rights interceptor in this
 * document having saved that application's rights first; if none are stored yet, the role is
 * created with an empty right list.
 */
using GALREVAN.ApplicationMng.Business.Interceptors;
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models.Models;

namespace GALREVAN.ProductTraceability.Business.Interceptors
{
    /// <summary>
    /// Interceptor to automatically create default roles when creating new application
    /// </summary>
    public class CreateDefaultRolesForNewApplicationInterceptor : IApplicationAfterSavedInterceptor
    {
        private readonly IRoleService _roleService;
        private readonly IRightRepository _rightRepository;

        /// <summary>
        /// Order 92 is one above the rights interceptor's 91, whose saved rights this one reads.
        /// </summary>
        public int Order { get; } = 92;

        public CreateDefaultRolesForNewApplicationInterceptor(IRightRepository rightRepository, IRoleService roleService)
        {
            _rightRepository = rightRepository;
            _roleService = roleService;
        }

        public virtual async Task Intercept(SystemApplication oldApplication, SystemApplication updatedApplication, RequestUser actor)
        {
            // Only create roles for new applications (when oldApplication is null)
            if (oldApplication != null)
                return;

            var newApplicationId = updatedApplication.Id;

            // get right by Application id
            var rights = await _rightRepository.ListAllAsync(newApplicationId);

            // The role takes the id of every listed right, so it grants all rights the application
            // has at this moment; rights added later are not part of it.
            var roleCreateModel = new RoleCreateModel()
            {
                ApplicationId = newApplicationId,
                Code = "admin",
                Name = "Admin",
                ImageUrl = "https://cdn-icons-png.flaticon.com/512/2304/2304226.png",
                Description = "Admin Role - created by InternalSystemUser",
                AutoAssignment = false,
                Order = 99,
                ListAddRightId = rights.Select(x => x.Id).ToList(),
            };

            await _roleService.CreateAsync(newApplicationId, new[] { roleCreateModel }, actor);
        }
    }
}
