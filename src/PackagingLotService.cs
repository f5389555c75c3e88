/*
 * Reads and writes packaging lot records of the NhatKyDongLoDongGoi diary type through
 * IBlockchainService. Each query is sent as a camel-cased JSON string built from nested condition
 * models. Every query method except GetAsync builds an AND list that starts with an application
 * filter, adds code, enterprise or product entity filters, and passes one serialized argument to
 * GetListDataAsync. SaveAsync stamps tracking and looks up the stored lot through GetAsync to
 * choose between EditAsync and SaveDataAsync. It runs the before and after interceptors around
 * that write, and no state is kept between calls beyond the injected collaborators.
 */
#region

using GALREVAN.ProductTraceability.Business.Constants.ApplicationRoot;
using GALREVAN.ProductTraceability.Business.Interceptors.PackagingLot;
using GALREVAN.ProductTraceability.Business.Enums;
using GALREVAN.ProductTraceability.Business.Models;
using System.Text.Json;
using System.Text.RegularExpressions;

#endregion

namespace GALREVAN.ProductTraceability.Business;

/// <summary>
/// Each method builds its own condition objects per call, so the shared fields are only read after
/// construction and concurrent calls do not interfere.
/// </summary>
public class PackagingLotService : IPackagingLotService
{
        /// <summary>
        /// Reached by every query and write; the generic list and single-record calls return a
        /// Result whose Data holds the decoded records.
        /// </summary>
        private readonly IBlockchainService _blockchainAPIService;
        
        /// <summary>
        /// Only GetAllAppAsync uses this, taking its ApplicationIdRoot as the application under
        /// which a cross-application query is sent.
        /// </summary>
        private readonly ApplicationRoot _applicationRoot;
        
        /// <summary>
        /// Awaited one after another in enumeration order before the ledger write, so each one sees
        /// any model changes made by the ones before it.
        /// </summary>
        private readonly IEnumerable<IPackagingLotBeforeSavedInterceptor> _packagingLotBeforeSavedInterceptors;

        /// <summary>
        /// Awaited one after another after the ledger write has completed; they receive the same
        /// model that was written.
        /// </summary>
        private readonly IEnumerable<IPackagingLotAfterSavedInterceptor> _packagingLotAfterSavedInterceptors;

        /// <summary>
        /// The interceptor collections may be empty; SaveAsync then performs only the tracking,
        /// lookup and write steps.
        /// </summary>
        public PackagingLotService(IBlockchainService blockchainAPIService, ApplicationRoot applicationRoot, IEnumerable<IPackagingLotBeforeSavedInterceptor> packagingLotBeforeSavedInterceptors, IEnumerable<IPackagingLotAfterSavedInterceptor> packagingLotAfterSavedInterceptors)
        {
                _blockchainAPIService = blockchainAPIService;
                _applicationRoot = applicationRoot;
                _packagingLotBeforeSavedInterceptors = packagingLotBeforeSavedInterceptors;
                _packagingLotAfterSavedInterceptors = packagingLotAfterSavedInterceptors;
        }

