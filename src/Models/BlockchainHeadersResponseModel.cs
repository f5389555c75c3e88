/*
 * Header block returned with each response: id, request id and offset, channel, type, receive time
 * as text and elapsed time as a double.
 */
using System;

namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainHeadersResponseModel
{
    public Guid Id { get; set; }
    public string Type { get; set; }
    public string Channel { get; set; }
    public string TimeReceived { get; set; }
    public double TimeElapsed { get; set; }
    public string RequestOffset { get; set; }
    public string RequestId { get; set; }
}
