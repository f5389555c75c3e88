namespace GALREVAN.ProductTraceability.DB.Configs
{
    /// <summary>
    /// Connection settings of the traceability database.
    /// </summary>
    public class ProductTraceabilityDBSettings
    {
        public string ConnectionString { get; set; }
    }
}
