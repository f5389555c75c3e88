// Stand-in for the maker's GALREVAN.BaseService module (not available here).
using GALREVAN.BaseService.Business.Sequence.Models;
using GALREVAN.BaseService.DB;
using GALREVAN.Framework.Common.Exceptions;
using Microsoft.EntityFrameworkCore;
using SequenceEntity = GALREVAN.BaseService.Entities.Sequence;

namespace GALREVAN.BaseService.Business.Sequence.Models
{
    public class NextSequenceModel
    {
        public string? Code { get; set; }
        public long Number { get; set; }
        public string? Value { get; set; }
    }

    public class SequenceCreatedResponseModel
    {
        public Guid Id { get; set; }
        public string? Code { get; set; }
        public string? Prefix { get; set; }
        public long NumberNext { get; set; }
        public long Number { get; set; }
        public string? Value { get; set; }
    }
}

namespace GALREVAN.BaseService.Business.Sequence
{
    /// <summary>Named number sequences per application: value = Prefix + number padded to Padding digits.</summary>
    public interface ISequenceService
    {
        Task<SequenceEntity?> FindAsync(Guid applicationId, string code);

        /// <summary>Next value of an active sequence (null when missing); <paramref name="increase"/> consumes it.</summary>
        Task<NextSequenceModel?> GetNextSequenceByCode(Guid applicationId, string code, bool increase = true);

        /// <summary>Takes <paramref name="count"/> consecutive values at once (empty when the sequence is missing).</summary>
        Task<List<NextSequenceModel>> GetNextSequencesByCode(Guid applicationId, string code, int count);

        /// <summary>Creates or updates the sequence (by Code); <paramref name="takeNextValue"/> also issues its next value.</summary>
        Task<SequenceCreatedResponseModel?> SaveAsync(Guid applicationId, SequenceEntity model, bool takeNextValue = false);
    }

    public class SequenceService : ISequenceService
    {
        private readonly BaseServiceDbContext _db;

        public SequenceService(BaseServiceDbContext db) => _db = db;

        public async Task<SequenceEntity?> FindAsync(Guid applicationId, string code)
            => await _db.Sequences.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Code == code);

        public async Task<NextSequenceModel?> GetNextSequenceByCode(Guid applicationId, string code, bool increase = true)
        {
            if (!increase)
            {
                var seq = await FindAsync(applicationId, code);
                return seq is { IsActive: true } ? Format(seq, seq.NumberNext) : null;
            }
            return (await TakeAsync(applicationId, code, 1)).FirstOrDefault();
        }

        public Task<List<NextSequenceModel>> GetNextSequencesByCode(Guid applicationId, string code, int count)
            => TakeAsync(applicationId, code, count);

        public async Task<SequenceCreatedResponseModel?> SaveAsync(Guid applicationId, SequenceEntity model, bool takeNextValue = false)
        {
            if (string.IsNullOrWhiteSpace(model.Code)) throw new BusinessException("SequenceCodeRequired");
            var existing = await _db.Sequences.FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Code == model.Code);
            if (existing == null)
            {
                existing = new SequenceEntity { Id = model.Id == Guid.Empty ? Guid.NewGuid() : model.Id, ApplicationId = applicationId, Code = model.Code };
                _db.Sequences.Add(existing);
            }
            existing.Name = model.Name;
            existing.Implementation = model.Implementation;
            existing.IsActive = model.IsActive;
            existing.Prefix = model.Prefix ?? "";
            existing.NumberNext = model.NumberNext;
            existing.NumberIncrement = model.NumberIncrement <= 0 ? 1 : model.NumberIncrement;
            existing.Padding = model.Padding;
            await _db.SaveChangesAsync();
            _db.Entry(existing).State = EntityState.Detached;

            var response = new SequenceCreatedResponseModel { Id = existing.Id, Code = existing.Code, Prefix = existing.Prefix, NumberNext = existing.NumberNext };
            if (takeNextValue)
            {
                var next = (await TakeAsync(applicationId, existing.Code, 1)).FirstOrDefault();
                if (next == null) return null;
                response.Number = next.Number;
                response.Value = next.Value;
                response.NumberNext = next.Number + existing.NumberIncrement;
            }
            return response;
        }

        private async Task<List<NextSequenceModel>> TakeAsync(Guid applicationId, string code, int count)
        {
            if (count <= 0) return new List<NextSequenceModel>();
            await using var tx = await _db.Database.BeginTransactionAsync();
            var updated = await _db.Sequences
                .Where(x => x.ApplicationId == applicationId && x.Code == code && x.IsActive)
                .ExecuteUpdateAsync(s => s.SetProperty(x => x.NumberNext, x => x.NumberNext + (long)x.NumberIncrement * count));
            if (updated == 0) return new List<NextSequenceModel>();
            var seq = await FindAsync(applicationId, code);
            await tx.CommitAsync();
            var first = seq!.NumberNext - (long)seq.NumberIncrement * count;
            return Enumerable.Range(0, count).Select(i => Format(seq, first + (long)seq.NumberIncrement * i)).ToList();
        }

        private static NextSequenceModel Format(SequenceEntity seq, long number)
            => new() { Code = seq.Code, Number = number, Value = seq.Prefix + number.ToString("D" + Math.Max(seq.Padding, 1)) };
    }
}
