/*
 * When an application is saved for the first time, builds one right per Display-annotated member
 * of five right enums and stores them all for that application in one repository save. Intercept
 * gates on the missing old application and gathers the lists, and BuildRightsFromEnum turns each
 * annotated member into an IdmRight whose Code is the member's value in hexadecimal. The role
 * interceptor in this document then lists these rights to fill its admin role.
 */
using Microsoft.Extensions.Logging;
using GALREVAN.ApplicationMng.Business.Interceptors;
using GALREVAN.ApplicationMng.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Constants;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.ProductTraceability.Business.Constants.RightEnums;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace GALREVAN.ProductTraceability.Business.Interceptors
{
    /// <summary>
    /// Interceptor to automatically create default rights when creating new application
    /// </summary>
    public class CreateDefaultRightsForNewApplicationInterceptor : IApplicationAfterSavedInterceptor
    {
        private readonly IRightRepository _rightRepository;
        private readonly ILogger<CreateDefaultRightsForNewApplicationInterceptor> _logger;

        /// <summary>
        /// Order 91 is one below the role interceptor's 92; that interceptor lists the
        /// application's rights, so it sees the ones saved here only when it runs after this one.
        /// </summary>
        public int Order { get; } = 91;

        public CreateDefaultRightsForNewApplicationInterceptor(
            IRightRepository rightRepository, ILogger<CreateDefaultRightsForNewApplicationInterceptor> logger)
        {
            _rightRepository = rightRepository;
            _logger = logger;
        }

        /// <summary>
        /// Runs after every application save but acts only on creation, when no old application is
        /// passed. The rights are saved under the internal system user id, not under the actor
        /// passed in.
        /// </summary>
        public virtual async Task Intercept(SystemApplication oldApplication, SystemApplication updatedApplication, RequestUser actor)
        {
            // Only create rights for new applications (when oldApplication is null)
            if (oldApplication != null)
                return;

            var newApplicationId = updatedApplication.Id;

            // Create default rights from all enum classes
            var defaultRights = new List<IdmRight>();

            // CooperativeRights
            var cooperativeRights = BuildRightsFromEnum(newApplicationId, typeof(CooperativeRights));
            // Lists are appended in a fixed sequence (cooperative, diary, manufacture, PIM
            // traceability, stamp) and all reach the repository in a single SaveAsync call.
            defaultRights.AddRange(cooperativeRights);

            // DiaryRights
            var diaryRights = BuildRightsFromEnum(newApplicationId, typeof(DiaryRights));
            defaultRights.AddRange(diaryRights);

            // ManufactureRights
            var manufactureRights = BuildRightsFromEnum(newApplicationId, typeof(ManufactureRights));
            defaultRights.AddRange(manufactureRights);

            // PIMTraceabilityRights
            var pimRights = BuildRightsFromEnum(newApplicationId, typeof(PIMTraceabilityRights));
            defaultRights.AddRange(pimRights);

            // StampRights
            var stampRights = BuildRightsFromEnum(newApplicationId, typeof(StampRights));
            defaultRights.AddRange(stampRights);

            // Save all rights
            await _rightRepository.SaveAsync(newApplicationId, defaultRights, GALREVAN.Framework.Constants.Constants.UserConstants.InternalSystemUserId);
        }

        /// <summary>
        /// Builds IdmRight entities from enum class
        /// </summary>
        /// <param name="applicationId">Application ID</param>
        /// <param name="enumType">Enum type to build rights from</param>
        /// <returns>List of IdmRight entities</returns>
        protected virtual List<IdmRight> BuildRightsFromEnum(Guid applicationId, Type enumType)
        {
            var rights = new List<IdmRight>();

            try
            {
                var enumValues = Enum.GetValues(enumType);
                var enumNames = Enum.GetNames(enumType);

                foreach (var enumName in enumNames)
                {
                    // Get member info to extract display attribute
                    MemberInfo[] memberInfo = enumType.GetMember(enumName);
                    // Finds the position of this name in the names array and takes the value at
                    // the same position; Enum.GetNames and Enum.GetValues return members in the
                    // same order, so position pairs each name with its value. The unboxing cast to
                    // int works only for an int-backed enum; any other underlying type throws and
                    // lands in the catch below.
                    var enumValue = (int)enumValues.GetValue(Enumerable.Range(0, enumNames.Length)
                        .First(index => enumNames[index] == enumName));

                    // Code is the value in uppercase hexadecimal with no padding or prefix, e.g.
                    // 26 becomes "1A" and 256 becomes "100".
                    var hexValue = enumValue.ToString("X").ToUpper();
                    var displayAttribute = memberInfo[0].GetCustomAttribute<DisplayAttribute>();

                    // Members without a DisplayAttribute produce no right, so an enum with no
                    // annotated members contributes an empty list.
                    if (displayAttribute != null)
                    {
                        // Each right gets a fresh Guid. Name joins GroupName and the display Name
                        // with an underscore, falling back to the member name: GroupName "Diary"
                        // with no display Name on member Create gives "Diary_Create", and a null
                        // GroupName gives "_Create".
                        var right = new IdmRight
                        {
                            Id = Guid.NewGuid(),
                            ApplicationId = applicationId,
                            Code = hexValue,
                            GroupCode = displayAttribute.GroupName,
                            Name = displayAttribute.GroupName + "_" + (!string.IsNullOrEmpty(displayAttribute.Name) ? displayAttribute.Name : enumName),
                            Description = displayAttribute.Description,
                            IsSystem = false
                        };

                        rights.Add(right);
                    }
                }

                return rights;
            }
            catch (Exception ex)
            {
                // Any exception, such as a non-int enum, is logged with the class name and the
                // method then returns null instead of a list.
                _logger.LogError(ex, $"{nameof(CreateDefaultRightsForNewApplicationInterceptor)}");
                return null;
            }
        }
    }
}
