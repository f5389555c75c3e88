/*
 * Builds product traceability responses and prints QR label sheets. Three entry points find a
 * packaging lot: from a dash-separated trace code, from a production code, or from the production
 * linked to a QR record. Each then gathers product details from the product services and assembles
 * DiaryTraceInfo entries. Those entries come from packaging, inventory-trade, delivery-order,
 * shipping-route and execution-work data, with each list sorted by date. Lot and entity traces
 * also walk each lot's packaging source codes depth first, appending one entry per visited lot to
 * a shared list. GenerateTraceCodeAsync reuses or creates a QR record per code, then AddQRToPDF
 * downloads each QR image and lays out labels 32 to a page.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.PIM.Business;
using GALREVAN.PIM.Entities;
using GALREVAN.PIM.Models;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.QRService.Business;
using GALREVAN.QRService.DB;
using GALREVAN.QRService.Entities;
using GALREVAN.SProduction.Business.Interfaces;
using GALREVAN.SProduction.Entities;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System.Linq.Expressions;

namespace GALREVAN.ProductTraceability.Business
{
    /// <summary>
    /// Each trace method starts from a fresh ProductTraceabilityResponseModel. When a lookup finds
    /// nothing, it returns the response with whatever was filled so far. TraceInfoByCodeAsync
    /// instead throws for a missing or inactive QR record or a missing production link.
    /// </summary>
    public class ProductTraceabilityService : IProductTraceabilityService
    {
        /// <summary>
        /// Services supplied through the constructor; each trace path uses a different subset of
        /// them, and the class never disposes any of them.
        /// </summary>
        private readonly IWebHostEnvironment _environment;
        private readonly IProductProductV2Service _productProductV2Service;
        private readonly IExecutionWorkService _executionWorkService;
        private readonly IPackagingLotService _packagingLotService;
        private readonly IInventoryTradeService _inventoryTradeService;
        private readonly IDeliveryOrderService _deliveryOrderService;
        private readonly IShippingRouteService _shippingRouteService;
        private readonly IQRCodeService _qrCodeService;
        private readonly IResPartnerService _resPartnerService;
        private readonly IProductTemplateV2Service _productTemplateV2Service;
        private readonly IProductionService _productionService;
        private readonly IRoutingService _routingService;
        /// <summary>
        /// Read only by FindQRByCodeAssync, which queries QR records straight from this context
        /// rather than through _qrCodeService.
        /// </summary>
        private readonly QRServiceDbContext _dataContext;
        /// <summary>
        /// Passed as the type argument to the product-variant lookup on the entity and lot paths;
        /// the production-code and QR paths pass the literal "product" to the template lookup
        /// instead.
        /// </summary>
        private string typeTraceabilityProduct = "traceability-product";
        /// <summary>
        /// Static, so every instance of the service shares one client for downloading QR images
        /// while building label PDFs.
        /// </summary>
        private static readonly HttpClient QrImageHttpClient = new HttpClient();

        public ProductTraceabilityService(
            IWebHostEnvironment environment,
            IProductProductV2Service productProductV2Service,
            IExecutionWorkService executionWorkService,
            IPackagingLotService packagingLotService,
            IInventoryTradeService inventoryTradeService,
            IDeliveryOrderService deliveryOrderService,
            IShippingRouteService shippingRouteService,
            IQRCodeService qRCodeService,
            IResPartnerService resPartnerService,
            IProductTemplateV2Service productTemplateV2Service,
            IProductionService productionService,
            IRoutingService routingService,
            QRServiceDbContext dataContext
        )
        {
            _environment = environment;
            _productProductV2Service = productProductV2Service;
            _executionWorkService = executionWorkService;
            _packagingLotService = packagingLotService;
            _inventoryTradeService = inventoryTradeService;
            _deliveryOrderService = deliveryOrderService;
            _shippingRouteService = shippingRouteService;
            _qrCodeService = qRCodeService;
            _resPartnerService = resPartnerService;
            _productTemplateV2Service = productTemplateV2Service;
            _productionService = productionService;
            _routingService = routingService;
            _dataContext = dataContext;
        }

        /// <summary>
        /// Routes by the number of dash-separated parts. Exactly three parts are read as GTIN, lot
        /// code and serial; anything else is treated as a whole packaging lot code. For example
        /// "893100-L07-0042" goes to the entity trace with serial "0042", while "L07" or "L-07"
        /// goes to the lot trace. A lot code that itself contains exactly two dashes is therefore
        /// taken as an entity code. A null traceCode throws on Split.
        /// </summary>
        public async Task<ProductTraceabilityResponseModel> TraceInfoAsync(Guid applicationId, string traceCode)
        {
            var parts = traceCode.Split('-');

            if (parts.Length == 3)
            {
                var gtinCode = parts[0];
                var packagingLotCode = parts[1];
                var serialNumber = parts[2];
                return await TraceByProductEntityAsync(applicationId, gtinCode, packagingLotCode, serialNumber);
            }
            else
            {
                var packagingLotCode = traceCode;
                return await TraceByPackagingLotCodeAsync(applicationId, packagingLotCode);
            }
        }
        /// <summary>
        /// Looks the code up as a packaging lot code and returns an empty response if no lot
        /// matches. Unlike the lot trace, it takes product details from the template service and
        /// adds enterprise details from the partner service. It builds a single diary entry with no
        /// inventory, delivery, shipping or source-lot data.
        /// </summary>
        public async Task<ProductTraceabilityResponseModel> TraceInfoByProductionCodeAsync(Guid applicationId, string productionCode)
        {
            var allTraceInfo = new ProductTraceabilityResponseModel();
            var packagingLotInfo = await _packagingLotService.GetByPackagingLotCodeAsync(applicationId, productionCode);

            if (packagingLotInfo.Info == null)
            {
                return allTraceInfo;
            }
            var enterpriseId = packagingLotInfo.Info.EnterpriseId;
            var enterpriseInfo = await _resPartnerService.FindAsync(applicationId, enterpriseId);
            var productId = packagingLotInfo.Info.ProductId;
            var packagingLotCode = packagingLotInfo.Info.PackagingLotCode;
            // The serial number is empty and the type is the literal "product". A null result from
            // the template lookup is stored as is and does not end the trace, unlike on the entity
            // and lot paths.
            allTraceInfo.ProductEntityTraceInfo = await TraceProductTemplateEntityInfo(applicationId, productId, packagingLotCode, "", "product");
            var diaryTraceInfo = new DiaryTraceInfo
            {
                PackagingLotDiaryTraceInfo = MappingPackagingLotDiaryTraceInfo(packagingLotInfo),
                EnterpriseTraceInfo = MappingEnterpriseTraceInfo(enterpriseInfo)
            };
            var productionDateStart = packagingLotInfo.Info.ProductionDateStart;
            var productionDateFinish = packagingLotInfo.Info.ProductionDateFinish;

            // Execution works are fetched by the production id stored on the lot and listed oldest
            // first.
            diaryTraceInfo.ExecutionWorkDiaryTraceInfos = await TraceExecutionWorkDiaryInfos(applicationId,
                packagingLotInfo.Info.ProductionId, productionDateStart, productionDateFinish);

            var diaryTraceInfos = new List<DiaryTraceInfo> { diaryTraceInfo };
            allTraceInfo.DiaryTraceInfos = diaryTraceInfos;

            return allTraceInfo;
        }


        /// <summary>
        /// Resolves the code through the local QR table, so the application id comes from the QR
        /// record rather than from the caller. Throws ArgumentException when no record matches and
        /// InvalidOperationException when the record is inactive. Also throws ArgumentException
        /// when the record has no related object of type "Production", including when RelatedObjs
        /// is null.
        /// </summary>
        public async Task<ProductTraceabilityResponseModel> TraceInfoByCodeAsync(string traceCode)
        {
            var qrInfo = await FindQRByCodeAssync(traceCode)
              ?? throw new ArgumentException("QRNotFound");

            if (!qrInfo.IsActive)
                throw new InvalidOperationException(IProductTraceabilityService.Message_QRCodeNotActivated);

            var applicationId = qrInfo.ApplicationId;
            RelatedObj? relatedObj = qrInfo.RelatedObjs?.FirstOrDefault(x => x.ObjectType == "Production") ?? throw new ArgumentException("RelatedObjNull");

            var allTraceInfo = new ProductTraceabilityResponseModel();
            // Both ObjectId and ObjectCode must be non-empty; otherwise the response is returned
            // empty. ObjectId is parsed as the production id, so a value that is not a Guid throws
            // FormatException. ObjectCode is used as the packaging lot code.
            if (!string.IsNullOrEmpty(relatedObj.ObjectId)
                && !string.IsNullOrEmpty(relatedObj.ObjectCode))
            {
                var productionId = Guid.Parse(relatedObj.ObjectId);
                var packagingLotInfo = await _packagingLotService.GetByPackagingLotCodeAsync(applicationId, relatedObj.ObjectCode);

                if (packagingLotInfo.Info == null)
                {
                    return allTraceInfo;
                }
                var enterpriseId = packagingLotInfo.Info.EnterpriseId;
                var enterpriseInfo = await _resPartnerService.FindAsync(applicationId, enterpriseId);
                var productId = packagingLotInfo.Info.ProductId;
                var packagingLotCode = packagingLotInfo.Info.PackagingLotCode;
                allTraceInfo.ProductEntityTraceInfo = await TraceProductTemplateEntityInfo(applicationId, productId, packagingLotCode, "", "product");
                var diaryTraceInfo = new DiaryTraceInfo
                {
                    PackagingLotDiaryTraceInfo = MappingPackagingLotDiaryTraceInfo(packagingLotInfo),
                    EnterpriseTraceInfo = MappingEnterpriseTraceInfo(enterpriseInfo)
                };

                var productionModel = await _productionService.FindAsync(applicationId, productionId);

                // When the production is missing, the response keeps the product details but
                // carries no diary entries, because DiaryTraceInfos is assigned only further down.
                if (productionModel == null)
                {
                    return allTraceInfo;
                }

                // A production without a routing asks the routing service for Guid.Empty; whatever
                // that call returns is stored as RoutingModel.
                var routingId = productionModel.RoutingId ?? Guid.Empty;
                allTraceInfo.ProductionInformation = productionModel;
                allTraceInfo.RoutingModel = await _routingService.FindAsync(applicationId, routingId);

                var productionDateStart = packagingLotInfo.Info.ProductionDateStart;
                var productionDateFinish = packagingLotInfo.Info.ProductionDateFinish;

                // On this path the production id comes from the QR link, not from the packaging
                // lot record as on the other paths.
                diaryTraceInfo.ExecutionWorkDiaryTraceInfos = await TraceExecutionWorkDiaryInfos(applicationId,
                    productionId, productionDateStart, productionDateFinish);

                var diaryTraceInfos = new List<DiaryTraceInfo> { diaryTraceInfo };
                allTraceInfo.DiaryTraceInfos = diaryTraceInfos;
            }

            return allTraceInfo;
        }

        /// <summary>
        /// Traces one serialized item. The code is rebuilt from its three parts and the lot holding
        /// that item is found. Inventory trades and delivery orders are fetched for the item
        /// itself, while execution works come from the lot's production. The response stays empty
        /// if no lot matches or the product lookup yields nothing.
        /// </summary>
        public async Task<ProductTraceabilityResponseModel> TraceByProductEntityAsync(Guid applicationId, string gtinCode, string packagingLotCode, string serialNumber)
        {
            var allTraceInfo = new ProductTraceabilityResponseModel();

            var productEntityCode = $"{gtinCode}-{packagingLotCode}-{serialNumber}";

            // Packaging Lot
            var packagingLotInfo = await _packagingLotService.GetByProductEntityCodeAsync(applicationId, productEntityCode);
            // A null Info means the code matched no lot, and the response goes back with every
            // part unset.
            if (packagingLotInfo.Info == null)
            {
                return allTraceInfo;
            }
            // Product Info
            var productId = packagingLotInfo.Info.ProductId;
            // The stored lot code replaces the segment parsed from the trace code, so the response
            // carries the lot code as recorded on the lot.
            packagingLotCode = packagingLotInfo.Info.PackagingLotCode;
            allTraceInfo.ProductEntityTraceInfo = await TraceProductEntityInfo(applicationId, productId, packagingLotCode, serialNumber, typeTraceabilityProduct);
            // A null product, whether not found or from a failed lookup, ends the trace before any
            // diary data is gathered.
            if (allTraceInfo.ProductEntityTraceInfo == null)
            {
                return allTraceInfo;
            }
            // Matched case-insensitively against the entities listed on the lot. If none matches,
            // FirstOrDefault yields the default id, which is then passed to the inventory and
            // delivery lookups.
            var productEntityId = (from pe in packagingLotInfo.Info.ProductEntities
                                   where pe.ProductEntityCode.ToLower() == productEntityCode.ToLower()
                                   select pe.ProductEntityId).FirstOrDefault();
            // Inventory Trade
            var inventoryTradeInfos = await _inventoryTradeService.GetByProductEntityIdAsync(applicationId, productEntityId);

            // Delivery Order
            var deliveryOrderInfos = await _deliveryOrderService.GetByProductEntityIdAsync(applicationId, productEntityId);

            var diaryTraceInfo = new DiaryTraceInfo
            {
                EnterpriseName = packagingLotInfo.Info.EnterpriseName,
                PackagingLotDiaryTraceInfo = MappingPackagingLotDiaryTraceInfo(packagingLotInfo),
                InventoryTradeDiaryTraceInfos = MappingInventoryTradeDiaryTraceInfos(inventoryTradeInfos),
                DeliveryOrderDiaryTraceInfos = MappingDeliveryOrderDiaryTraceInfos(deliveryOrderInfos)
            };

            // Shipping routes hang off delivery orders, so they are looked up only when at least
            // one order exists; otherwise ShippingRouteDiaryTraceInfos stays unset.
            if (deliveryOrderInfos != null && deliveryOrderInfos.Count > 0)
            {
                var deliveryOrderIds = deliveryOrderInfos.Select(d => d.Info.DeliveryOrderId).ToList();
                diaryTraceInfo.ShippingRouteDiaryTraceInfos = await TraceShippingRouteDiaryInfos(applicationId, deliveryOrderIds);
            }

            var productionDateStart = packagingLotInfo.Info.ProductionDateStart;
            var productionDateFinish = packagingLotInfo.Info.ProductionDateFinish;
            var productionId = packagingLotInfo.Info.ProductionId;

            diaryTraceInfo.ExecutionWorkDiaryTraceInfos = await TraceExecutionWorkDiaryInfos(applicationId,
                productionId, productionDateStart, productionDateFinish);

            // The item's own lot is the first entry. Each packaging source code then appends its
            // lot and, recursively, that lot's sources after it.
            var diaryTraceInfos = new List<DiaryTraceInfo> { diaryTraceInfo };
            if (packagingLotInfo.Info.PackagingSourceCodes != null
                && packagingLotInfo.Info.PackagingSourceCodes.Any())
            {
                foreach (var item in packagingLotInfo.Info.PackagingSourceCodes)
                {
                    await RecursiveTraceDiaryInfosByPackagingLotCode(applicationId, item, diaryTraceInfos);
                }
            }

            allTraceInfo.DiaryTraceInfos = diaryTraceInfos;

            return allTraceInfo;
        }

        /// <summary>
        /// Same flow as the entity trace but keyed by lot. Inventory trades and delivery orders are
        /// fetched by packaging lot id rather than by one item's id, and the serial number is left
        /// empty.
        /// </summary>
        public async Task<ProductTraceabilityResponseModel> TraceByPackagingLotCodeAsync(Guid applicationId, string packagingLotCode)
        {
            var allTraceInfo = new ProductTraceabilityResponseModel();

            // Packaging Lot
            var packagingLotInfo = await _packagingLotService.GetByPackagingLotCodeAsync(applicationId, packagingLotCode);
            // No matching lot returns the empty response before any product or diary lookup.
            if (packagingLotInfo.Info == null)
            {
                return allTraceInfo;
            }
            var productId = packagingLotInfo.Info.ProductId;
            var productionId = packagingLotInfo.Info.ProductionId;
            packagingLotCode = packagingLotInfo.Info.PackagingLotCode;
            allTraceInfo.ProductEntityTraceInfo = await TraceProductEntityInfo(applicationId, productId, packagingLotCode, "", typeTraceabilityProduct);
            if (allTraceInfo.ProductEntityTraceInfo == null)
            {
                return allTraceInfo;
            }
            var packagingLotId = packagingLotInfo.Info.PackagingLotId;
            // Inventory Trade
            var inventoryTradeInfos = await _inventoryTradeService.GetByPackagingLotIdAsync(applicationId, packagingLotId);

            // Delivery Order
            var deliveryOrderInfos = await _deliveryOrderService.GetByPackagingLotIdAsync(applicationId, packagingLotId);
            var diaryTraceInfo = new DiaryTraceInfo
            {
                EnterpriseName = packagingLotInfo.Info.EnterpriseName,
                PackagingLotDiaryTraceInfo = MappingPackagingLotDiaryTraceInfo(packagingLotInfo),
                InventoryTradeDiaryTraceInfos = MappingInventoryTradeDiaryTraceInfos(inventoryTradeInfos),
                DeliveryOrderDiaryTraceInfos = MappingDeliveryOrderDiaryTraceInfos(deliveryOrderInfos)
            };

            if (deliveryOrderInfos != null && deliveryOrderInfos.Count > 0)
            {
                var deliveryOrderIds = deliveryOrderInfos.Select(d => d.Info.DeliveryOrderId).ToList();
                diaryTraceInfo.ShippingRouteDiaryTraceInfos = await TraceShippingRouteDiaryInfos(applicationId, deliveryOrderIds);
            }

            var productionDateStart = packagingLotInfo.Info.ProductionDateStart;
            var productionDateFinish = packagingLotInfo.Info.ProductionDateFinish;

            diaryTraceInfo.ExecutionWorkDiaryTraceInfos = await TraceExecutionWorkDiaryInfos(applicationId,
                productionId, productionDateStart, productionDateFinish);

            var diaryTraceInfos = new List<DiaryTraceInfo> { diaryTraceInfo };
            if (packagingLotInfo.Info.PackagingSourceCodes != null
                && packagingLotInfo.Info.PackagingSourceCodes.Any())
            {
                foreach (var item in packagingLotInfo.Info.PackagingSourceCodes)
                {
                    await RecursiveTraceDiaryInfosByPackagingLotCode(applicationId, item, diaryTraceInfos);
                }
            }

            allTraceInfo.DiaryTraceInfos = diaryTraceInfos;

            return allTraceInfo;
        }

        /// <summary>
        /// Appends one diary entry for the given lot, then recurses into each of its packaging
        /// source codes, so entries land in depth-first pre-order. For a root lot R with sources B
        /// and C, where B has source D, the shared list ends up as R, B, D, C. A source code that
        /// matches no lot is skipped along with anything beneath it. No product lookup is done at
        /// this level.
        /// </summary>
        private async Task RecursiveTraceDiaryInfosByPackagingLotCode(Guid applicationId, string packagingLotCode, List<DiaryTraceInfo> diaryTraceInfos)
        {
            // Packaging Lot
            var packagingLotInfo = await _packagingLotService.GetByPackagingLotCodeAsync(applicationId, packagingLotCode);
            // An unknown source code contributes nothing and stops that branch of the walk.
            if (packagingLotInfo.Info == null)
            {
                return;
            }
            var packagingLotId = packagingLotInfo.Info.PackagingLotId;

            // Inventory Trade
            var inventoryTradeInfos = await _inventoryTradeService.GetByPackagingLotIdAsync(applicationId, packagingLotId);

            // Delivery Order
            var deliveryOrderInfos = await _deliveryOrderService.GetByPackagingLotIdAsync(applicationId, packagingLotId);

            var diaryTraceInfo = new DiaryTraceInfo
            {
                EnterpriseName = packagingLotInfo.Info.EnterpriseName,
                PackagingLotDiaryTraceInfo = MappingPackagingLotDiaryTraceInfo(packagingLotInfo),
                InventoryTradeDiaryTraceInfos = MappingInventoryTradeDiaryTraceInfos(inventoryTradeInfos),
                DeliveryOrderDiaryTraceInfos = MappingDeliveryOrderDiaryTraceInfos(deliveryOrderInfos)
            };

            // As on the root paths, shipping routes are fetched only when this lot has delivery
            // orders.
            if (deliveryOrderInfos != null && deliveryOrderInfos.Count > 0)
            {
                var deliveryOrderIds = deliveryOrderInfos.Select(d => d.Info.DeliveryOrderId).ToList();
                diaryTraceInfo.ShippingRouteDiaryTraceInfos = await TraceShippingRouteDiaryInfos(applicationId, deliveryOrderIds);
            }

            var productionId = packagingLotInfo.Info.ProductionId;
            var productionDateStart = packagingLotInfo.Info.ProductionDateStart;
            var productionDateFinish = packagingLotInfo.Info.ProductionDateFinish;

            diaryTraceInfo.ExecutionWorkDiaryTraceInfos = await TraceExecutionWorkDiaryInfos(applicationId,
                productionId, productionDateStart, productionDateFinish);

            // The entry is added before recursing, so a lot always precedes the lots it was packed
            // from.
            diaryTraceInfos.Add(diaryTraceInfo);

            if (packagingLotInfo.Info.PackagingSourceCodes != null
                && packagingLotInfo.Info.PackagingSourceCodes.Any())
            {
                foreach (var item in packagingLotInfo.Info.PackagingSourceCodes)
                {
                    await RecursiveTraceDiaryInfosByPackagingLotCode(applicationId, item, diaryTraceInfos);
                }
            }
        }

        /// <summary>
        /// Copies the lot's fields one to one onto the diary model; callers must already have
        /// checked that Info is non-null.
        /// </summary>
        private static PackagingLotDiaryTraceInfo MappingPackagingLotDiaryTraceInfo(PackagingLotResponseModel packagingLotInfo)
        {
            return new PackagingLotDiaryTraceInfo
            {
                PackagingLotCode = packagingLotInfo.Info.PackagingLotCode,
                PackagingMaterialName = packagingLotInfo.Info.PackagingMaterialName,
                PackagingDate = packagingLotInfo.Info.PackagingDate,
                EnterpriseName = packagingLotInfo.Info.EnterpriseName,
                WarehouseName = packagingLotInfo.Info.WarehouseName,
                PackagingLotWeight = packagingLotInfo.Info.PackagingLotWeight,
                PackagingLotImageUrls = packagingLotInfo.Info.PackagingLotImageUrls,
                PackagingSourceCodes = packagingLotInfo.Info.PackagingSourceCodes,
                ProductName = packagingLotInfo.Info.ProductName,
                ProductionDateStart = packagingLotInfo.Info.ProductionDateStart,
                ProductionDateFinish = packagingLotInfo.Info.ProductionDateFinish,
                Quantity = packagingLotInfo.Info.Quantity,
                MeasureUnitName = packagingLotInfo.Info.MeasureUnitName,
                GTINCode = packagingLotInfo.Info.GTINCode,
                GCPCode = packagingLotInfo.Info.GCPCode,
                GLNCode = packagingLotInfo.Info.GLNCode,
                ExecutionTeams = packagingLotInfo.Info.ExecutionTeam,
                MetadataObj = packagingLotInfo.Info.MetadataObj,
            };
        }

        /// <summary>
        /// Returns null for a missing partner. The GCP code is the raw value of the "Gcp" metadata
        /// field. The GLN code comes from the "GlnList" field, a JSON array of GlnCodeData, where
        /// the first entry flagged IsDefault wins. For a two-entry list where only the second has
        /// IsDefault true, the second's GlnCode is used. Malformed JSON throws from JsonConvert,
        /// and a list with no default gives a null GLN.
        /// </summary>
        private static EnterpriseTraceInfo? MappingEnterpriseTraceInfo(ResPartnerEntity resPartner)
        {
            if (resPartner == null) return null;

            var glnListMetaValue = resPartner.MetadataObj?.FirstOrDefault(x => x.FieldName == "GlnList")?.FieldValues;
            List<GlnCodeData> glnResults = new List<GlnCodeData>();
            if (glnListMetaValue != null)
            {
                glnResults = JsonConvert.DeserializeObject<List<GlnCodeData>>(glnListMetaValue);
            }

            return new EnterpriseTraceInfo
            {
                Id = resPartner.Id,
                Name = resPartner?.Name,
                Street = resPartner?.Street,
                PhoneNumber = resPartner?.PhoneNumber,
                Email = resPartner?.Email,
                GCPCode = resPartner?.MetadataObj?.FirstOrDefault(x => x.FieldName == "Gcp")?.FieldValues,
                GLNCode = glnResults?.FirstOrDefault(x => x.IsDefault == true)?.GlnCode
            };
        }

        /// <summary>
        /// Returns null, not an empty list, when there are no trades. Trades are sorted by
        /// TradeDate ascending; OrderBy is stable, so equal dates keep the order the service
        /// returned.
        /// </summary>
        private static List<InventoryTradeDiaryTraceInfo>? MappingInventoryTradeDiaryTraceInfos(List<InventoryTradeResponseModel> inventoryTradeInfos)
        {
            if (inventoryTradeInfos != null && inventoryTradeInfos.Count > 0)
            {
                inventoryTradeInfos = inventoryTradeInfos.OrderBy(it => it.Info.TradeDate).ToList();
                var inventoryTradeDiaryTraceInfos = new List<InventoryTradeDiaryTraceInfo>();
                foreach (var inventoryTradeInfo in inventoryTradeInfos)
                {
                    inventoryTradeDiaryTraceInfos.Add(new InventoryTradeDiaryTraceInfo
                    {
                        RecordCode = inventoryTradeInfo.Info.RecordCode,
                        WarehouseName = inventoryTradeInfo.Info.WarehouseName,
                        TradeDate = inventoryTradeInfo.Info.TradeDate,
                        ExecutionWorkTypeName = inventoryTradeInfo.Info.ExecutionWorkTypeName,
                        Note = inventoryTradeInfo.Info.Note,
                    });
                }

                return inventoryTradeDiaryTraceInfos;
            }

            return null;
        }

        /// <summary>
        /// Same pattern as the trade mapping: ordered by ShippingDate ascending, and null for a
        /// null or empty input.
        /// </summary>
        private static List<DeliveryOrderDiaryTraceInfo>? MappingDeliveryOrderDiaryTraceInfos(List<DeliveryOrderResponseModel> deliveryOrderInfos)
        {
            if (deliveryOrderInfos != null && deliveryOrderInfos.Count > 0)
            {
                deliveryOrderInfos = deliveryOrderInfos.OrderBy(d => d.Info.ShippingDate).ToList();
                var deliveryOrderDiaryTraceInfos = new List<DeliveryOrderDiaryTraceInfo>();
                foreach (var deliveryOrderInfo in deliveryOrderInfos)
                {
                    deliveryOrderDiaryTraceInfos.Add(new DeliveryOrderDiaryTraceInfo
                    {
                        DeliveryOrderCode = deliveryOrderInfo.Info.DeliveryOrderCode,
                        SenderEnterpriseName = deliveryOrderInfo.Info.SenderEnterpriseName,
                        ShippingDate = deliveryOrderInfo.Info.ShippingDate,
                        ReceiverEnterpriseName = deliveryOrderInfo.Info.ReceiverEnterpriseName,
                        ReceivingDate = deliveryOrderInfo.Info.ReceivingDate,
                        DeliveryOrg = deliveryOrderInfo.Info.DeliveryOrg,
                        AttachedImageUrls = deliveryOrderInfo.Info.AttachedImageUrls,
                    });
                }

                return deliveryOrderDiaryTraceInfos;
            }

            return null;
        }

        /// <summary>
        /// Fetches routes for all the given delivery orders in one call, sorts them by ShippingDate
        /// ascending and returns null when none are found.
        /// </summary>
        private async Task<List<ShippingRouteDiaryTraceInfo>?> TraceShippingRouteDiaryInfos(Guid applicationId, List<Guid> deliveryOrderIds)
        {
            var shippingRouteResult = await _shippingRouteService.GetByDeliveryOrderIdsAsync(applicationId, deliveryOrderIds);
            if (shippingRouteResult != null && shippingRouteResult.Count > 0)
            {
                shippingRouteResult = shippingRouteResult.OrderBy(sr => sr.Info.ShippingDate).ToList();
                var shippingRouteDiaryTraceInfos = new List<ShippingRouteDiaryTraceInfo>();
                foreach (var item in shippingRouteResult)
                {
                    shippingRouteDiaryTraceInfos.Add(new ShippingRouteDiaryTraceInfo
                    {
                        ShippingRouteCode = item.Info.ShippingRouteCode,
                        WarehouseName = item.Info.WarehouseName,
                        ShippingDate = item.Info.ShippingDate,
                    });
                }
                return shippingRouteDiaryTraceInfos;
            }

            return null;
        }

        /// <summary>
        /// Loads execution works for the production and maps them oldest first by ExecutionDate. A
        /// null Materials list stays null rather than becoming empty, and the method returns null
        /// when nothing is found.
        /// </summary>
        private async Task<List<ExecutionWorkDiaryTraceInfo>?> TraceExecutionWorkDiaryInfos(Guid applicationId, Guid productionId, DateTime productionDateStart, DateTime productionDateFinish)
        {
            var executionWorkInfos = await _executionWorkService.GetByProductionIdAndExecutionAsync(applicationId, productionId);
            if (executionWorkInfos != null && executionWorkInfos.Count > 0)
            {
                executionWorkInfos = executionWorkInfos.OrderBy(ew => ew.Info.ExecutionDate).ToList();
                var executionWorkDiaryTraceInfos = new List<ExecutionWorkDiaryTraceInfo>();
                foreach (var item in executionWorkInfos)
                {
                    executionWorkDiaryTraceInfos.Add(new ExecutionWorkDiaryTraceInfo
                    {
                        ProductName = item.Info.ProductName,
                        ExecutionWorkName = item.Info.ExecutionWorkName,
                        ExecutionDate = item.Info.ExecutionDate,
                        WorkDescription = item.Info.WorkDescription,
                        Materials = item.Info.Materials?.Select(m => new ExecutionWorkMaterial
                        {
                            MaterialName = m.MaterialName,
                            Quantity = m.Quantity,
                            MeasureUnitName = m.MeasureUnitName
                        }).ToList(),
                        ImageUrls = item.Info.ImageUrls,
                        MetadataObj = item.Info.MetadataObj,
                        ExecutionTeams = item.Info.ExecutionTeams
                    });
                }

                return executionWorkDiaryTraceInfos;
            }

            return null;
        }

        /// <summary>
        /// Exact match on Code across all applications, with no application or active-state filter;
        /// the caller checks IsActive itself.
        /// </summary>
        public async Task<QREntity?> FindQRByCodeAssync(string code)
        {
            return await _dataContext.QREntities.FirstOrDefaultAsync(x => x.Code == code);
        }

        /// <summary>
        /// Reads the product variant together with its template. Any exception from the lookup is
        /// swallowed and treated as not found, so a failing product service makes the trace paths
        /// return an empty response instead of an error. Metadata values are picked by field name
        /// ("GTINCode", "BranchName", "ManufacturerName", "CareInstructions"), and a missing field
        /// gives null.
        /// </summary>
        private async Task<ProductEntityTraceInfo?> TraceProductEntityInfo(Guid applicationId, Guid productId, string packagingLotCode, string serialNumber, string type)
        {
            ProductProductWithTemplateInfoViewModelV2? productWithTemplateInfo = new ProductProductWithTemplateInfoViewModelV2();
            try
            {
                productWithTemplateInfo = await _productProductV2Service.FindWithProductTemplateAsync(applicationId, type, productId, false);
            }
            catch (Exception)
            {
                productWithTemplateInfo = null;
            }

            if (productWithTemplateInfo != null)
            {
                var productEntityTraceInfo = new ProductEntityTraceInfo
                {
                    Id = productWithTemplateInfo.Id,
                    ImageUrl = productWithTemplateInfo.ImageUrl,
                    ProductEntityName = productWithTemplateInfo.VariantFullName,
                    GTINCode = productWithTemplateInfo.MetadataContentObjs?.Find(pe => pe.FieldName == "GTINCode")?.FieldValues,
                    SerialNumber = serialNumber,
                    PackagingLotCode = packagingLotCode,
                    BranchName = productWithTemplateInfo.MetadataContentObjs?.Find(pe => pe.FieldName == "BranchName")?.FieldValues,
                    ProductTypeName = productWithTemplateInfo.ProductTmplProductTypeName,
                    ProductGroupName = productWithTemplateInfo.CategoryName,
                    ManufacturerName = productWithTemplateInfo.MetadataContentObjs?.Find(pe => pe.FieldName == "ManufacturerName")?.FieldValues,
                    Usage = productWithTemplateInfo.Description,
                    CareInstructions = productWithTemplateInfo.MetadataContentObjs?.Find(pe => pe.FieldName == "CareInstructions")?.FieldValues,
                };

                return productEntityTraceInfo;
            }

            return null;
        }
        
        /// <summary>
        /// Template-based counterpart of TraceProductEntityInfo, with the same swallow-to-null
        /// handling. It reads metadata under different names: "GTIN" instead of "GTINCode". Product
        /// type and group come from the FieldValueTexts of "ProductType" and "ProductGroup" rather
        /// than from dedicated properties. Id, name, image and description come from the nested
        /// ProductTemplate.
        /// </summary>
        private async Task<ProductEntityTraceInfo?> TraceProductTemplateEntityInfo(Guid applicationId, Guid productId, string packagingLotCode, string serialNumber, string type)
        {
            ProductTemplateV2ResponseModel? productTemplateInfo = new ProductTemplateV2ResponseModel();
            try
            {
                productTemplateInfo = await _productTemplateV2Service.FindAsync(applicationId, type, productId, false, false);
            }
            catch (Exception)
            {
                productTemplateInfo = null;
            }

            if (productTemplateInfo != null)
            {
                var productEntityTraceInfo = new ProductEntityTraceInfo
                {
                    Id = productTemplateInfo.ProductTemplate.Id,
                    ImageUrl = productTemplateInfo.ProductTemplate.ImageUrl,
                    ProductEntityName = productTemplateInfo.ProductTemplate.Name,
                    GTINCode = productTemplateInfo.ProductTemplate.MetadataContentObjs?.Find(pe => pe.FieldName == "GTIN")?.FieldValues,
                    SerialNumber = serialNumber,
                    PackagingLotCode = packagingLotCode,
                    BranchName = productTemplateInfo.ProductTemplate.MetadataContentObjs?.Find(pe => pe.FieldName == "BranchName")?.FieldValues,
                    ProductTypeName = productTemplateInfo.ProductTemplate.MetadataContentObjs?.Find(pe => pe.FieldName == "ProductType")?.FieldValueTexts,
                    ProductGroupName = productTemplateInfo.ProductTemplate.MetadataContentObjs?.Find(pe => pe.FieldName == "ProductGroup")?.FieldValueTexts,
                    ManufacturerName = productTemplateInfo.ProductTemplate.MetadataContentObjs?.Find(pe => pe.FieldName == "ManufacturerName")?.FieldValues,
                    Usage = productTemplateInfo.ProductTemplate.Description,
                    CareInstructions = productTemplateInfo.ProductTemplate.MetadataContentObjs?.Find(pe => pe.FieldName == "CareInstructions")?.FieldValues,
                };

                return productEntityTraceInfo;
            }

            return null;
        }

        /// <summary>
        /// Produces a PDF of QR labels for the requested codes and returns it in a new
        /// MemoryStream. Each code is first looked up in the QR service. An existing record
        /// contributes its ImageUrl; otherwise a new record whose name, code and content are all
        /// the trace code is saved and its ImageUrl used. Every code is resolved before any PDF
        /// work starts.
        /// </summary>
        public async Task<MemoryStream> GenerateTraceCodeAsync(Guid applicationId,
            TraceCodeQRGenerationRequestModel model,
            Guid actorId)
        {
            var res = new MemoryStream();

            Dictionary<string, string> traceCodesDict = new Dictionary<string, string>();

            // Each requested code gets one entry; a code listed twice gets one label.
            foreach (var traceCode in model.TraceCodes)
            {
                traceCodesDict.TryAdd(traceCode, string.Empty);

                // A repeated code is looked up again and simply overwrites its own entry with the
                // URL found or saved.
                var qrInfoByCode = await _qrCodeService.FindByCodeAsync(applicationId, traceCode);
                if (qrInfoByCode != null)
                {
                    traceCodesDict[traceCode] = qrInfoByCode.ImageUrl;
                    continue;
                }

                var newQrInfo = new QREntity
                {
                    Name = traceCode,
                    Code = traceCode,
                    Content = traceCode,
                };

                // The saved record's ImageUrl becomes the address that AddQRToPDF later downloads
                // for this code.
                var savedQrInfo = await _qrCodeService.SaveAsync(applicationId, newQrInfo, actorId, false);
                traceCodesDict[traceCode] = savedQrInfo.ImageUrl;
            }

            await AddQRToPDF(res, traceCodesDict);

            return res;
        }

        /// <summary>
        /// Lays out labels on A4 pages in a fixed grid of 8 rows by 4 columns, 32 per page, filling
        /// each row left to right. Labels follow the dictionary's enumeration order. An empty
        /// dictionary skips the grid and saves the document without any label pages.
        /// </summary>
        private async Task AddQRToPDF(MemoryStream memoryStream,
            Dictionary<string, string> data)
        {
            //Create a new PDF document.
            PdfDocument pdfDocument = new PdfDocument();
            pdfDocument.PageSettings.Size = PdfPageSize.A4;
            // Font and logo paths are relative to the web root. A missing file throws from the
            // FileStream constructor, before any page is added or the output stream is written.
            var webRootPath = _environment.WebRootPath;
            var fontFilePath = Path.Combine(webRootPath, "Font/arial.ttf");
            var logoFilePath = Path.Combine(webRootPath, "Image/logo-dalreza.png");

            using FileStream fontFileStream = new FileStream(fontFilePath, FileMode.Open, FileAccess.Read);

            PdfTrueTypeFont font = new PdfTrueTypeFont(fontFileStream, 4);
            PdfTrueTypeFont fontTitle = new PdfTrueTypeFont(fontFileStream, 8);


            List<string> keyList = new List<string>();

            foreach (var item in data)
            {
                keyList.Add(item.Key);
            }
            // rows × columns must stay equal to the 32 used in the page count below; otherwise
            // labels would be dropped or pages left empty.
            int rows = 8;
            int columns = 4;
            int index = 0;

            if (keyList != null && keyList.Any())
            {

                // Ceiling of count / 32. For example, 32 codes give 1 page and 33 give 2, with the
                // second page holding a single label in its top-left cell.
                int pageCount = keyList.Count / 32 + (keyList.Count % 32 != 0 ? 1 : 0);

                for (int i = 0; i < pageCount; i++)
                {
                    // Add a page to the document.
                    PdfPage page = pdfDocument.Pages.Add();

                    // Each cell is 120 points wide and 90 tall, starting at (5, 5). Columns
                    // therefore start at x = 5, 125, 245, 365 and rows at y = 5, 95, … 635. Both
                    // coordinates reset for every page.
                    float qrCodeX = 5;
                    float qrCodeY = 5;
                    for (int rowCount = 0; rowCount < rows; rowCount++)
                    {
                        for (int columnCount = 0; columnCount < columns; columnCount++)
                        {

                            // Once every code is placed, the remaining cells on the last page stay
                            // blank while the loops run out the grid.
                            if (index < keyList.Count)
                            {
                                var key = keyList[index];
                                var imageUrl = data[key];

                                // The QR image bytes are fetched from the ImageUrl stored for the
                                // code, once for each label, through one shared client. If any
                                // download fails, the whole PDF build throws.
                                var qrMemoryStream = new MemoryStream(await QrImageHttpClient.GetByteArrayAsync(imageUrl));

                                using FileStream logoStream = new FileStream(logoFilePath, FileMode.Open, FileAccess.Read);

                                // Within a cell the QR image is 30 × 30 at offset (10, 20) and the
                                // logo 40 × 30 at offset (50, 20). Both sit 20 points below the
                                // cell top to leave room for the title.
                                float qrImageWidth = 30;
                                float qrImageHeight = 30;


                                float logoImageWidth = 40;
                                float logoImageHeight = 30;

                                PdfGraphics g = page.Graphics;
                                Syncfusion.Pdf.Graphics.PdfBitmap qrCodeImage = new PdfBitmap(qrMemoryStream);
                                Syncfusion.Pdf.Graphics.PdfBitmap logoImage = new PdfBitmap(logoStream);
                                g.DrawImage(qrCodeImage, qrCodeX + 10, qrCodeY + 20, qrImageWidth, qrImageHeight);
                                g.DrawImage(logoImage, qrCodeX + qrImageWidth + 20, qrCodeY + 20, logoImageWidth, logoImageHeight);

                                // The four lines draw a 105 × 70 border (QR width + 75 by QR
                                // height + 40) from the cell origin. This leaves 15 points
                                // horizontally and 20 vertically between neighbouring boxes.
                                PdfPen pen = new PdfPen(Color.Black, 1);
                                g.DrawLine(pen, qrCodeX, qrCodeY, qrCodeX, qrCodeY + qrImageHeight + 40); //|
                                g.DrawLine(pen, qrCodeX, qrCodeY + qrImageHeight + 40, qrCodeX + qrImageWidth + 75, qrCodeY + qrImageHeight + 40);

                                g.DrawLine(pen, qrCodeX + qrImageWidth + 75, qrCodeY + qrImageHeight + 40, qrCodeX + qrImageWidth + 75, qrCodeY); //|
                                g.DrawLine(pen, qrCodeX + qrImageWidth + 75, qrCodeY, qrCodeX, qrCodeY);

                                PdfStringFormat centerFormat = new PdfStringFormat
                                {
                                    Alignment = PdfTextAlignment.Center,
                                };

                                PdfStringFormat format = new PdfStringFormat();
                                // The trace code is centred on x + 40, 55 points below the cell
                                // top, just under the images; centre alignment at a point centres
                                // the text on that x.
                                g.DrawString(key, font, PdfBrushes.Black, new PointF(qrCodeX + 20 * 2, qrCodeY + qrImageHeight + 25), centerFormat);

                                var title = "TEM TRUY XUẤT NGUỒN GỐC";
                                // The fixed title is centred on x + 50, 10 points below the cell
                                // top, above the images.
                                g.DrawString(title, font, PdfBrushes.Black, new PointF(qrCodeX + 25 * 2, qrCodeY + 10), centerFormat);

                                // Moves to the next column. index advances only when a label is
                                // drawn, so it keeps counting across pages.
                                qrCodeX += 120;
                                index++;
                            }
                        }

                        // Start of the next row: back to the left margin and 90 points lower.
                        qrCodeX = 5;
                        qrCodeY += 90;
                    }
                }
            }

            // The document is written into the caller's stream before closing, and Close(true)
            // then releases the document's resources.
            pdfDocument.Save(memoryStream);
            pdfDocument.Close(true);
        }
    }
}