        /// <summary>
        /// Pages through lots of one application, filtered by optional code fragments and
        /// enterprise. Pass the returned Bookmark back in queryModel.BookMark to fetch the next
        /// page.
        /// </summary>
        public async Task<PackagingLotListResponseModel> GetAllAsync(Guid applicationId, PackagingLotQueryModel queryModel)
        {
                // Only Bookmark, FetchedRecordsCount and Data are filled; other members of the
                // response keep their defaults.
                var res = new PackagingLotListResponseModel();

                // *** fields
                var fields = new List<string>
                {
                        "info.packagingLotId",
                        "info.packagingLotCode",
                        "info.productId",
                        "info.productName",
                        "info.productionId",
                        "info.productionName",
                        "info.packagingLotWeight",
                        "info.enterpriseId",
                        "info.enterpriseName",
                        "info.packagingDate",
                        "info.quantity",
                        "info.measureUnitId",
                        "info.measureUnitName",
                        "info.executionTeam",
                        "info.applicationId",
                        "info.metadataObj",
                };

                // *** and conditions
                var queryCustomAndCondition = new QueryCustomAndCondition<dynamic>();

                // **** query custom and conditions
                var customConditions = new List<dynamic>();

                // Equality on the application id is always the first condition, so results never
                // mix applications even when no other filter is given.
                var applicationIdQueryCustomModel = new ApplicationIdQueryCustomModel
                {
                        ApplicationId = new QueryCustomEqualCondition<Guid>
                        {
                                EqualCondition = applicationId
                        }
                };

                // customConditions is typed dynamic, so System.Text.Json serializes each element
                // by its runtime type and emits the model's own property names rather than an
                // empty object.
                customConditions.Add(applicationIdQueryCustomModel);

                // *** list text search
                if (queryModel.ListTextSearch != null && queryModel.ListTextSearch.Any())
                {
                        // **** packaging lot codes
                        var packagingLotCodes = queryModel.ListTextSearch.Select(ts => new QueryCustomRegexCondition
                        {
                                RegexCondition = "(?i)" + Regex.Escape(ts ?? string.Empty)
                        }).ToList();

                        // The fragments are OR-ed, so a lot matches if its code contains any one
                        // of them, case-insensitively. For ["LOT.1", "ab"] the patterns are
                        // "(?i)LOT\.1" and "(?i)ab". These patterns are unanchored, so "xlot.12"
                        // also matches. A null entry becomes the bare "(?i)", which matches every
                        // code.
                        var packagingLotCodeQueryCustomOrCondition = new QueryCustomOrCondition<QueryCustomRegexCondition>
                        {
                                OrConditions = packagingLotCodes
                        };

                        // The same generic code model is used here with an OR wrapper and in the
                        // exact lookups with a single regex, so its serialized shape follows the
                        // type argument.
                        var packagingLotCodeQueryCustomModel = new PackagingLotPackagingLotCodeQueryCustomModel<QueryCustomOrCondition<QueryCustomRegexCondition>>
                        {
                                PackagingLotCode = packagingLotCodeQueryCustomOrCondition
                        };

                        customConditions.Add(packagingLotCodeQueryCustomModel);
                }

                // Guid.Empty means no enterprise filter. Any other value is matched by equality on
                // top of the application and code conditions.
                if (queryModel.EnterpriseId != Guid.Empty)
                {
                        var enterpriseIdQueryCustomModel = new PackagingLotEnterpriseIdQueryCustomModel
                        {
                                EnterpriseId = new QueryCustomEqualCondition<Guid>
                                {
                                        EqualCondition = queryModel.EnterpriseId
                                }
                        };

                        customConditions.Add(enterpriseIdQueryCustomModel);
                }

                // All collected conditions are AND-ed. A search of ["A"] with an enterprise set
                // therefore needs the application id, a code containing "a" in any case, and that
                // enterprise.
                queryCustomAndCondition.AndConditions = customConditions;

                // *** query args
                var queryArgs = new List<string>
                {
                        JsonSerializer.Serialize(
                                new QueryArgsModel<QueryCustomAndCondition<dynamic>>
                                {
                                        Type = (int)DiaryTypeEnum.NhatKyDongLoDongGoi,
                                        PageSize = queryModel.PageSize ?? 20,
                                        Fields = fields,
                                        Bookmark = queryModel.BookMark,
                                        QueryCustom = new List<QueryCustomAndCondition<dynamic>>
                                        {
                                                queryCustomAndCondition
                                        }
                                },
                                new JsonSerializerOptions
                                {
                                        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                                })
                };

                // Page size falls back to 20 only when PageSize is null; an explicit 0 is sent
                // unchanged. Only the sixteen listed info paths are requested, so a property added
                // to the list model also needs a path here.
                var packagingLotResp = await _blockchainAPIService.GetListDataAsync<PackagingLotListFieldsModel>(applicationId, queryArgs);

                res.Bookmark = packagingLotResp.Result.Bookmark;
                res.FetchedRecordsCount = packagingLotResp.Result.FetchedRecordsCount;
                res.Data = packagingLotResp.Result.Data;

                return res;
        }

