/*
 * Reads and writes shipping routes through a blockchain data service, keeping each route as a
 * record of the QuanLyPhanTuyen diary type. Every query is built the same way: an AND list that
 * always restricts to the application id, plus optional code or delivery order conditions. It is
 * serialized with camelCase naming into a one-element string list for GetListDataAsync.
 * GetAllAsync projects selected fields into summary rows with computed totals,
 * GetByDeliveryOrderIdsAsync and GetAsync return full route info, and SaveAsync writes a
 * transaction then reads the route back. CheckCodeIsAvailableAsync runs a one-row case-insensitive
 * exact-match query.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using GALREVAN.ProductTraceability.Business.Enums;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business;

public class ShippingRouteService : IShippingRouteService
{
    private readonly IBlockchainService _blockchainAPIService;
    public ShippingRouteService(IBlockchainService blockchainAPIService)
    {
        _blockchainAPIService = blockchainAPIService;
    }

    /// <summary>
    /// Returns one page of route summaries; paging is continued by passing back the returned
    /// Bookmark.
    /// </summary>
    public async Task<ShippingRouteDatasResponseModel> GetAllAsync(Guid applicationId, ShippingRouteQueryModel queryModel)
    {
        var res = new ShippingRouteDatasResponseModel();
        // Only these info fields are requested, so the summary model must be built from them
        // alone.
        var fields = new List<string>()
      {
        "info.shippingRouteId", "info.shippingRouteCode", "info.vehicles", "info.deliveryOrders", "info.warehouseId", "info.warehouseName", "info.shippingDate"
      };

        var queryCustomAndCondition = new QueryCustomAndCondition<object>();
        var applicationIdCustomCondition = new QueryCustomEqualCondition<Guid>()
        {
            EqualCondition = applicationId
        };
        var applicationIdQueryCustomModel = new ApplicationIdQueryCustomModel
        {
            ApplicationId = applicationIdCustomCondition
        };

        var andConditions = new List<object>
      {
          applicationIdQueryCustomModel
      };

        // Each search text becomes a case-insensitive, unanchored regex on the route code, and the
        // texts are OR-ed together, so a code matches if it contains any of them. For example,
        // "sr.1" becomes "(?i)sr\.1", which matches "XSR.12" but not "SRA1". A null entry becomes
        // "(?i)", which matches every code.
        if (queryModel.ListTextSearch != null && queryModel.ListTextSearch.Any())
        {
            var orConditions = queryModel.ListTextSearch.Select(ts =>
            {
                return new QueryCustomRegexCondition
                {
                    RegexCondition = $"(?i){Regex.Escape(ts ?? string.Empty)}"
                };
            }).ToList();

            var queryCustomOrConditionName = new QueryCustomOrCondition<QueryCustomRegexCondition>
            {
                OrConditions = orConditions
            };

            var shippingRouteCode = new ShippingRouteShippingRouteCodeQueryCustomModel<QueryCustomOrCondition<QueryCustomRegexCondition>>
            {
                ShippingRouteCode = queryCustomOrConditionName
            };

            andConditions.Add(shippingRouteCode);
        }

        queryCustomAndCondition.AndConditions = andConditions;

        // PageSize defaults to 20 when the query model leaves it null.
        var query = new List<string>()
        {
            JsonSerializer.Serialize(new QueryArgsModel<QueryCustomAndCondition<object>>
            {
                Type = (int)DiaryTypeEnum.QuanLyPhanTuyen,
                PageSize = queryModel.PageSize.GetValueOrDefault(20),
                Fields = fields,
                Bookmark = queryModel.BookMark,
                QueryCustom = new List<QueryCustomAndCondition<object>>() { queryCustomAndCondition }
            }, new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            }
            )
        };

        var blockchainDatas = await _blockchainAPIService.GetListDataAsync<ShippingRouteListFieldsModel>(
            applicationId,
            query
        );

        res.Bookmark = blockchainDatas.Result.Bookmark;
        res.FetchedRecordsCount = blockchainDatas.Result.FetchedRecordsCount;

        var result = new List<BlockchainDataListResponseModel<ShippingRouteDetailDatasResponseModel>>();

        // MainVehicle is the name of the first vehicle whose type is RECIEVE, or null if there is
        // none. The totals sum weight and dimension over all delivery orders; for example, orders
        // of weight 10 and 15 give 25, with TotalDeliveryOrder 2.
        foreach (var item in blockchainDatas.Result.Data)
        {
            var model = new ShippingRouteDetailDatasResponseModel()
            {
                ShippingRouteId = item.Info.ShippingRouteId,
                ShippingRouteCode = item.Info.ShippingRouteCode,
                WarehouseId = item.Info.WarehouseId,
                WarehouseName = item.Info.WarehouseName,
                ShippingDate = item.Info.ShippingDate,
                MainVehicle = item.Info.Vehicles.Where(v => v.VehicleTypeEnum == ShippingRoutes.ShippingRotueVEHICLE.RECIEVE).Select(v => v.VehicleName).FirstOrDefault(), // This is the vehicle of receiver
                TotalDeliveryOrderWeight = item.Info.DeliveryOrders.Select(d => d.DeliveryOrderWeight).Sum(),
                TotalDeliveryOrderDimension = item.Info.DeliveryOrders.Select(d => d.DeliveryOrderDimension).Sum(),
                TotalDeliveryOrder = item.Info.DeliveryOrders.Count
            };

            result.Add(new BlockchainDataListResponseModel<ShippingRouteDetailDatasResponseModel>()
            {
                Info = model
            });
        }

        res.Data = result;

        return res;
    }

    /// <summary>
    /// Finds routes containing any of the given delivery order ids. Only one page of up to 999
    /// matches is read and no bookmark is followed, and the full route info is returned because no
    /// field list is set.
    /// </summary>
    public async Task<List<ShippingRouteResponseModel>> GetByDeliveryOrderIdsAsync(Guid applicationId, List<Guid> deliveryOrderIds)
    {
        var queryCustomAndCondition = new QueryCustomAndCondition<object>();
        var applicationIdCustomCondition = new QueryCustomEqualCondition<Guid>()
        {
            EqualCondition = applicationId
        };
        var applicationIdQueryCustomModel = new ApplicationIdQueryCustomModel
        {
            ApplicationId = applicationIdCustomCondition
        };

        var andConditions = new List<object>
      {
          applicationIdQueryCustomModel
      };

        // An IN condition: a route matches if any of its delivery order ids is in the supplied
        // list.
        var deliveryOrderIdsCustomCondition = new QueryCustomInCondition<Guid>()
        {
            InConditions = deliveryOrderIds
        };
        var deliveryOrderIdsQueryCustomModel = new DeliveryOrderIdsQueryCustomModel
        {
            DeliveryOrderIds = deliveryOrderIdsCustomCondition
        };
        andConditions.Add(deliveryOrderIdsQueryCustomModel);


        queryCustomAndCondition.AndConditions = andConditions;

        var query = new List<string>()
        {
            JsonSerializer.Serialize(new QueryArgsModel<QueryCustomAndCondition<object>>
            {
                Type = (int)DiaryTypeEnum.QuanLyPhanTuyen,
                PageSize = 999,
                Fields = new List<string>(),
                Bookmark = "",
                QueryCustom = new List<QueryCustomAndCondition<object>>() { queryCustomAndCondition }
            }, new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase
            }
            )
        };

        var blockchainDatas = await _blockchainAPIService.GetListDataAsync<ShippingRouteModel>(
            applicationId,
            query
        );

        var result = blockchainDatas.Result.Data.ToList();
        var shippingRoutes = new List<ShippingRouteResponseModel>();

        foreach (var res in result)
        {
            shippingRoutes.Add(new ShippingRouteResponseModel()
            {
                Info = res.Info!,
            });
        }

        return shippingRoutes;
    }

    /// <summary>
    /// Fetches a single route by id and wraps its full info in the response model.
    /// </summary>
    public async Task<ShippingRouteResponseModel> GetAsync(Guid applicationId, Guid shippingRouteId)
    {
        var data = await _blockchainAPIService.GetDataAsync<ShippingRouteModel>(
            applicationId,
            shippingRouteId
            );

        var model = data.Result.Data;

        return new ShippingRouteResponseModel()
        {
            Info = model.Info!,
        };
    }

    /// <summary>
    /// An empty ShippingRouteId means create: a new id is generated here, so the existence lookup
    /// below finds nothing and fresh creation stamps are kept.
    /// </summary>
    public async Task<ShippingRouteResponseModel> SaveAsync(Guid applicationId, ShippingRouteModel model, Guid actorId)
    {
        if (model.ShippingRouteId == Guid.Empty)
        {
            model.ShippingRouteId = Guid.NewGuid();
        }

        // Both create and update tracking are set from the actor on every save; an edit of a
        // stored route keeps its creation stamp.
        model.CreateTracking(actorId);
        model.UpdateTracking(actorId);
        // When a record already exists under this id, its creator and creation date are copied
        // back over the ones just set, so an update never changes who created the route or when.
        var exist = (await _blockchainAPIService.GetDataAsync<ShippingRouteModel>(applicationId, model.ShippingRouteId)).Result.Data?.Info;
        if (exist != null)
        {
            model.CreatedByUserId = exist.CreatedByUserId;
            model.CreatedOnDate = exist.CreatedOnDate;
        }
        // The application id from the call always overrides whatever the incoming model carried.
        model.ApplicationId = applicationId;

        // Only delivery order ids are filled from the model's delivery orders; the product,
        // product entity and packaging lot id lists are sent empty.
        var transactionsArgs = new TransactionsArgsModel<ShippingRouteModel>()
        {
            Id = model.ShippingRouteId,
            Type = (int)DiaryTypeEnum.QuanLyPhanTuyen,
            ProductIds = new List<Guid>(),
            ProductEntityIds = new List<Guid>(),
            PackagingLotIds = new List<Guid>(),
            DeliveryOrderIds = model.DeliveryOrders.Select(d => d.DeliveryOrderId).ToList(),
            Info = model
        };

        await _blockchainAPIService.SaveDataAsync(
            applicationId,
            new TransactionsArgsModel<ShippingRouteModel>[] { transactionsArgs },
            actorId
        );

        // Re-reads the route after writing, so the caller gets the stored form instead of the
        // input model.
        return await GetAsync(applicationId, model.ShippingRouteId);
    }

    /// <summary>
    /// Returns true when no route in the application already uses this code.
    /// </summary>
    public async Task<bool> CheckCodeIsAvailableAsync(Guid applicationId, string shippingRouteCode)
    {
        // A code containing a space character is rejected without querying; other whitespace is
        // not checked here.
        if (shippingRouteCode.Contains(" ")) return false;

        var queryCustomAndCondition = new QueryCustomAndCondition<object>();
        var applicationIdCustomCondition = new QueryCustomEqualCondition<Guid>()
        {
            EqualCondition = applicationId
        };
        var applicationIdQueryCustomModel = new ApplicationIdQueryCustomModel
        {
            ApplicationId = applicationIdCustomCondition
        };

        var andConditions = new List<object>
      {
          applicationIdQueryCustomModel
      };

        // Anchored and case-insensitive, so this is an exact match ignoring case: if "SR-01"
        // exists, "sr-01" is reported as taken, but "SR-011" does not conflict with it.
        var shippingRouteCodeName = new QueryCustomRegexCondition
        {
            RegexCondition = $"^(?i){Regex.Escape(shippingRouteCode)}$"
        };

        var shippingRouteCodeQueryCustomModel = new ShippingRouteShippingRouteCodeQueryCustomModel<QueryCustomRegexCondition>
        {
            ShippingRouteCode = shippingRouteCodeName
        };

        andConditions.Add(shippingRouteCodeQueryCustomModel);

        queryCustomAndCondition.AndConditions = andConditions;

        // PageSize 1 is enough because only whether any match exists is needed.
        var query = new List<string>()
      {
      JsonSerializer.Serialize(new QueryArgsModel<QueryCustomAndCondition<object>>
      {
        Type = (int)DiaryTypeEnum.QuanLyPhanTuyen,
        PageSize = 1,
        Fields = new List<string>(),
        Bookmark = "",
        QueryCustom = new List<QueryCustomAndCondition<object>>() { queryCustomAndCondition }
      }, new JsonSerializerOptions
      {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
      }
      )};

        var blockchainDatas = await _blockchainAPIService.GetListDataAsync<ShippingRouteModel>(
            applicationId,
            query
        );

        var result = blockchainDatas.Result.Data.ToList();
        return result.Count == 0;
    }
}
