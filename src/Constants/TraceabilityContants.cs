/*
 * Holds the type key "rating-result-report" as a static string.
 */
namespace GALREVAN.ProductTraceability.Business.Constants
{
    public class TraceabilityContants
    {
        public static string RatingResultReport = "rating-result-report";

    }
}