        /// <summary>
        /// Same filters and paging as GetAllAsync, but across several applications at once, with
        /// the query sent under the root application.
        /// </summary>
        public async Task<PackagingLotListResponseModel> GetAllAppAsync(IEnumerable<Guid> applicationIds, PackagingLotQueryModel queryModel)
        {
                var res = new PackagingLotListResponseModel();

                // *** fields
                var fields = new List<string>
                {
                        "info.packagingLotId",
                        "info.packagingLotCode",
                        "info.productId",
                        "info.productName",
                        "info.productionId",
                        "info.productionName",
                        "info.packagingLotWeight",
                        "info.enterpriseId",
                        "info.enterpriseName",
                        "info.packagingDate",
                        "info.quantity",
                        "info.measureUnitId",
                        "info.measureUnitName",
                        "info.executionTeam",
                        "info.applicationId",
                        "info.metadataObj",
                };

                // *** and conditions
                var queryCustomAndCondition = new QueryCustomAndCondition<dynamic>();

                // **** query custom and conditions
                var customConditions = new List<dynamic>();

                // Unlike the single-id equality model, this nests as Info.ApplicationId.In, a
                // membership test over the given ids. ToList runs once here, so a lazy sequence is
                // enumerated only at this point.
                var applicationIdQueryCustomModel = new ApplicationIdsQueryCustomModel
                {
                        Info = new Info
                        {
                                ApplicationId = new ApplicationIdCustom
                                {
                                        In = applicationIds.ToList()
                                }
                        }
                };

                // The text search and enterprise steps below match GetAllAsync, so a change to
                // filtering there usually belongs here too.
                customConditions.Add(applicationIdQueryCustomModel);

                // *** list text search
                if (queryModel.ListTextSearch != null && queryModel.ListTextSearch.Any())
                {
                        // **** packaging lot codes
                        var packagingLotCodes = queryModel.ListTextSearch.Select(ts => new QueryCustomRegexCondition
                        {
                                RegexCondition = "(?i)" + Regex.Escape(ts ?? string.Empty)
                        }).ToList();

                        var packagingLotCodeQueryCustomOrCondition = new QueryCustomOrCondition<QueryCustomRegexCondition>
                        {
                                OrConditions = packagingLotCodes
                        };

                        var packagingLotCodeQueryCustomModel = new PackagingLotPackagingLotCodeQueryCustomModel<QueryCustomOrCondition<QueryCustomRegexCondition>>
                        {
                                PackagingLotCode = packagingLotCodeQueryCustomOrCondition
                        };

                        customConditions.Add(packagingLotCodeQueryCustomModel);
                }

                if (queryModel.EnterpriseId != Guid.Empty)
                {
                        var enterpriseIdQueryCustomModel = new PackagingLotEnterpriseIdQueryCustomModel
                        {
                                EnterpriseId = new QueryCustomEqualCondition<Guid>
                                {
                                        EqualCondition = queryModel.EnterpriseId
                                }
                        };

                        customConditions.Add(enterpriseIdQueryCustomModel);
                }

                queryCustomAndCondition.AndConditions = customConditions;

                // *** query args
                var queryArgs = new List<string>
                {
                        JsonSerializer.Serialize(
                                new QueryArgsModel<QueryCustomAndCondition<dynamic>>
                                {
                                        Type = (int)DiaryTypeEnum.NhatKyDongLoDongGoi,
                                        Fields = fields,
                                        PageSize = queryModel.PageSize ?? 20,
                                        Bookmark = queryModel.BookMark,
                                        QueryCustom = new List<QueryCustomAndCondition<dynamic>>
                                        {
                                                queryCustomAndCondition
                                        }
                                },
                                new JsonSerializerOptions
                                {
                                        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                                })
                };

                // The request goes to ApplicationIdRoot rather than to any id in applicationIds;
                // the membership condition is what limits which applications' lots return.
                var packagingLotResp = await _blockchainAPIService.GetListDataAsync<PackagingLotListFieldsModel>(_applicationRoot.ApplicationIdRoot, queryArgs);

                res.Bookmark = packagingLotResp.Result.Bookmark;
                res.FetchedRecordsCount = packagingLotResp.Result.FetchedRecordsCount;
                res.Data = packagingLotResp.Result.Data;

                return res;
        }
        
