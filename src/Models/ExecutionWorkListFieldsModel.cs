/*
 * Payload of one execution work row in a list: the work, its date, product, production, executing
 * enterprise and teams, description and application id. It carries a subset of the fields in
 * ExecutionWorkModel, plus ApplicationId.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class ExecutionWorkListFieldsModel
{
    public Guid ExecutionWorkId { get; set; }
    public string ExecutionWorkName { get; set; }
    public DateTime ExecutionDate { get; set; }
    public Guid ProductId { get; set; }
    public string ProductName { get; set; }
    public Guid ProductionId { get; set; }
    public string ProductionName { get; set; }
    public Guid ExecutionEnterpriseId { get; set; }
    public string ExecutionEnterpriseName { get; set; }
    public List<string> ExecutionTeams { get; set; }
    public string WorkDescription { get; set; }
    public Guid ApplicationId { get; set; }
}
