using GALREVAN.ProductTraceability.Entities;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model custom phản hồi thông tin lô sản phẩm
    /// </summary>
    public class PackagingLotResponseModel : BlockchainDataResponseModel<PackagingLotModel>
    {
    }
}
