/*
 * Reads and writes delivery orders through IBlockchainService, tagging every query and transaction
 * with the QuanLyDonGiaoHang diary type. Each list query is an AND of conditions that starts with
 * an equality on the application id. A code regex or a single-id IN condition may be added, and
 * the arguments are serialized to camelCase JSON as one string for GetListDataAsync. SaveAsync
 * fills in a missing id, stamps tracking, keeps an existing record's creation stamp and saves with
 * flattened id lists, then reads the order back through GetAsync. CheckCodeIsAvailableAsync uses
 * the same query shape with an anchored regex and a page size of one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GALREVAN.ProductTraceability.Business.Enums;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business;

public class DeliveryOrderService : IDeliveryOrderService
{
    /// <summary>
    /// Single gateway for every read and write in this service; the class holds no other state.
    /// </summary>
    private readonly IBlockchainService _blockchainAPIService;

    public DeliveryOrderService(IBlockchainService blockchainAPIService)
    {
        _blockchainAPIService = blockchainAPIService;
    }

    /// <summary>
    /// Lấy lên danh sách delevery order
    /// </summary>
    /// <param name="applicationId"></param>
    /// <returns></returns>
    public async Task<DeliveryOrderListResponseModel> GetAllAsync(Guid applicationId, DeliveryOrderQueryModel queryModel)
    {
        var deliveryOrderListResponseModel = new DeliveryOrderListResponseModel();
        // Limits the paged list to summary fields under info, while the lookups below send an
        // empty Fields list and map the returned Info.
        var fetchFields = new List<string>
        {
            "info.deliveryOrderId",
            "info.deliveryOrderCode",
            "info.shippingDate",
            "info.receivingDate",
            "info.senderEnterpriseId",
            "info.senderEnterpriseName",
            "info.receiverEnterpriseId",
            "info.receiverEnterpriseName",
            "info.receiverEnterpriseAddress",
            "info.deliveryOrg",
        };

        var queryCustomAndCondition = new QueryCustomAndCondition<object>();

        var queryCustom = new ApplicationIdQueryCustomModel
        {
            ApplicationId = new QueryCustomEqualCondition<Guid> { EqualCondition = applicationId }
        };
        var andConditions = new List<object> { queryCustom };

        // Search is applied only when the list is non-null and non-empty; otherwise only the
        // application id filters the results.
        if (queryModel.ListTextSearch != null && queryModel.ListTextSearch.Any())
        {
            // Each term becomes its own regex, and the regexes are ORed, so a code matching any
            // one term passes. Regex.Escape makes the term literal, (?i) makes it
            // case-insensitive, and the lack of anchors allows a substring match: "a.1" becomes
            // "(?i)a\.1", which matches "XA.10" but not "AB1".
            var regexConditions = queryModel.ListTextSearch
            .Select(ts => new QueryCustomRegexCondition
            {
                RegexCondition = $"(?i){Regex.Escape(ts)}"
            }).ToList();

            var orConditionsDeliveryOrderCode = new QueryCustomOrCondition<QueryCustomRegexCondition>
            {
                OrConditions = regexConditions
            };

            var deliveryOrderCode = new DeliveryOrderDeliveryOrderCodeQueryCustomModel<QueryCustomOrCondition<QueryCustomRegexCondition>>
            {
                DeliveryOrderCode = orConditionsDeliveryOrderCode
            };

            andConditions.Add(deliveryOrderCode);
        }

        queryCustomAndCondition.AndConditions = andConditions;

        // Defaults to 20 when the caller gives no page size; a supplied value is passed on
        // unchecked.
        var numberOfRecord = 20;
        if (queryModel.PageSize.HasValue)
        {
            numberOfRecord = queryModel.PageSize.Value;
        }

        var queryArgsModel = new QueryArgsModel<QueryCustomAndCondition<object>>
        {
            Type = (int)DiaryTypeEnum.QuanLyDonGiaoHang,
            PageSize = numberOfRecord,
            Fields = fetchFields,
            Bookmark = queryModel.BookMark,
            QueryCustom = new List<QueryCustomAndCondition<object>> { queryCustomAndCondition },
        };

        // camelCase turns PageSize into pageSize and so on in the JSON; the argument list holds
        // exactly this one string.
        var queryArgs = new List<string>
       {
            JsonSerializer.Serialize(queryArgsModel, new JsonSerializerOptions{PropertyNamingPolicy= JsonNamingPolicy.CamelCase})
       };

        var result = await _blockchainAPIService
            .GetListDataAsync<DeliveryOrderListFieldsModel>(applicationId, queryArgs);
        // The returned bookmark goes back to the caller, who sends it as BookMark to fetch the
        // next page.
        deliveryOrderListResponseModel.Bookmark = result.Result.Bookmark;
        deliveryOrderListResponseModel.FetchedRecordsCount = result.Result.FetchedRecordsCount;
        deliveryOrderListResponseModel.Data = result.Result.Data;
        return deliveryOrderListResponseModel;
    }

    /// <summary>
    /// Lấy lên danh sách delivery order
    /// </summary>
    /// <param name="applicationId"></param>
    /// <param name="productEntityId"></param>
    /// <returns></returns>
    public async Task<List<DeliveryOrderResponseModel>> GetByProductEntityIdAsync(Guid applicationId, Guid productEntityId)
    {
        var queryCustomAndCondition = new QueryCustomAndCondition<object>();
        var queryCustom = new ApplicationIdQueryCustomModel
        {
            ApplicationId = new QueryCustomEqualCondition<Guid> { EqualCondition = applicationId }
        };
        var andConditions = new List<object> { queryCustom };

        // An IN condition holding a single id, so a stored order matches when its product entity
        // id list contains this id.
        var queryCustomInCondition = new QueryCustomInCondition<Guid>()
        {
            InConditions = new List<Guid> { productEntityId }
        };
        var productEntityIdQueryCustomModel = new ProductEntityIdsQueryCustomModel()
        {
            ProductEntityIds = queryCustomInCondition
        };
        andConditions.Add(productEntityIdQueryCustomModel);

        queryCustomAndCondition.AndConditions = andConditions;

        //Args
        var queryArgsModel = new QueryArgsModel<QueryCustomAndCondition<object>>
        {
            Type = (int)DiaryTypeEnum.QuanLyDonGiaoHang,
            PageSize = 999,
            Fields = new List<string>(),
            Bookmark = "",
            QueryCustom = new List<QueryCustomAndCondition<object>> { queryCustomAndCondition },
        };

        var queryArgs = new List<string>
       {
            JsonSerializer.Serialize(queryArgsModel, new JsonSerializerOptions{PropertyNamingPolicy= JsonNamingPolicy.CamelCase})
       };

        // The first page is fetched once, because the bookmark is empty, with a page size of 999;
        // any matches beyond that page are not returned.
        var apiResponse = await _blockchainAPIService
            .GetListDataAsync<DeliveryOrderModel>(applicationId, queryArgs);
        var deliveryOrders = apiResponse.Result.Data.ToList();

        var result = new List<DeliveryOrderResponseModel>();
        // Only Info is carried over from each stored model into the response.
        foreach (var model in deliveryOrders)
        {
            result.Add(new DeliveryOrderResponseModel
            {
                Info = model.Info,
            });
        }
        return result;
    }

    /// <summary>
    /// Lấy lên danh sách delivery order
    /// </summary>
    /// <param name="applicationId"></param>
    /// <returns></returns>
    public async Task<List<DeliveryOrderResponseModel>> GetByPackagingLotIdAsync(Guid applicationId, Guid packagingLotId)
    {
        var queryCustomAndCondition = new QueryCustomAndCondition<object>();
        var queryCustom = new ApplicationIdQueryCustomModel
        {
            ApplicationId = new QueryCustomEqualCondition<Guid> { EqualCondition = applicationId }
        };
        var andConditions = new List<object> { queryCustom };

        // Same shape as the product entity lookup, but the IN condition targets the packaging lot
        // id list.
        var queryCustomInCondition = new QueryCustomInCondition<Guid>()
        {
            InConditions = new List<Guid> { packagingLotId }
        };
        var packagingLotIdsQueryCustomModel = new PackagingLotIdsQueryCustomModel()
        {
            PackagingLotIds = queryCustomInCondition
        };
        andConditions.Add(packagingLotIdsQueryCustomModel);

        queryCustomAndCondition.AndConditions = andConditions;

        //Args
        var queryArgsModel = new QueryArgsModel<QueryCustomAndCondition<object>>
        {
            Type = (int)DiaryTypeEnum.QuanLyDonGiaoHang,
            PageSize = 999,
            Fields = new List<string>(),
            Bookmark = "",
            QueryCustom = new List<QueryCustomAndCondition<object>> { queryCustomAndCondition },
        };

        var queryArgs = new List<string>
       {
            JsonSerializer.Serialize(queryArgsModel, new JsonSerializerOptions{PropertyNamingPolicy= JsonNamingPolicy.CamelCase})
       };

        // As with the product entity lookup, this reads a single first page of up to 999 orders.
        var apiResponse = await _blockchainAPIService
            .GetListDataAsync<DeliveryOrderModel>(applicationId, queryArgs);
        var deliveryOrders = apiResponse.Result.Data.ToList();

        var result = new List<DeliveryOrderResponseModel>();
        foreach (var model in deliveryOrders)
        {
            result.Add(new DeliveryOrderResponseModel
            {
                Info = model.Info,
            });
        }
        return result;
    }

    /// <summary>
    /// Lấy chi tiết delivery order
    /// </summary>
    /// <param name="applicationId"></param>
    /// <param name="deliveryOrderId"></param>
    /// <returns></returns>
    public async Task<DeliveryOrderResponseModel> GetAsync(Guid applicationId, Guid deliveryOrderId)
    {
        // Reads the record directly by its id with no query arguments, and exposes only its Info.
        var deliveryOrderModel = await _blockchainAPIService
            .GetDataAsync<DeliveryOrderModel>(applicationId, deliveryOrderId);
        var result = new DeliveryOrderResponseModel
        {
            Info = deliveryOrderModel.Result.Data.Info,
        };
        return result;
    }


    /// <summary>
    /// Tạo mới delivery order
    /// </summary>
    /// <param name="applicationId"></param>
    /// <param name="model"></param>
    /// <param name="actorId"></param>
    /// <returns></returns>
    public async Task<DeliveryOrderResponseModel> SaveAsync(Guid applicationId, DeliveryOrderModel model, Guid actorId)
    {
        // An empty id marks a new order, which gets a fresh id before anything is stored or looked
        // up.
        if (model.DeliveryOrderId == Guid.Empty)
        {
            model.DeliveryOrderId = Guid.NewGuid();
        }

        // Both the create and update tracking are stamped with the same actor; an edit of a
        // stored order keeps its creation stamp.
        model.CreateTracking(actorId);
        model.UpdateTracking(actorId);
        // The null-conditional makes a missing record yield null, and then the stamps just set by
        // CreateTracking stay in place.
        var exist = (await _blockchainAPIService.GetDataAsync<DeliveryOrderModel>(applicationId, model.DeliveryOrderId)).Result.Data?.Info;
        if (exist != null)
        {
            model.CreatedByUserId = exist.CreatedByUserId;
            model.CreatedOnDate = exist.CreatedOnDate;
        }
        // The application id from the parameter overrides whatever the caller put in the model.
        model.ApplicationId = applicationId;

        // The lists are flattened without removing duplicates: ProductIds and PackagingLotIds get
        // one entry per delivery product, and ProductEntityIds one per detail. For example, two
        // shipments, each with one product of three details, give 2 product ids, 6 entity ids and
        // 2 lot ids. These match the ProductEntityIds and PackagingLotIds conditions used by the
        // lookups above.
        var transactionsArgsModel = new TransactionsArgsModel<DeliveryOrderModel>()
        {
            Id = model.DeliveryOrderId,
            Type = (int)DiaryTypeEnum.QuanLyDonGiaoHang,
            ProductIds = model.Shipments.SelectMany(d => d.DeliveryProducts).Select(p => p.ProductId).ToList(),
            ProductEntityIds = model.Shipments.SelectMany(d => d.DeliveryProducts).SelectMany(dt => dt.Details).Select(pe => pe.ProductEntityId).ToList(),
            PackagingLotIds = model.Shipments.SelectMany(d => d.DeliveryProducts).Select(p => p.PackagingLotId).ToList(),
            DeliveryOrderIds = new List<Guid> { model.DeliveryOrderId },
            Info = model
        };
        // The order is sent as a one-element transaction array, attributed to actorId.
        await _blockchainAPIService.SaveDataAsync<DeliveryOrderModel>(applicationId, new[] { transactionsArgsModel }, actorId);
        // Reading back returns the order as stored rather than the caller's model instance.
        return await GetAsync(applicationId, model.DeliveryOrderId);
    }

    public async Task<bool> CheckCodeIsAvailableAsync(Guid applicationId, string deliveryOrderCode)
    {
        // A code containing a space character is reported unavailable without any query; only ' '
        // is checked, not other whitespace.
        if (deliveryOrderCode.Contains(' '))
        {
            return false;
        }
        var queryCustomAndCondition = new QueryCustomAndCondition<object>();

        var queryCustom = new ApplicationIdQueryCustomModel
        {
            ApplicationId = new QueryCustomEqualCondition<Guid> { EqualCondition = applicationId }
        };
        var andConditions = new List<object> { queryCustom };
        var queryCustomRegexCondition = new QueryCustomRegexCondition()
        {
            RegexCondition = $"^(?i){Regex.Escape(deliveryOrderCode)}$"
        };
        var deliveryOrderCodeQueryCustomModel = new DeliveryOrderDeliveryOrderCodeQueryCustomModel<QueryCustomRegexCondition>()
        {
            DeliveryOrderCode = queryCustomRegexCondition
        };
        andConditions.Add(deliveryOrderCodeQueryCustomModel);

        queryCustomAndCondition.AndConditions = andConditions;

        //Args
        var queryArgsModel = new QueryArgsModel<QueryCustomAndCondition<object>>
        {
            Type = (int)DiaryTypeEnum.QuanLyDonGiaoHang,
            PageSize = 1,
            Fields = new List<string>(),
            Bookmark = "",
            QueryCustom = new List<QueryCustomAndCondition<object>> { queryCustomAndCondition },
        };

        var queryArgs = new List<string>
       {
            JsonSerializer.Serialize(queryArgsModel, new JsonSerializerOptions{PropertyNamingPolicy= JsonNamingPolicy.CamelCase})
       };

        // One record is enough to decide, so the query asks for a page size of 1.
        var apiResponse = await _blockchainAPIService
            .GetListDataAsync<DeliveryOrderModel>(applicationId, queryArgs);
        var deliveryOrders = apiResponse.Result.Data;
        // Available only when nothing matches. The order being edited is not excluded, so
        // re-checking an existing order's own code returns false.
        return deliveryOrders.Count == 0;
    }
}
