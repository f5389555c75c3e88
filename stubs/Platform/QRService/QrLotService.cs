// Stand-in for the maker's GALREVAN.QRService module (not available here): QR lots (stamp issuance).
using GALREVAN.BaseService.Business.Sequence;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.DB;
using GALREVAN.QRService.DB;
using GALREVAN.QRService.Entities;
using GALREVAN.QRService.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.QRService.Business
{
    public interface IQrLotRepository
    {
        Task<QrLotEntity> SaveAsync(Guid applicationId, QrLotEntity entity, Guid actorId);
    }

    public class QrLotRepository : IQrLotRepository
    {
        private readonly QRServiceDbContext _db;

        public QrLotRepository(QRServiceDbContext db)
        {
            _db = db;
        }

        public async Task<QrLotEntity> SaveAsync(Guid applicationId, QrLotEntity entity, Guid actorId)
        {
            var existing = entity.Id == Guid.Empty ? null
                : await _db.QrLots.FirstOrDefaultAsync(x => x.Id == entity.Id && x.ApplicationId == applicationId);
            if (entity.Id == Guid.Empty) entity.Id = Guid.NewGuid();
            entity.ApplicationId = applicationId;
            return await _db.UpsertAsync(existing, entity, actorId);
        }
    }

    public class QrLotService
    {
        /// <summary>Sequence that numbers the stamps; created on first publish when missing.</summary>
        public const string StampSequenceCode = "stamp-issuance";

        protected IQrLotRepository QrLotRepository { get; }
        protected ISequenceService SequenceService { get; }
        protected IQRCodeService QRCodeService { get; }

        public QrLotService(IQrLotRepository qrLotRepository, ISequenceService sequenceService, IQRCodeService qRCodeService, IWebHostEnvironment environment)
        {
            QrLotRepository = qrLotRepository;
            SequenceService = sequenceService;
            QRCodeService = qRCodeService;
        }

        /// <summary>Issues Quantity stamp codes from the "stamp-issuance" sequence, saves the lot row and one
        /// inactive QR record (with its PNG) per code, whose content follows GenerateQRConfigs.</summary>
        public virtual async Task<QrLotEntity> PublishQrLot(Guid applicationId, QrLotPublishModel qrLotPublishModel, RequestUser actor)
        {
            var codes = new List<string>();
            for (var i = 0; i < qrLotPublishModel.Quantity; i++)
            {
                codes.Add(await NextStampCodeAsync(applicationId));
            }

            var configs = qrLotPublishModel.GenerateQRConfigs;
            var lot = await QrLotRepository.SaveAsync(applicationId, new QrLotEntity
            {
                Name = qrLotPublishModel.Name ?? $"{codes[0]} - {codes[^1]}",
                Description = qrLotPublishModel.Description,
                Quantity = codes.Count,
                SerialStart = codes[0],
                SerialEnd = codes[^1],
                ContentType = (configs?.ContentType ?? BreaderQrData.QRContentType.Code).ToString(),
                BaseUrl = configs?.BaseUrl
            }, actor.UserId);

            foreach (var code in codes)
            {
                await QRCodeService.SaveAsync(applicationId, new QREntity
                {
                    QrLotId = lot.Id,
                    Name = code,
                    Code = code,
                    Content = BreaderQrData.BuildContent(configs, code),
                    IsActive = false
                }, actor.UserId);
            }
            return lot;
        }

        private async Task<string> NextStampCodeAsync(Guid applicationId)
        {
            var next = await SequenceService.GetNextSequenceByCode(applicationId, StampSequenceCode, true);
            if (next == null)
            {
                var created = await SequenceService.SaveAsync(applicationId, new GALREVAN.BaseService.Entities.Sequence
                {
                    Code = StampSequenceCode,
                    Name = "Stamp issuance",
                    Implementation = "standard",
                    IsActive = true,
                    Prefix = "QR" + Letters(await SequenceService.CountAsync(StampSequenceCode)),
                    NumberNext = 1,
                    NumberIncrement = 1,
                    Padding = 8
                }, true);
                return created?.Value ?? throw new InvalidOperationException("StampSequenceNotFound");
            }
            return next.Value ?? throw new InvalidOperationException("StampSequenceNotFound");
        }

        /// <summary>"" for the first application's stamp sequence, then A..Z, AA..: letters only, so the digits after
        /// a prefix never run into another prefix and every stamp code is unique across applications.</summary>
        private static string Letters(int n) => n == 0 ? "" : Letters((n - 1) / 26) + (char)('A' + (n - 1) % 26);
    }
}
