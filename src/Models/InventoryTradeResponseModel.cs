using GALREVAN.ProductTraceability.Entities;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model custom phản hồi thông tin giao dịch kho
    /// </summary>
    public class InventoryTradeResponseModel : BlockchainDataResponseModel<InventoryTradeModel>
    {
    }
}
