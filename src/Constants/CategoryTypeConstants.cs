/*
 * Holds the category type keys for activity fields and craft-village classifications.
 */
namespace GALREVAN.ProductTraceability.Business.Constants
{
    public class CategoryTypeConstants
    {
        public const string ActivityField = "category-activity-field";
        public const string CraftVillageClassification = "category-craft-village-classification";
    }
}
