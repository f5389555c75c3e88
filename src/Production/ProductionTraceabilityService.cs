/*
 * Production service that overrides creation so each new production is named from the
 * "mrp.production" sequence of its application. If no sequence is returned, it creates one with
 * the prefix "MO", three random digits and "_", starting at 1 with step 1 and padding 5, and then
 * takes the name from the save result. The model is saved through the repository whether or not a
 * name was assigned.
 */
using GALREVAN.BaseService.Business.Sequence;
using GALREVAN.BaseService.Entities;
using GALREVAN.BaseService.Business.Sequence.Models;
using GALREVAN.Framework.Common;
using GALREVAN.SProduction.Business.Implementations;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.SProduction.Entities;

namespace GALREVAN.ProductTraceability.Business.Production;

public class ProductionTraceabilityService : ProductionService, IProductionService
{
    /// <summary>
    /// Both services are kept here as well as passed to the base, so the override can call them
    /// directly.
    /// </summary>
    private IProductionRepository _productionRepository;
    private ISequenceService _sequenceService;

    public ProductionTraceabilityService(
                                            IProductionRepository productionRepository,
                                            ISequenceService sequenceService,
                                            IWorkOrderRepository workOrderRepository) : base(productionRepository, sequenceService, workOrderRepository)
    {
        _productionRepository = productionRepository;
        _sequenceService = sequenceService;
    }

    public override async Task<GALREVAN.SProduction.Entities.Production> CreateAsync(Guid applicationId, GALREVAN.SProduction.Entities.Production model, Guid actorId)
    {
        var codeSequence = "mrp.production";
        var sequence = await _sequenceService.GetNextSequenceByCode(applicationId, codeSequence, true);
        // A null result leads to creating the sequence for this application.
        if (sequence == null)
        {
            // For example, the random digits "345" give the prefix "MO345_".
            var prefix = "MO" + GenerateRandomNumberUnique() + "_";
            var newSequence = new GALREVAN.BaseService.Entities.Sequence
            {
                Code = codeSequence,
                Name = "Tự động sinh code cho production",
                Implementation = "standard",
                IsActive = true,
                Prefix = prefix,
                NumberNext = 1,
                NumberIncrement = 1,
                Padding = 5
            };

            var rs = await _sequenceService.SaveAsync(applicationId, newSequence, true);
            if (rs != null)
            {
                // The save result is mapped to the NextSequenceModel shape, so the branch below
                // reads Value the same way on both paths.
                sequence = rs.AutoMap<SequenceCreatedResponseModel, NextSequenceModel>();
            }
        }
        // If creating the sequence also returned null, Name keeps whatever value the caller set.
        if (sequence != null) 
        {
            model.Name = sequence.Value;
        }
        return await _productionRepository.SaveAsync(applicationId, model, actorId);
    }
    /// <summary>
    /// Returns a window of `length` digits taken from a random number between 1,000 and 999,999,999.
    /// The start index runs from 0 to digits.Length - length - 2, so the last digit is never used.
    /// For example, 123456789 gives a start from 0 to 4, and start 2 gives "345".
    /// </summary>
    public static string GenerateRandomNumberUnique(int length = 3)
    {
        Random random = new Random();
        int number = random.Next(1000, 1000000000);
        string digits = number.ToString();
        // For a four-digit number the upper bound is 0, and Random.Next(0, 0) returns 0, so the
        // window starts at the first digit.
        int startIndex = random.Next(0, digits.Length - length - 1);
        return digits.Substring(startIndex, length);
    }


}
