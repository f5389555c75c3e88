/*
 * Holds a single node type constant with the value "enterprise".
 */
namespace GALREVAN.ProductTraceability.Business.Constants.NodeConstants
{
    public class NodeConstants
    {
        public const string CooperativeRegisterConstantType = "enterprise";
    }
}
