/*
 * Before res partners are saved, logs one save event for the first partner in the batch, marked as
 * a creation or an update. The first partner's Type chooses the feature name text, and
 * BuildLoggingMsg looks the partner up by id in the repository. Because this runs before the save,
 * a missing record means the partner is new. The event uses the actor as passed in and is keyed by
 * the partner's id.
 */
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseContact.Business.ResPartners.Interceptors;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;
using System.Text;

namespace GALREVAN.ProductTraceability.Business.Interceptors.Respartner
{
    public class LoggingResPartnerBeforeSavedInterceptor : IRespartnerBeforeSaveInterceptor
    {
        private readonly ILoggingService _loggingService;
        private readonly IResPartnerRepository _resPartnerRepository;
        public int Order { get; } = 10;

        public LoggingResPartnerBeforeSavedInterceptor(ILoggingService loggingService, IResPartnerRepository resPartnerRepository)
        {
            _loggingService = loggingService;
            _resPartnerRepository = resPartnerRepository;
        }

        public Task Intercept(Guid applicationId, IEnumerable<ResPartnerEntity> resPartners, RequestUser actor)
        {
            return Interceptor(applicationId, resPartners, actor);
        }

        public async Task Interceptor(Guid applicationId, IEnumerable<ResPartnerEntity> resPartners, RequestUser actor)
        {
            var res = resPartners.FirstOrDefault();
            var dataType = CheckResPartnerTypeWeltefenLogging(res.Type);


            var loggingMsg = await BuildLoggingMsg(applicationId, resPartners);

            var featureName = $"Quản lý {dataType}";
            // Logging
            await _loggingService.TrackEventAsync(applicationId, actor, featureName, ActionEvent.Save,
                nameof(ResPartnerEntity), res.Id.ToString(), loggingMsg);
        }


        /// <summary>
        /// Takes the first partner again and queries its stored copy: a null result gives the
        /// creation prefix and a found record the update prefix, with the partner's incoming name
        /// in brackets. The lookup has to precede the save, since afterwards every partner would
        /// exist and read as an update.
        /// </summary>
        protected virtual async Task<string> BuildLoggingMsg(Guid applicationId, IEnumerable<ResPartnerEntity> resPartners)
        {
            var res = resPartners.FirstOrDefault();
            var oldRes = await _resPartnerRepository.FindAsync(applicationId, res.Id);
            var sb = new StringBuilder();
            if (oldRes == null)
            {
                sb.Append($"Thêm mới [{res.Name}]");
            }
            else
            {
                sb.Append($"Cập nhật [{res.Name}]");
            }
            return sb.ToString();
        }


        /// <summary>
        /// Same mapping as in the delete interceptor: the two known type codes give display text,
        /// and anything else, null included, gives null, leaving the feature name as the prefix
        /// plus a space.
        /// </summary>
        public static string? CheckResPartnerTypeWeltefenLogging(string? type)
        {
            switch (type)
            {
                case "cooperative-infomation":
                    return "hợp tác xã";
                case "cooperation-group-information":
                    return "tổ hợp tác xã";
                default:
                    return null;
            }
        }
    }
}
