// Stand-in for the maker's GALREVAN.BaseService module (not available here).
using GALREVAN.BaseService.Business.Sequence.Models;
using GALREVAN.BaseService.DB;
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

    /// <summary>A saved sequence: its code and, when its next value was taken, that value.</summary>
    public class SequenceCreatedResponseModel : NextSequenceModel
    {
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

        /// <summary>Creates or updates the sequence (by Code); <paramref name="takeNextValue"/> also issues its next value.</summary>
        Task<SequenceCreatedResponseModel?> SaveAsync(Guid applicationId, SequenceEntity model, bool takeNextValue = false);

        /// <summary>How many applications hold a sequence with this code.</summary>
        Task<int> CountAsync(string code);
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
            return await TakeAsync(applicationId, code);
        }

        public async Task<SequenceCreatedResponseModel?> SaveAsync(Guid applicationId, SequenceEntity model, bool takeNextValue = false)
        {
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

            if (!takeNextValue) return new SequenceCreatedResponseModel { Code = existing.Code };
            var next = await TakeAsync(applicationId, existing.Code);
            return next == null ? null : new SequenceCreatedResponseModel { Code = next.Code, Number = next.Number, Value = next.Value };
        }

        public Task<int> CountAsync(string code) => _db.Sequences.CountAsync(x => x.Code == code);

        /// <summary>Consumes the next value of an active sequence; null when there is none.</summary>
        private async Task<NextSequenceModel?> TakeAsync(Guid applicationId, string code)
        {
            await using var tx = await _db.Database.BeginTransactionAsync();
            var updated = await _db.Sequences
                .Where(x => x.ApplicationId == applicationId && x.Code == code && x.IsActive)
                .ExecuteUpdateAsync(s => s.SetProperty(x => x.NumberNext, x => x.NumberNext + x.NumberIncrement));
            if (updated == 0) return null;
            var seq = await FindAsync(applicationId, code);
            await tx.CommitAsync();
            return Format(seq!, seq!.NumberNext - seq.NumberIncrement);
        }

        private static NextSequenceModel Format(SequenceEntity seq, long number)
            => new() { Code = seq.Code, Number = number, Value = seq.Prefix + number.ToString("D" + Math.Max(seq.Padding, 1)) };
    }
}
