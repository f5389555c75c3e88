/*
 * Reads and writes inventory trade records through the injected blockchain service. Each list
 * query starts with an application-id equality filter and adds fixed or optional conditions to one
 * AND list. That list is wrapped in a query-args model tagged with the inventory-trade diary type,
 * serialized as camel-cased JSON and sent as a single string to GetListDataAsync. SaveAsync fills
 * in the id and tracking stamps, keeps the creation stamps of any stored record, submits one
 * transaction and reads the record back through GetAsync. CheckCodeIsAvailableAsync runs an
 * anchored, case-insensitive query to test whether a record code is unused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GALREVAN.ProductTraceability.Business.Enums;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business
{
    public class InventoryTradeService : IInventoryTradeService
    {
        /// <summary>
        /// Every method reads or writes through this service. It is set once in the constructor.
        /// </summary>
        private readonly IBlockchainService _blockchainAPIService;
        public InventoryTradeService(IBlockchainService blockchainAPIService)
        {
            _blockchainAPIService = blockchainAPIService;
        }

        /// <summary>
        /// Returns one page of trades, reduced to the listed fields, together with the bookmark for
        /// the next page. All supplied filters are ANDed together. For example, ListTextSearch
        /// ["ab", "c.d"] becomes an OR of the regexes "(?i)ab" and "(?i)c\.d" on the record code.
        /// These patterns are unanchored, so a stored code "XAB-01" matches "ab".
        /// </summary>
        public async Task<InventoryTradeListResponseModel> GetAllAsync(Guid applicationId, InventoryTradeQueryModel queryModel)
        {
            var res = new InventoryTradeListResponseModel();
            // Projection paths under info. InventoryTradeListFieldsModel is what these selected
            // fields are read into.
            var fields = new List<string>(){
                $"info.inventoryTradeId",
                $"info.executionWorkTypeEnum",
                $"info.executionWorkTypeName",
                $"info.recordCode",
                $"info.tradeDate",
                $"info.warehouseId",
                $"info.warehouseName",
            };

            var queryAnds = new QueryCustomAndCondition<object>();
            var queryCustoms = new List<object>()
            {
                new ApplicationIdQueryCustomModel() { ApplicationId = new QueryCustomEqualCondition<Guid> { EqualCondition = applicationId }},
            };

            // A null or empty search list adds no record-code filter. Regex.Escape makes the user
            // text match literally, and the (?i) prefix makes the match case-insensitive.
            if (queryModel.ListTextSearch != null && queryModel.ListTextSearch.Any())
            {
                var arrConditionRecordCode = queryModel.ListTextSearch.Select((ts) => new QueryCustomRegexCondition()
                {
                    RegexCondition = "(?i)" + Regex.Escape(ts)
                }).ToList();

                var conditionRecordCode = new QueryCustomOrCondition<QueryCustomRegexCondition>()
                {
                    OrConditions = arrConditionRecordCode
                };

                var query = new InventoryTradeRecordCodeQueryCustomModel<QueryCustomOrCondition<QueryCustomRegexCondition>>()
                {
                    RecordCode = conditionRecordCode
                };
                queryCustoms.Add(query);
            }

            // The filter is added whenever a value is present, so 0 still filters.
            if (queryModel.ExecutionWorkTypeEnum.HasValue)
            {
                var query = new InventoryTradeExecutionWorkTypeEnumQueryCustomModel()
                {
                    ExecutionWorkTypeEnum = new QueryCustomEqualCondition<int>() { EqualCondition = queryModel.ExecutionWorkTypeEnum.Value }
                };
                queryCustoms.Add(query);
            }

            // Guid.Empty means no warehouse filter, so the empty id can never be searched for.
            if (queryModel.WarehouseId != Guid.Empty)
            {
                var query = new InventoryTradeWarehouseIdQueryCustomModel()
                {
                    WarehouseId = new QueryCustomEqualCondition<Guid>() { EqualCondition = queryModel.WarehouseId }
                };
                queryCustoms.Add(query);
            }

            // Both date bounds are inclusive and either one can be given alone. Because they are
            // ANDed, a start later than the finish leaves no trade that satisfies both.
            if (queryModel.TradeDateStart.HasValue)
            {
                var query = new InventoryTradeTradeDateStartQueryCustomModel()
                {
                    TradeDateStart = new QueryCustomGreaterThanOrEqualCondition<DateTime>()
                    {
                        GreaterThanOrEqualCondition = queryModel.TradeDateStart.Value,
                    },
                };
                queryCustoms.Add(query);
            }

            if (queryModel.TradeDateFinish.HasValue)
            {
                var query = new InventoryTradeTradeDateFinishQueryCustomModel()
                {
                    TradeDateFinish = new QueryCustomLessThanOrEqualCondition<DateTime>()
                    {
                        LessThanOrEqualCondition = queryModel.TradeDateFinish.Value,
                    },
                };
                queryCustoms.Add(query);
            }

            queryAnds.AndConditions = queryCustoms;
            // The page size falls back to 20 when the caller gives none. The bookmark is passed
            // through unchanged to continue paging.
            var queryArgs = new List<string>(){
                JsonSerializer.Serialize<QueryArgsModel<QueryCustomAndCondition<object>>>(new QueryArgsModel<QueryCustomAndCondition<object>>(){
                    Type = (int)DiaryTypeEnum.NhatKyNhapXuat,
                    PageSize = queryModel.PageSize.GetValueOrDefault(20),
                    Fields = fields,
                    Bookmark = queryModel.BookMark,
                    QueryCustom = new List<QueryCustomAndCondition<object>>(){queryAnds}
                }, new JsonSerializerOptions(){
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                })
            };

            var response = await _blockchainAPIService.GetListDataAsync<InventoryTradeListFieldsModel>(applicationId, queryArgs);
            // Copies the paging state and data from the service result as they are.
            res.Bookmark = response.Result.Bookmark;
            res.FetchedRecordsCount = response.Result.FetchedRecordsCount;
            res.Data = response.Result.Data;
            return res;
        }

        /// <summary>
        /// Finds trades whose ProductEntityIds list contains the given id, using an In condition
        /// with one element. With PageSize 999 and an empty bookmark, only the first page is
        /// fetched, so any matches beyond 999 are not returned. Each result exposes only the
        /// record's Info.
        /// </summary>
        public async Task<List<InventoryTradeResponseModel>> GetByProductEntityIdAsync(Guid applicationId, Guid productEntityId)
        {
            var queryAnds = new QueryCustomAndCondition<object>();
            var queryCustoms = new List<object>()
            {
                new ApplicationIdQueryCustomModel() { ApplicationId = new QueryCustomEqualCondition<Guid> { EqualCondition = applicationId }},
                new ProductEntityIdsQueryCustomModel()
                {
                    ProductEntityIds = new QueryCustomInCondition<Guid>()
                    {
                        InConditions = new List<Guid>() { productEntityId },
                    },
                },
            };

            queryAnds.AndConditions = queryCustoms;
            var queryArgs = new List<string>(){
                JsonSerializer.Serialize<QueryArgsModel<QueryCustomAndCondition<object>>>(new QueryArgsModel<QueryCustomAndCondition<object>>(){
                    Type = (int)DiaryTypeEnum.NhatKyNhapXuat,
                    PageSize = 999,
                    Fields = new List<string>(),
                    Bookmark = "",
                    QueryCustom = new List<QueryCustomAndCondition<object>>(){queryAnds}
                }, new JsonSerializerOptions(){
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                })
            };

            var response = await _blockchainAPIService.GetListDataAsync<InventoryTradeModel>(applicationId, queryArgs);
            var lsResult = response.Result.Data.ToList();
            var res = new List<InventoryTradeResponseModel>();
            foreach (var item in lsResult)
            {
                res.Add(new InventoryTradeResponseModel
                {
                    Info = item.Info,
                });
            }
            return res;
        }

        /// <summary>
        /// Same shape as GetByProductEntityIdAsync, but it filters on the PackagingLotIds list that
        /// SaveAsync writes.
        /// </summary>
        public async Task<List<InventoryTradeResponseModel>> GetByPackagingLotIdAsync(Guid applicationId, Guid packagingLotId)
        {
            var queryAnds = new QueryCustomAndCondition<object>();
            var queryCustoms = new List<object>()
            {
                new ApplicationIdQueryCustomModel() { ApplicationId = new QueryCustomEqualCondition<Guid> { EqualCondition = applicationId }},
                new PackagingLotIdsQueryCustomModel()
                {
                    PackagingLotIds = new QueryCustomInCondition<Guid>()
                    {
                        InConditions = new List<Guid>() { packagingLotId },
                    },
                },
            };

            queryAnds.AndConditions = queryCustoms;
            var queryArgs = new List<string>(){
                JsonSerializer.Serialize<QueryArgsModel<QueryCustomAndCondition<object>>>(new QueryArgsModel<QueryCustomAndCondition<object>>(){
                    Type = (int)DiaryTypeEnum.NhatKyNhapXuat,
                    PageSize = 999,
                    Fields = new List<string>(),
                    Bookmark = "",
                    QueryCustom = new List<QueryCustomAndCondition<object>>(){queryAnds}
                }, new JsonSerializerOptions(){
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                })
            };

            var response = await _blockchainAPIService.GetListDataAsync<InventoryTradeModel>(applicationId, queryArgs);
            var lsResult = response.Result.Data.ToList();
            var res = new List<InventoryTradeResponseModel>();
            foreach (var item in lsResult)
            {
                res.Add(new InventoryTradeResponseModel
                {
                    Info = item.Info,
                });
            }
            return res;
        }

        /// <summary>
        /// Looks up a single trade directly by id with GetDataAsync rather than a list query, and
        /// wraps its Info.
        /// </summary>
        public async Task<InventoryTradeResponseModel> GetAsync(Guid applicationId, Guid inventoryTradeId)
        {
            var response = await _blockchainAPIService.GetDataAsync<InventoryTradeModel>(applicationId, inventoryTradeId);
            var result = response.Result.Data;
            var res = new InventoryTradeResponseModel()
            {
                Info = result.Info
            };

            return res;
        }

        public async Task<InventoryTradeResponseModel> SaveAsync(Guid applicationId, InventoryTradeModel model, Guid actorId)
        {
            // A new trade gets a fresh id. A caller-supplied id turns the call into an update if a
            // record with that id is already stored.
            if (model.InventoryTradeId == Guid.Empty)
            {
                model.InventoryTradeId = Guid.NewGuid();
            }

            // Both stamps are applied on every save. The lookup below then restores the creation
            // fields when the record already exists.
            model.CreateTracking(actorId);
            model.UpdateTracking(actorId);
            // An edit of a stored trade keeps its creation stamp.
            var exist = (await _blockchainAPIService.GetDataAsync<InventoryTradeModel>(applicationId, model.InventoryTradeId)).Result.Data?.Info;
            // exist is null when nothing is stored under this id, because of the ?. on Data. In
            // that case the new creation stamp stands.
            if (exist != null)
            {
                model.CreatedByUserId = exist.CreatedByUserId;
                model.CreatedOnDate = exist.CreatedOnDate;
            }
            // The application id passed in overrides any value already in the model.
            model.ApplicationId = applicationId;

            // These id lists use the same names the two lookup methods filter on. ProductIds and
            // PackagingLotIds hold one entry per trade product, and ProductEntityIds flattens
            // every detail line. No Distinct is applied, so duplicates are kept. For example, two
            // products with 3 and 2 details give 2 product ids, 5 entity ids and 2 lot ids.
            var requestData = new TransactionsArgsModel<InventoryTradeModel>()
            {
                Id = model.InventoryTradeId,
                Type = (int)DiaryTypeEnum.NhatKyNhapXuat, // Create, Update and Delete
                ProductIds = model.TradeProducts.Select(p => p.ProductId).ToList(),
                ProductEntityIds = model.TradeProducts.SelectMany(s => s.Details).Select(x => x.ProductEntityId).ToList(),
                PackagingLotIds = model.TradeProducts.Select(p => p.PackagingLotId).ToList(),
                DeliveryOrderIds = new(),
                Info = model,
            };

            // Sends a one-element transaction array. The method then returns the record as read
            // back from the service, not the input model.
            await _blockchainAPIService.SaveDataAsync<InventoryTradeModel>(applicationId, new TransactionsArgsModel<InventoryTradeModel>[] { requestData }, actorId);
            return await GetAsync(applicationId, model.InventoryTradeId);
        }

        /// <summary>
        /// A code containing a space is reported as unavailable without querying.
        /// </summary>
        public async Task<bool> CheckCodeIsAvailableAsync(Guid applicationId, string recordCode)
        {
            if (recordCode.Contains(' '))
            {
                return false;
            }

            var queryAnds = new QueryCustomAndCondition<object>();
            var queryCustoms = new List<object>()
                {
                    new ApplicationIdQueryCustomModel() { ApplicationId = new QueryCustomEqualCondition<Guid> { EqualCondition = applicationId }},
                };

            // The pattern is anchored with ^ and $, so "AB-1" conflicts with a stored "ab-1" but
            // not with "ab-10".
            var query = new InventoryTradeRecordCodeQueryCustomModel<QueryCustomRegexCondition>()
            {
                RecordCode = new QueryCustomRegexCondition()
                {
                    RegexCondition = "^(?i)" + $"{Regex.Escape(recordCode)}" + "$"
                }
            };
            queryCustoms.Add(query);

            queryAnds.AndConditions = queryCustoms;
            // PageSize is 1 because a single match is enough to decide.
            var queryArgs = new List<string>(){
                        JsonSerializer.Serialize<QueryArgsModel<QueryCustomAndCondition<object>>>(new QueryArgsModel<QueryCustomAndCondition<object>>(){
                            Type = (int)DiaryTypeEnum.NhatKyNhapXuat,
                            PageSize = 1,
                            Fields = new List<string>(),
                            Bookmark = "",
                            QueryCustom = new List<QueryCustomAndCondition<object>>(){queryAnds}
                        }, new JsonSerializerOptions(){
                            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                        })
                    };

            var response = await _blockchainAPIService.GetListDataAsync<InventoryTradeModel>(applicationId, queryArgs);
            // The code is available only when nothing matched. The query does not exclude any
            // record, so checking the code of a stored trade finds that trade itself and returns
            // false.
            return response.Result.Data.Count == 0;
        }
    }
}
