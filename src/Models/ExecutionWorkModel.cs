/*
 * Full record of one execution work, built on BaseEntity. It records which enterprise did the
 * work, when, and for which product and production. It also holds optional breed, seasonal crop,
 * planting area and farmland links, conditions as free text, consumed materials, images and
 * metadata values. Each Material names a material and a shipment code, with an optional quantity
 * and measure unit.
 */
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.ProductTraceability.Business.Models;

public class ExecutionWorkModel : BaseEntity
{
    public Guid ExecutionWorkId { get; set; }
    public string ExecutionWorkName { get; set; }
    public Guid ExecutionEnterpriseId { get; set; }
    public string ExecutionEnterpriseName { get; set; }
    public DateTime ExecutionDate { get; set; }
    public Guid ProductId { get; set; }
    public string ProductName { get; set; }
    public List<string> ExecutionTeams { get; set; }
    public string WorkDescription { get; set; }
    /// <summary>
    /// These four links are nullable ids, each paired with a name string.
    /// </summary>
    public Guid? BreedId { get; set; }
    public string BreedName { get; set; }
    public Guid? SeasonalCropId { get; set; }
    public string SeasonalCropName { get; set; }
    public Guid? PlantingAreaId { get; set; }
    public string PlantingAreaName { get; set; }
    public Guid? FarmlandId { get; set; }
    public string FarmlandName { get; set; }
    public Guid ProductionId { get; set; }
    public string ProductionName { get; set; }
    public string TemperatureConditions { get; set; }
    public string HumidityConditions { get; set; }
    public string OtherConditions { get; set; }
    public List<Material> Materials { get; set; }
    public List<string> ImageUrls { get; set; }
    public List<MetadataValue> MetadataObj { get; set; }
}

public class Material
{
    public Guid MaterialId { get; set; }
    public string MaterialCode { get; set; }
    public string MaterialName { get; set; }
    public string MaterialShipmentCode { get; set; }
    /// <summary>
    /// Quantity and measure unit are both nullable, so a material may be listed without an amount.
    /// </summary>
    public int? Quantity { get; set; }
    public Guid? MeasureUnitId { get; set; }
    public string MeasureUnitName { get; set; }
}
