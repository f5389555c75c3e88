// Stand-in for the maker's GALREVAN.QRService module (not available here): QR stamps with real PNG images.
using GALREVAN.Framework.Common;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.Framework.Entities;
using GALREVAN.QRService.DB;
using GALREVAN.QRService.Entities;
using GALREVAN.QRService.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using QRCoder;

namespace GALREVAN.QRService.Business
{
    public interface IQRCodeService
    {
        /// <summary>Inserts a QR record and writes its PNG image; a code already used in the application is rejected.</summary>
        Task<QREntity> SaveAsync(Guid applicationId, QREntity model, Guid actorId, bool isOverwrite = false);
        Task<QREntity?> FindByCodeAsync(Guid applicationId, string code);
        Task<Pagination<QREntity>> GetAllAsync(Guid applicationId, QRCodeQueryModel queryModel);
        /// <summary>Stores the related objects on each stamp and activates it.</summary>
        Task<List<QREntity>> RelateObjectToQrCode(Guid applicationId, List<QREntity> qrEntities, List<RelatedObj> relatedObjs, Guid actorId);
    }

    public class QRCodeService : IQRCodeService
    {
        private readonly QRServiceDbContext _db;
        private readonly IConfiguration _configuration;

        public QRCodeService(QRServiceDbContext db, IConfiguration configuration)
        {
            _db = db;
            _configuration = configuration;
        }

        public async Task<QREntity> SaveAsync(Guid applicationId, QREntity model, Guid actorId, bool isOverwrite = false)
        {
            if (await _db.QREntities.AnyAsync(x => x.ApplicationId == applicationId && x.Code == model.Code))
            {
                throw new ArgumentException("QRCodeExisted");
            }
            model.Id = Guid.NewGuid();
            model.ApplicationId = applicationId;
            model.CreateTracking(actorId);
            _db.QREntities.Add(model);
            model.ImageUrl = await WriteImageAsync(model);
            await _db.SaveChangesAsync();
            return model;
        }

        public async Task<QREntity?> FindByCodeAsync(Guid applicationId, string code)
        {
            return await _db.QREntities.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Code == code);
        }

        public async Task<Pagination<QREntity>> GetAllAsync(Guid applicationId, QRCodeQueryModel queryModel)
        {
            var query = _db.QREntities.AsNoTracking().Where(x => x.ApplicationId == applicationId);
            if (queryModel.ListCodes != null)
            {
                var codes = queryModel.ListCodes;
                query = query.Where(x => codes.Contains(x.Code));
            }
            if (queryModel.IsActive.HasValue)
            {
                var isActive = queryModel.IsActive.Value;
                query = query.Where(x => x.IsActive == isActive);
            }
            return await query.GetPagedAsync(queryModel, "+Code");
        }

        public async Task<List<QREntity>> RelateObjectToQrCode(Guid applicationId, List<QREntity> qrEntities, List<RelatedObj> relatedObjs, Guid actorId)
        {
            var ids = qrEntities.Select(x => x.Id).ToList();
            var stamps = await _db.QREntities.Where(x => x.ApplicationId == applicationId && ids.Contains(x.Id)).ToListAsync();
            var newTypes = relatedObjs.Select(r => r.ObjectType).ToHashSet();
            foreach (var stamp in stamps)
            {
                var kept = stamp.RelatedObjs?.Where(r => !newTypes.Contains(r.ObjectType)) ?? Enumerable.Empty<RelatedObj>();
                stamp.RelatedObjs = kept.Concat(relatedObjs).ToList();
                stamp.IsActive = true;
                stamp.UpdateTracking(actorId);
            }
            await _db.SaveChangesAsync();
            return stamps;
        }

        private async Task<string> WriteImageAsync(QREntity entity)
        {
            var folder = _configuration["QRServiceSettings:ImageFolder"];
            var baseUrl = _configuration["QRServiceSettings:ImageBaseUrl"];
            if (string.IsNullOrWhiteSpace(folder) || string.IsNullOrWhiteSpace(baseUrl))
            {
                throw new InvalidOperationException("QRServiceSettings:ImageFolder and QRServiceSettings:ImageBaseUrl must be set");
            }

            using var generator = new QRCodeGenerator();
            using var data = generator.CreateQrCode(string.IsNullOrEmpty(entity.Content) ? entity.Code : entity.Content, QRCodeGenerator.ECCLevel.Q);
            var png = new PngByteQRCode(data).GetGraphic(10);
            Directory.CreateDirectory(folder);
            var fileName = $"{entity.ApplicationId:N}_{entity.Id:N}.png";
            await File.WriteAllBytesAsync(Path.Combine(folder, fileName), png);
            return baseUrl.TrimEnd('/') + "/" + fileName;
        }
    }
}
