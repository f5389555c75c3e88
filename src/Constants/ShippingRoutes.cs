using GALREVAN.ProductTraceability.Business.Enums;

namespace GALREVAN.ProductTraceability.Business.ShippingRoutes
{
    /// <summary>
    /// Vehicle roles on a shipping route.
    /// </summary>
    public static class ShippingRotueVEHICLE
    {
        /// <summary>
        /// The receiver's main vehicle.
        /// </summary>
        public const int RECIEVE = (int)VehicleTypeEnum.XeChinh;
    }
}