        /// <summary>
        /// Finds the lot whose ProductEntities list contains an entity with exactly this code,
        /// ignoring case. Info is null when nothing matches.
        /// </summary>
        public async Task<PackagingLotResponseModel> GetByProductEntityCodeAsync(Guid applicationId, string productEntityCode)
        {
                // ** and conditions
                var packagingLotQueryCustomAndCondition = new QueryCustomAndCondition<dynamic>();

                // *** query custom and conditions
                // **** filters
                var customConditions = new List<dynamic>();

                // The application filter is AND-ed with the entity condition, so a code that
                // exists only in another application is not found.
                var appIdQueryCustomModel = new ApplicationIdQueryCustomModel()
                {
                        ApplicationId = new QueryCustomEqualCondition<Guid>()
                        {
                                EqualCondition = applicationId
                        }
                };

                customConditions.Add(appIdQueryCustomModel);

                // Anchored on both ends around the escaped code, so "AB-1" gives "^(?i)AB\-1$" and
                // matches "ab-1" but not "AB-12". A null code becomes "^(?i)$", which matches only
                // an empty code.
                var productEntityCodeRegexCondition = new QueryCustomRegexCondition
                {
                        RegexCondition = "^(?i)" + Regex.Escape(productEntityCode ?? string.Empty) + "$"
                };

                var productEntitiesProductEntityCodeQueryCustomModel = new PackagingLotProductEntitiesProductEntityCodeQueryCustomModel
                {
                        ProductEntityCode = productEntityCodeRegexCondition
                };
                
                // The element-match wrapper applies the code condition to individual items of the
                // ProductEntities array, so one entity has to satisfy it on its own.
                var productEntitiesElementMatchQueryCustomModel = new QueryCustomElementMatchCondition<PackagingLotProductEntitiesProductEntityCodeQueryCustomModel>
                {
                        ElementMatchCondition = productEntitiesProductEntityCodeQueryCustomModel
                };

                // Nesting runs outward: regex, then entity code model, then element match, then
                // ProductEntities model, which becomes one member of the AND list.
                var productEntitiesQueryCustomModel = new PackagingLotProductEntitiesQueryCustomModel()
                {
                        ProductEntities = productEntitiesElementMatchQueryCustomModel
                };

                customConditions.Add(productEntitiesQueryCustomModel);

                packagingLotQueryCustomAndCondition.AndConditions = customConditions;
                
                // *** query args
                var packagingLotQueryArgs = new List<string>
                {
                        JsonSerializer.Serialize(
                                new QueryArgsModel<QueryCustomAndCondition<dynamic>>
                                {
                                        Type = (int)DiaryTypeEnum.NhatKyDongLoDongGoi,
                                        PageSize = 1,
                                        Fields = new List<string>(),
                                        Bookmark = "",
                                        QueryCustom = new List<QueryCustomAndCondition<dynamic>>
                                        {
                                                packagingLotQueryCustomAndCondition
                                        }
                                },
                                new JsonSerializerOptions
                                {
                                        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                                })
                };

                // PageSize 1 with an empty bookmark asks for the first matching record only. If
                // two lots hold the same entity code, which one is returned depends on the
                // service's ordering.
                var packagingLotResp = await _blockchainAPIService.GetListDataAsync<PackagingLotModel>(applicationId, packagingLotQueryArgs);

                // FirstOrDefault yields null on an empty page, and the null-conditional below
                // turns that into a response with null Info rather than a null response.
                var packagingLotObj = packagingLotResp.Result.Data.FirstOrDefault();

                return new PackagingLotResponseModel
                {
                        Info = packagingLotObj?.Info
                };
        }

        /// <summary>
        /// Exact, case-insensitive lookup of a lot by code within one application. It returns a
        /// response with null Info when no lot matches.
        /// </summary>
        public async Task<PackagingLotResponseModel> GetByPackagingLotCodeAsync(Guid applicationId, string packagingLotCode)
        {
                // ** and conditions
                var packagingLotQueryCustomAndCondition = new QueryCustomAndCondition<dynamic>();

                // *** query custom and conditions
                // **** filters
                var customConditions = new List<dynamic>();

                var appIdQueryCustomModel = new ApplicationIdQueryCustomModel
                {
                        ApplicationId = new QueryCustomEqualCondition<Guid>
                        {
                                EqualCondition = applicationId
                        }
                };

                customConditions.Add(appIdQueryCustomModel);

                // Escaping keeps characters such as "." or "+" in a code literal: "A.1" becomes
                // "^(?i)A\.1$" and does not match "AB1".
                var packagingLotCodeRegexCondition = new QueryCustomRegexCondition()
                {
                        RegexCondition = "^(?i)" + Regex.Escape(packagingLotCode ?? string.Empty) + "$"
                };

                // Here the generic code model wraps a single regex instead of the OR list used by
                // the list methods.
                var packagingLotCodeQueryCustomModel = new PackagingLotPackagingLotCodeQueryCustomModel<QueryCustomRegexCondition>
                {
                        PackagingLotCode = packagingLotCodeRegexCondition
                };

                customConditions.Add(packagingLotCodeQueryCustomModel);

                packagingLotQueryCustomAndCondition.AndConditions = customConditions;

                // *** query args
                var packagingLotQueryArgs = new List<string>
                {
                        JsonSerializer.Serialize(
                                new QueryArgsModel<QueryCustomAndCondition<dynamic>>
                                {
                                        Type = (int)DiaryTypeEnum.NhatKyDongLoDongGoi,
                                        PageSize = 1,
                                        Fields = new List<string>(),
                                        Bookmark = "",
                                        QueryCustom = new List<QueryCustomAndCondition<dynamic>>
                                        {
                                                packagingLotQueryCustomAndCondition
                                        }
                                },
                                new JsonSerializerOptions
                                {
                                        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                                })
                };

                // Exceptions from the service or from reading its result are written to the
                // console and then rethrown.
                try
                {
                    var packagingLotResp = await _blockchainAPIService.GetListDataAsync<PackagingLotModel>(applicationId, packagingLotQueryArgs);
                    var packagingLotObj = packagingLotResp.Result.Data.FirstOrDefault();
                    return new PackagingLotResponseModel
                    {
                        Info = packagingLotObj?.Info
                    };
                }catch(Exception ex)
                {
                    Console.WriteLine(ex);
                    // A bare throw keeps the original stack trace, so callers see the failure at
                    // its source rather than at this catch.
                    throw;
                }
        }

