/*
 * Wraps one list entry, whose payload of type T sits in Info.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainDataListResponseModel<T>
{
    public T Info { get; set; }
}
