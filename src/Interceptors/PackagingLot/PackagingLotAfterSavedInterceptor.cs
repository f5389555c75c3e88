/*
 * After a packaging lot is saved, marks the step for the lot's work center in its production's
 * "InfoGraphisc" metadata as active and saves the production. It follows
 * ExecutionWorkAfterSavedInterceptor's path but matches a step by WorkCenterId against the lot's
 * "WorkCenterId" metadata value instead of by name. The list is written back into the same field
 * as indented camelCase JSON before EditAsync.
 */
using Newtonsoft.Json;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.Framework.Common.Exceptions;
using GALREVAN.ProductTraceability.Business.Interceptors.ExecutionWork;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.SProduction.Entities;

namespace GALREVAN.ProductTraceability.Business.Interceptors.PackagingLot
{
    internal class PackagingLotAfterSavedInterceptor : IPackagingLotAfterSavedInterceptor
    {
        private readonly IProductionService _productionService;
        public int Order { get; set; }
        public PackagingLotAfterSavedInterceptor(IProductionService productionService)
        {
            _productionService = productionService;
        }
        public async Task Intercept(Guid applicationId, PackagingLotModel oldPackagingLot, PackagingLotModel updatedPackagingLot, RequestUser actor)
        {
            var production = await _productionService.FindAsync(applicationId, updatedPackagingLot.ProductionId);
            // Used only for the write-back, so the stored JSON is rewritten with camelCase names
            // and indentation.
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
                Formatting = Newtonsoft.Json.Formatting.Indented // Tùy chọn định dạng JSON
            };
            if (production != null && production.MetadataContentObjs.Any())
            {
                var jsonInfoGraphisc = production.MetadataContentObjs
                                    ?.FirstOrDefault(m => m.FieldName == "InfoGraphisc")?.FieldValues;
                // A missing "InfoGraphisc" field or a null value leaves the list null, and nothing
                // is saved.
                var listInfoGraphisc = jsonInfoGraphisc != null ? JsonConvert.DeserializeObject<List<RoutingWorkcenterExtendModel>>(jsonInfoGraphisc) : null;

                // True for null, empty or all-null lists, since TrueForAll over no items returns
                // true; such lists skip the save.
                var isNull = listInfoGraphisc?.TrueForAll(item => item == null) ?? true;
                // Takes the first "WorkCenterId" field; if it is missing or its value is null,
                // workCenter is null and the production is not edited.
                var workCenter = updatedPackagingLot.MetadataObj.FirstOrDefault(m => m.FieldName == "WorkCenterId")?.FieldValues;
                // Inside this block Guid.Parse turns the work center text into a Guid. Text that
                // is not a Guid makes it throw before the production is saved.
                if (listInfoGraphisc != null && !isNull && workCenter != null)
                {
                    // Null entries are skipped; if no entry matches the work center, no step is
                    // marked.
                    listInfoGraphisc.FirstOrDefault(x => x?.WorkCenterId == Guid.Parse(workCenter))?.IsActive = true;
                    // Finds the same first "InfoGraphisc" entry again; it is non-null because its
                    // value produced the list.
                    var jsonField = (production
                                         ?.MetadataContentObjs
                                         ?.FirstOrDefault(m => m.FieldName == "InfoGraphisc"));
                    if (jsonField != null)
                    {
                        // IsActive is only ever set to true here, so marks from earlier lots
                        // remain in the rewritten JSON.
                        jsonField.FieldValues = JsonConvert.SerializeObject(listInfoGraphisc, settings);
                    }

                    // The production is saved only when a work center is given, so a lot without
                    // one leaves it untouched.
                    await _productionService.EditAsync(applicationId, production, actor.UserId);
                }
            }
        }
    }
}
