/*
 * List response whose entries carry ExecutionWorkListFieldsModel payloads in Info.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class ExecutionWorkListResponseModel : BlockchainBaseListResponseModel<ExecutionWorkListFieldsModel>
{
}
