/*
 * After res partners are deleted, logs one delete event that describes only the first partner in
 * the batch. That partner's Type picks the text inserted into the feature name, and the event is
 * recorded under the actor as passed in and keyed by that partner's id.
 */
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseContact.Business.ResPartners.Interceptors;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;

namespace GALREVAN.ProductTraceability.Business.Interceptors.Respartner
{
    public class LoggingResPartnerAfterDeletedInterceptor : IRespartnerAfterDeletedInterceptor
    {
        private readonly ILoggingService _loggingService;
        private readonly IResPartnerRepository _resPartnerRepository;
        public int Order { get; } = 99;

        public LoggingResPartnerAfterDeletedInterceptor(ILoggingService loggingService, IResPartnerRepository resPartnerRepository)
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
            // Only the first partner is used; any other partners in the same call add nothing to
            // the log.
            var res = resPartners.FirstOrDefault();
            var dataType = CheckResPartnerTypeWeltefenLogging(res.Type);

            var loggingMsg = "Xóa [" + res!.Name + "]";

            var featureName = $"Quản lý {dataType}";
            // Logging
            await _loggingService.TrackEventAsync(applicationId, actor, featureName, ActionEvent.XoaDuLieu,
                nameof(ResPartnerEntity), res.Id.ToString(), loggingMsg);
        }


        /// <summary>
        /// Maps the two known type codes to their display text; any other value, null included,
        /// gives null, and interpolating null into the feature name leaves just the prefix and a
        /// trailing space.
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