        /// <summary>
        /// Reads one lot directly by id. Any exception, including a missing record or a failing
        /// service, yields null, so callers cannot tell those cases apart.
        /// </summary>
        public async Task<PackagingLotResponseModel?> GetAsync(Guid applicationId, Guid packagingLotId)
        {
                try
                {
                        // SaveAsync and DeleteAsync both rely on this method, so a change to its
                        // null-on-failure behaviour changes how they treat lots as existing.
                        var packagingLotResp = await _blockchainAPIService.GetDataAsync<PackagingLotModel>(applicationId, packagingLotId);
                        return new PackagingLotResponseModel
                        {
                                Info = packagingLotResp.Result.Data.Info
                        };
                }
                catch
                {
                        return null;
                }
        }

        /// <summary>
        /// Creates or updates a lot. The model is changed in place: it gets an id if empty,
        /// tracking stamps and the application id. The result is the lot as read back after the
        /// write.
        /// </summary>
        public async Task<PackagingLotResponseModel> SaveAsync(Guid applicationId, PackagingLotModel model, Guid actorId)
        {
                // An empty id means a new lot. The generated id is used below for the transaction
                // id, the lot id list and the existence check.
                if (model.PackagingLotId == Guid.Empty)
                {
                        model.PackagingLotId = Guid.NewGuid();
                }

                model.CreateTracking(actorId);
                // Both tracking calls run on every save; an existing lot then gets back its stored
                // creation stamp below.
                model.UpdateTracking(actorId);

                // The model's application id is overwritten with the argument, so a caller cannot
                // save a lot into another application through the model.
                model.ApplicationId = applicationId;

                // Info references the model object itself, so later changes to the model, such as
                // restored creation fields or interceptor edits, reach the write. Id and the id
                // lists are copied now, so an interceptor changing ProductId or ProductEntities
                // does not update them.
                var args = new TransactionsArgsModel<PackagingLotModel>
                {
                        Id = model.PackagingLotId,
                        Type = (int)DiaryTypeEnum.NhatKyDongLoDongGoi,
                        ProductIds = new List<Guid> { model.ProductId },
                        ProductEntityIds = model.ProductEntities.Select(pe => pe.ProductEntityId).ToList(),
                        PackagingLotIds = new List<Guid> { model.PackagingLotId },
                        DeliveryOrderIds = new List<Guid>(),
                        Info = model
                };

                // ** Update case
                var exist = await GetAsync(applicationId, model.PackagingLotId);
                // Only a found record with Info counts as existing. A lookup that failed for any
                // reason is treated as a new lot.
                if (exist?.Info != null)
                {
                        // Restoring these after the tracking calls keeps the original creator and
                        // creation time on updates, while the update stamp stays from this save.
                        model.CreatedByUserId = exist.Info.CreatedByUserId;
                        model.CreatedOnDate = exist.Info.CreatedOnDate;
                }

                // ** Before saved interceptor block
                if (_packagingLotBeforeSavedInterceptors.Any())
                {
                        // Each interceptor gets the stored lot, or null for a new one, and the
                        // pending model. An exception here stops the save before anything is
                        // written.
                        foreach (var packagingLotBeforeSavedInterceptor in _packagingLotBeforeSavedInterceptors)
                        {
                                await packagingLotBeforeSavedInterceptor.Intercept(
                                        applicationId,
                                        exist?.Info,
                                        model,
                                        
                                      new Framework.Business.RequestUser
                                      {
                                          UserId = actorId,
                                          ApplicationId = applicationId
                                      });
                        }
                }

                // Uses the same existence test as the creation-field restore above, so updates go
                // through EditAsync and new lots through SaveDataAsync.
                if (exist != null && exist.Info != null)
                {
                        await _blockchainAPIService.EditAsync(applicationId, new[] { args }, actorId);
                }
                else
                {
                        await _blockchainAPIService.SaveDataAsync(applicationId, new[] { args }, actorId);
                }

                // ** After saved interceptor block
                if (_packagingLotAfterSavedInterceptors.Any())
                {
                    // These run only after the write call returns. An exception here surfaces to
                    // the caller even though the lot is already stored.
                    foreach (var packagingLotAfterSavedInterceptor in _packagingLotAfterSavedInterceptors)
                    {
                            await packagingLotAfterSavedInterceptor.Intercept(
                                    applicationId,
                                    exist?.Info,
                                    model,

                                      new Framework.Business.RequestUser
                                      {
                                          UserId = actorId,
                                          ApplicationId = applicationId
                                      });
                    }
                }

                // The returned value is a fresh read rather than the model passed in. It is null
                // if that read fails, since GetAsync returns null on any exception.
                return await GetAsync(applicationId, model.PackagingLotId);
        }
        
