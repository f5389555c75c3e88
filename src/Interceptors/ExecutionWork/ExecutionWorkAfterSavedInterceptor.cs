/*
 * After an execution work is saved, marks its step in the production's "InfoGraphisc" metadata as
 * active and saves the production. The field's JSON is read into RoutingWorkcenterExtendModel
 * items. The first item whose Name equals ExecutionWorkName gets IsActive set to true, and the
 * list is written back into the same field before EditAsync stores the production. A missing
 * production, field or usable list ends the call without saving.
 */
using Newtonsoft.Json;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.SProduction.Entities;

namespace GALREVAN.ProductTraceability.Business.Interceptors.ExecutionWork
{
    public class ExecutionWorkAfterSavedInterceptor : IExecutionWorkAfterSavedInterceptor
    {
        private readonly IProductionService _productionService;
        public int Order { get; set; } = 1;
        public ExecutionWorkAfterSavedInterceptor(IProductionService productionService)
        {
            _productionService = productionService;
        }
        public async Task Intercept(Guid applicationId, ExecutionWorkModel oldExecutionWork, ExecutionWorkModel updatedExecutionWork, RequestUser actor)
        {
            var production = await _productionService.FindAsync(applicationId, updatedExecutionWork.ProductionId);
            // Used only when writing the list back, so the stored JSON is rewritten with camelCase
            // names and indentation whatever its earlier form.
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
                Formatting = Newtonsoft.Json.Formatting.Indented // Tùy chọn định dạng JSON
            };
            if (production != null && production.MetadataContentObjs.Any())
            {
                var jsonInfoGraphisc = production.MetadataContentObjs
                                    ?.FirstOrDefault(m => m.FieldName == "InfoGraphisc")?.FieldValues;
                var listInfoGraphisc = jsonInfoGraphisc != null ? JsonConvert.DeserializeObject<
                    List<RoutingWorkcenterExtendModel>>(jsonInfoGraphisc) : null;

                // True for a null list, an empty list (TrueForAll on no items returns true) or
                // all-null items, so "[]" or "[null]" skip the save.
                var isNull = listInfoGraphisc?.TrueForAll(item => item == null) ?? true;

                if (listInfoGraphisc != null && !isNull)
                {
                    // Matching is by name and exact case; null entries are skipped, and if no step
                    // matches, no step is marked.
                    listInfoGraphisc.FirstOrDefault(x => x?.Name == updatedExecutionWork.ExecutionWorkName)?.IsActive = true;
                    // Finds the same first "InfoGraphisc" entry again; it is non-null here because
                    // its value produced the list.
                    var jsonField = (production
                                         ?.MetadataContentObjs
                                         ?.FirstOrDefault(m => m.FieldName == "InfoGraphisc"));
                    if (jsonField != null)
                    {
                        jsonField.FieldValues = JsonConvert.SerializeObject(listInfoGraphisc, settings);
                    }

                    // Runs even when no step matched. Flags are only ever set to true here, so
                    // earlier marks carry over across saves.
                    await _productionService.EditAsync(applicationId, production, actor.UserId);
                }
            }
        }
    }

}
