/*
 * Reads and writes execution-work diary entries through the blockchain service, turning filters
 * into serialized query JSON and turning models into transaction arguments. Each list query builds
 * an AND of condition objects: an application ID condition, optional production and product ID
 * matches, and an optional case-insensitive OR over name patterns. The query is serialized with
 * camelCase names into a one-element string list. GetAsync returns null on any failure, and
 * SaveAsync and DeleteAsync use it both to find an existing entry and to build their return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using GALREVAN.ProductTraceability.Business.Constants.ApplicationRoot;
using GALREVAN.ProductTraceability.Business.Interceptors.ExecutionWork;
using GALREVAN.ProductTraceability.Business.Enums;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business
{
    public class ExecutionWorkService : IExecutionWorkService
    {
        private readonly IBlockchainService _blockchainAPIService;
        /// <summary>
        /// Supplies ApplicationIdRoot, the application under which GetAllAppAsync sends its
        /// cross-application query.
        /// </summary>
        private readonly ApplicationRoot _applicationRoot;
        /// <summary>
        /// SaveAsync awaits each before-save interceptor in turn, in enumeration order, before
        /// anything is written.
        /// </summary>
        private readonly IEnumerable<IExecutionWorkBeforeSavedInterceptor> _executionWorkBeforeSavedInterceptor;
        /// <summary>
        /// SaveAsync awaits each after-save interceptor in turn, only once the edit or insert call
        /// has completed.
        /// </summary>
        private readonly IEnumerable<IExecutionWorkAfterSavedInterceptor> _executionWorkAfterSavedInterceptors;

        public ExecutionWorkService(
            IBlockchainService blockchainAPIService,
            ApplicationRoot applicationRoot,
            IEnumerable<IExecutionWorkBeforeSavedInterceptor> executionWorkBeforeSavedInterceptor,
            IEnumerable<IExecutionWorkAfterSavedInterceptor> executionWorkAfterSavedInterceptors)
        {
            _blockchainAPIService = blockchainAPIService;
            _applicationRoot = applicationRoot;
            _executionWorkBeforeSavedInterceptor = executionWorkBeforeSavedInterceptor;
            _executionWorkAfterSavedInterceptors = executionWorkAfterSavedInterceptors;
        }

        /// <summary>
        /// Returns one page of list rows for a single application; pass the returned Bookmark back
        /// as queryModel.BookMark to get the next page.
        /// </summary>
        public async Task<ExecutionWorkListResponseModel> GetAllAsync(Guid applicationId, ExecutionWorkQueryModel queryModel)
        {
            var response = new ExecutionWorkListResponseModel();

            // Only these info paths are requested, and each row is read into
            // ExecutionWorkListFieldsModel rather than the full model.
            List<string> fields = new()
            {
                "info.executionWorkId",
                "info.executionWorkName",
                "info.executionDate",
                "info.productId",
                "info.productionId",
                "info.productName",
                "info.productionName",
                "info.executionEnterpriseId",
                "info.executionEnterpriseName",
                "info.executionTeams",
                "info.workDescription",
                "info.applicationId",
            };

            QueryCustomAndCondition<object> queryAndCondition = new();

            ApplicationIdQueryCustomModel applicationIdRange = new();

            ExecutionWorkProductIdQueryCustomModel productIdQuery = new();
            ExecutionWorkProductionIdQueryCustomModel productionIdQuery = new();
            // The application ID condition is the first condition and is always present, so
            // results never span applications.
            applicationIdRange.ApplicationId = new QueryCustomEqualCondition<Guid>() { EqualCondition = applicationId };
            List<object> queries = new() { applicationIdRange };

            // Guid.Empty means no filter, so the condition is left out rather than matched against
            // an empty ID.
            if (queryModel.ProductionId != Guid.Empty)
            {
                productionIdQuery.ProductionId = new QueryCustomEqualCondition<Guid>() { EqualCondition = queryModel.ProductionId };
                queries.Add(productionIdQuery);
            }

            if (queryModel.ProductId != Guid.Empty)
            {
                productIdQuery.ProductId = new QueryCustomEqualCondition<Guid>() { EqualCondition = queryModel.ProductId };
                queries.Add(productIdQuery);
            }

            // A null or empty list skips the name filter. For example, ["pump", "Valve"] becomes
            // the patterns "(?i)pump" and "(?i)Valve" in an OR under executionWorkName, so a work
            // matches if either pattern matches, ignoring case.
            if (queryModel.ListTextSearch != null && queryModel.ListTextSearch.Any())
            {
                List<QueryCustomRegexCondition> orConditions = queryModel.ListTextSearch.Select(ts => new QueryCustomRegexCondition() { RegexCondition = "(?i)" + ts }).ToList();

                QueryCustomOrCondition<QueryCustomRegexCondition> or = new() { OrConditions = orConditions };
                ExecutionWorkQueryCustomModel executionWork = new() { ExecutionWorkName = or };

                queries.Add(executionWork);
            }

            // All collected conditions are joined by AND, so every filter that is present must
            // hold.
            queryAndCondition.AndConditions = queries;

            var request = new List<string>
            {
                JsonSerializer.Serialize(new QueryArgsModel<QueryCustomAndCondition<object>>
                {
                    Type = (int)DiaryTypeEnum.NhatKyThucHienCongViec,
                    PageSize = queryModel.PageSize.GetValueOrDefault(20),
                    Fields = fields,
                    Bookmark = queryModel.BookMark,
                    QueryCustom = new() { queryAndCondition }
                }, new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                }),
            };

            // Bookmark, count and rows are copied straight from Result; no further filtering or
            // mapping happens here.
            var apiResponse = await _blockchainAPIService.GetListDataAsync<ExecutionWorkListFieldsModel>(applicationId, request);
            response.Bookmark = apiResponse.Result.Bookmark;
            response.FetchedRecordsCount = apiResponse.Result.FetchedRecordsCount;
            response.Data = apiResponse.Result.Data;

            return response;
        }

        /// <summary>
        /// Does the same as GetAllAsync except in two places: the application filter is an "in" set
        /// of IDs instead of a single match, and the request is sent under the root application.
        /// </summary>
        public async Task<ExecutionWorkListResponseModel> GetAllAppAsync(IEnumerable<Guid> applicationIds, ExecutionWorkQueryModel queryModel)
        {
            var response = new ExecutionWorkListResponseModel();

            List<string> fields = new()
            {
                "info.executionWorkId",
                "info.executionWorkName",
                "info.executionDate",
                "info.productId",
                "info.productionId",
                "info.productName",
                "info.productionName",
                "info.executionEnterpriseId",
                "info.executionEnterpriseName",
                "info.executionTeams",
                "info.workDescription",
                "info.applicationId",
            };

            QueryCustomAndCondition<object> queryAndCondition = new();


            ExecutionWorkProductIdQueryCustomModel productIdQuery = new();
            ExecutionWorkProductionIdQueryCustomModel productionIdQuery = new();
            List<object> queries = new();

            // applicationIds is enumerated once here into the list placed under
            // info.applicationId.in.
            var applicationIdRange = new ApplicationIdsQueryCustomModel()
            {
                Info = new Info()
                {
                    ApplicationId = new ApplicationIdCustom() { In = applicationIds.ToList() }
                }
            };
            queries.Add(applicationIdRange);

            if (queryModel.ProductionId != Guid.Empty)
            {
                productionIdQuery.ProductionId = new QueryCustomEqualCondition<Guid>() { EqualCondition = queryModel.ProductionId };
                queries.Add(productionIdQuery);
            }

            if (queryModel.ProductId != Guid.Empty)
            {
                productIdQuery.ProductId = new QueryCustomEqualCondition<Guid>() { EqualCondition = queryModel.ProductId };
                queries.Add(productIdQuery);
            }

            if (queryModel.ListTextSearch != null && queryModel.ListTextSearch.Any())
            {
                List<QueryCustomRegexCondition> orConditions = queryModel.ListTextSearch.Select(ts => new QueryCustomRegexCondition() { RegexCondition = "(?i)" + ts }).ToList();

                QueryCustomOrCondition<QueryCustomRegexCondition> or = new() { OrConditions = orConditions };
                ExecutionWorkQueryCustomModel executionWork = new() { ExecutionWorkName = or };

                queries.Add(executionWork);
            }

            queryAndCondition.AndConditions = queries;

            var request = new List<string>
            {
                JsonSerializer.Serialize(new QueryArgsModel<QueryCustomAndCondition<object>>
                {
                    Type = (int)DiaryTypeEnum.NhatKyThucHienCongViec,
                    Fields = fields,
                    PageSize = queryModel.PageSize.GetValueOrDefault(20),
                    Bookmark = queryModel.BookMark,
                    QueryCustom = new() { queryAndCondition }
                }, new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                }),
            };

            // The root application ID is passed here, not any of the filtered IDs.
            var apiResponse = await _blockchainAPIService.GetListDataAsync<ExecutionWorkListFieldsModel>(_applicationRoot.ApplicationIdRoot, request);
            response.Bookmark = apiResponse.Result.Bookmark;
            response.FetchedRecordsCount = apiResponse.Result.FetchedRecordsCount;
            response.Data = apiResponse.Result.Data;

            return response;

        }

        /// <summary>
        /// Returns entries of one product whose ExecutionDateStart is at or after
        /// executionDateStart and whose ExecutionDateFinish is at or before executionDateFinish. An
        /// entry therefore has to lie wholly inside the window, and one that starts before it or
        /// ends after it is left out.
        /// </summary>
        public async Task<List<ExecutionWorkResponseModel>> GetByProductIdAndExecutionDateAsync(Guid applicationId, Guid productId, DateTime executionDateStart, DateTime executionDateFinish)
        {
            QueryCustomAndCondition<object> queryAndCondition = new();
            ApplicationIdQueryCustomModel applicationIdRange = new();
            ExecutionWorkProductIdQueryCustomModel productIdQuery = new();
            ExecutionWorkExecutionDateStartQueryCustomModel ExecutionDateStartQuery = new();
            ExecutionWorkExecutionDateFinishQueryCustomModel ExecutionDateFinishQuery = new();

            applicationIdRange.ApplicationId = new QueryCustomEqualCondition<Guid>() { EqualCondition = applicationId };
            List<object> queries = new() { applicationIdRange };

            productIdQuery.ProductId = new QueryCustomEqualCondition<Guid>() { EqualCondition = productId };
            queries.Add(productIdQuery);

            ExecutionDateStartQuery.ExecutionDateStart = new QueryCustomGreaterThanOrEqualCondition<DateTime>() { GreaterThanOrEqualCondition = executionDateStart };
            queries.Add(ExecutionDateStartQuery);

            ExecutionDateFinishQuery.ExecutionDateFinish = new QueryCustomLessThanOrEqualCondition<DateTime>() { LessThanOrEqualCondition = executionDateFinish };
            queries.Add(ExecutionDateFinishQuery);

            queryAndCondition.AndConditions = queries;

            // One request with page size 999 and an empty bookmark fetches only the first page, so
            // at most 999 matches come back. Unlike the list methods, it gives no field list and
            // reads each result as ExecutionWorkModel.
            var request = new List<string>
            {
                JsonSerializer.Serialize(new QueryArgsModel<QueryCustomAndCondition<object>>
                {
                    Type = (int)DiaryTypeEnum.NhatKyThucHienCongViec,
                    PageSize = 999,
                    Fields = new(),
                    Bookmark = "",
                    QueryCustom = new() { queryAndCondition }
                }, new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                }),
            };

            // Only each result's Info is carried into the response models.
            var executionList = (await _blockchainAPIService.GetListDataAsync<ExecutionWorkModel>(applicationId, request)).Result.Data.ToList();
            List<ExecutionWorkResponseModel> response = new();

            foreach (var execution in executionList)
            {
                response.Add(new()
                {
                    Info = execution.Info
                });
            }

            return response;
        }

        /// <summary>
        /// Any exception from the lookup, whether for a missing entry or a failed call, yields
        /// null. SaveAsync treats that null as "not stored yet".
        /// </summary>
        public async Task<ExecutionWorkResponseModel> GetAsync(Guid applicationId, Guid executionWorkId)
        {
            try
            {
                var item = await _blockchainAPIService.GetDataAsync<ExecutionWorkModel>(applicationId, executionWorkId);
                return new ExecutionWorkResponseModel
                {
                    Info = item.Result.Data.Info
                };
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Stamps and stores the model, then runs interceptors around the write and returns the
        /// entry as read back afterwards.
        /// </summary>
        public async Task<ExecutionWorkResponseModel> SaveAsync(Guid applicationId, ExecutionWorkModel model, Guid actorId)
        {
            // An empty ID is replaced with a fresh one, which then serves as the transaction Id
            // and as the key for the existence lookup below.
            if (model.ExecutionWorkId == Guid.Empty)
            {
                model.ExecutionWorkId = Guid.NewGuid();
            }

            // Both tracking stamps are set from the actor here; an edit of an existing entry then
            // gets back the stored creation stamp below.
            model.CreateTracking(actorId);
            model.UpdateTracking(actorId);
            // Whatever application ID the model carried is overwritten with the one the call
            // targets.
            model.ApplicationId = applicationId;

            // Only the model's own product is linked; the product entity, packaging lot and
            // delivery order lists are sent empty.
            TransactionsArgsModel<ExecutionWorkModel> args = new()
            {
                Id = model.ExecutionWorkId,
                Type = (int)DiaryTypeEnum.NhatKyThucHienCongViec,
                ProductIds = new() { model.ProductId },
                ProductEntityIds = new(),
                PackagingLotIds = new(),
                DeliveryOrderIds = new(),
                Info = model
            };

            // This lookup does three jobs: it decides between edit and insert, it supplies the
            // stored creation stamp, and it gives interceptors the prior state.
            var exist = await GetAsync(applicationId, model.ExecutionWorkId);
            if (exist?.Info != null)
            {
                // Keeps the original creator and creation date on edit, undoing the creation stamp
                // set from actorId above.
                model.CreatedByUserId = exist.Info.CreatedByUserId;
                model.CreatedOnDate = exist.Info.CreatedOnDate;
            }
            if (_executionWorkBeforeSavedInterceptor.Any())
            {
                // Interceptors receive the stored Info (null for a new entry) and the outgoing
                // model. An exception from any of them ends the save before the write.
                foreach (var executionWorkBeforeSavedEvent in _executionWorkBeforeSavedInterceptor)
                {
                    await executionWorkBeforeSavedEvent.Intercept(applicationId, exist?.Info, model, new Framework.Business.RequestUser() { UserId = actorId, ApplicationId = applicationId });
                }
            }

            // Edit is chosen only when a stored entry with Info was found; a null from GetAsync,
            // including one caused by a failed read, leads to an insert.
            if (exist != null && exist.Info != null)
            {
                await _blockchainAPIService.EditAsync(applicationId, new[] { args }, actorId);
            }
            else
            {
                await _blockchainAPIService.SaveDataAsync(applicationId, new[] { args }, actorId);
            }

            if (_executionWorkAfterSavedInterceptors.Any())
            {
                foreach (var executionWorkAfterSavedEvent in _executionWorkAfterSavedInterceptors)
                {
                    // After-save interceptors see the same prior Info that was read before the
                    // write, not the state just stored.
                    await executionWorkAfterSavedEvent.Intercept(applicationId, exist?.Info, model, new Framework.Business.RequestUser() { UserId = actorId, ApplicationId = applicationId });
                }
            }

            // The result is re-read from storage, so it can be null if that read fails even though
            // the write went through.
            return await GetAsync(applicationId, model.ExecutionWorkId);
        }

        /// <summary>
        /// Returns the first page (up to 999) of an application's entries. A production ID of
        /// Guid.Empty drops the production filter, so every entry of the application can be
        /// returned.
        /// </summary>
        public async Task<List<ExecutionWorkResponseModel>> GetByProductionIdAndExecutionAsync(Guid applicationId, Guid productionId)
        {
            var queryAndCondition = new QueryCustomAndCondition<object>();

            var applicationIdRange = new ApplicationIdQueryCustomModel();
            var productionIdQuery = new ExecutionWorkProductionIdQueryCustomModel();

            applicationIdRange.ApplicationId = new QueryCustomEqualCondition<Guid>() { EqualCondition = applicationId };
            List<object> queries = new() { applicationIdRange };

            if (productionId != Guid.Empty)
            {
                productionIdQuery.ProductionId = new QueryCustomEqualCondition<Guid>() { EqualCondition = productionId };
                queries.Add(productionIdQuery);
            }
            queryAndCondition.AndConditions = queries;

            var request = new List<string>
            {
                JsonSerializer.Serialize(new QueryArgsModel<QueryCustomAndCondition<object>>
                {
                    Type = (int)DiaryTypeEnum.NhatKyThucHienCongViec,
                    PageSize = 999,
                    Fields = new(),
                    Bookmark = "",
                    QueryCustom = new() { queryAndCondition }
                }, new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                }),
            };

            // As in the date-range lookup, each result is read as ExecutionWorkModel and only its
            // Info is returned.
            var executionList = (await _blockchainAPIService.GetListDataAsync<ExecutionWorkModel>(applicationId, request)).Result.Data.ToList();
            List<ExecutionWorkResponseModel> response = new();

            foreach (var execution in executionList)
            {
                response.Add(new()
                {
                    Info = execution.Info
                });
            }
            return response;
        }

        /// <summary>
        /// The entry is read before deletion so it can be returned. If that read fails the result
        /// is null, but the delete is still sent.
        /// </summary>
        public async Task<ExecutionWorkResponseModel> DeleteAsync(Guid applicationId, Guid id)
        {
            var res = await GetAsync(applicationId, id);
            await _blockchainAPIService.DeleteAsync(applicationId, new Guid[] { id });

            return res;
        }
    }
}