        /// <summary>
        /// Reports whether a lot code may be used in this application. Codes containing a space or
        /// a hyphen are rejected before any query, so "LOT 01" and "LOT-01" both return false.
        /// </summary>
        public async Task<bool> CheckCodeIsAvailableAsync(Guid applicationId, string packagingLotCode)
        {
                if (packagingLotCode.Contains(' ') || packagingLotCode.Contains('-'))
                {
                        return false;
                }
                
                // ** and conditions
                var packagingLotQueryCustomAndCondition = new QueryCustomAndCondition<dynamic>();

                // *** query custom and conditions
                // **** filters
                var customConditions = new List<dynamic>();

                var appIdQueryCustomModel = new ApplicationIdQueryCustomModel
                {
                        ApplicationId = new QueryCustomEqualCondition<Guid>
                        {
                                EqualCondition = applicationId
                        }
                };

                customConditions.Add(appIdQueryCustomModel);

                // The match is exact but ignores case, so "lot01" counts as taken when "LOT01"
                // exists.
                var packagingLotCodeRegexCondition = new QueryCustomRegexCondition()
                {
                        RegexCondition = "^(?i)" + Regex.Escape(packagingLotCode) + "$"
                };

                var packagingLotCodeQueryCustomModel = new PackagingLotPackagingLotCodeQueryCustomModel<QueryCustomRegexCondition>
                {
                        PackagingLotCode = packagingLotCodeRegexCondition
                };

                customConditions.Add(packagingLotCodeQueryCustomModel);

                packagingLotQueryCustomAndCondition.AndConditions = customConditions;

                // *** query args
                var packagingLotQueryArgs = new List<string>
                {
                        JsonSerializer.Serialize(
                                new QueryArgsModel<QueryCustomAndCondition<dynamic>>
                                {
                                        Type = (int)DiaryTypeEnum.NhatKyDongLoDongGoi,
                                        PageSize = 1,
                                        Fields = new List<string>(),
                                        Bookmark = "",
                                        QueryCustom = new List<QueryCustomAndCondition<dynamic>>
                                        {
                                                packagingLotQueryCustomAndCondition
                                        }
                                },
                                new JsonSerializerOptions
                                {
                                        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                                })
                };

                // One record is enough to decide. The code is available only when the first page
                // comes back empty.
                var packagingLotResp = await _blockchainAPIService.GetListDataAsync<PackagingLotModel>(applicationId, packagingLotQueryArgs);

                return packagingLotResp.Result.Data.Count == 0;
        }

        /// <summary>
        /// Returns the lot as it was before deletion, or null if GetAsync could not read it. The
        /// delete call is made either way.
        /// </summary>
        public async Task<PackagingLotResponseModel?> DeleteAsync(Guid applicationId, Guid id)
        {
                var res = await GetAsync(applicationId, id);

                // The id goes to DeleteAsync as a single-element array, so this method deletes
                // exactly one record per call.
                await _blockchainAPIService.DeleteAsync(applicationId, new[] { id });

                return res;
        }
}
