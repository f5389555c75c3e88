using GALREVAN.ProductTraceability.Entities;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model custom phản hồi thông tin công việc
    /// </summary>
    public class ExecutionWorkResponseModel : BlockchainDataResponseModel<ExecutionWorkModel>
    {
    }
}
