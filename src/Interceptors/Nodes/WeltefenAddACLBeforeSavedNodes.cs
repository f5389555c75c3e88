/*
 * Before a node is saved, sets its ACL items to roles whose codes are district codes. If the actor
 * has roles, each of those codes that appears as MaQuanHuyen in the Districts table is looked up
 * as a role. Otherwise, only for an "enterprise" node, the node's "DistrictId" metadata value is
 * used as the role code. Codes with no matching role are skipped, and the result replaces the ACL
 * list rather than merging with it.
 */
using GALREVAN.Identity.Business;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Entities;
using GALREVAN.Dictionary.DbSqlServer;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;

namespace GALREVAN.ProductTraceability.Business.Interceptors.Nodes;

public class WeltefenAddACLBeforeSavedNodes : INodeBeforeSavedInterceptor {
    private readonly IRoleRepository _roleRepository;
    private readonly DictionarySqlDbContext _dataContext;
    public int Order { get; set; } = 5;

    public WeltefenAddACLBeforeSavedNodes(
        IRoleRepository roleRepository,
        DictionarySqlDbContext dataContext)
    {
        _roleRepository = roleRepository;
        _dataContext = dataContext;
    }
    public async Task Intercept(Guid applicationId, NodeEntity oldNodeEntity, NodeEntity updatedNodeEntity, RequestUser actor) {
        // A null node fails before any lookup or ACL change.
        if (updatedNodeEntity == null)
        {
            throw new ArgumentNullException(nameof(updatedNodeEntity));
        }

        // A null actor, null roles or an empty role list falls through to the enterprise metadata
        // branch.
        if (actor?.ListRoles != null && actor.ListRoles.Any())
        {
            // Example: roles ["Admin", "001"] with a district "001" in the table give ["001"];
            // roles that are not district codes are dropped.
            var roleCodes = await CheckRoleCodeDistrictAsync(actor.ListRoles);
            var aclItems = new List<ACLItem>();

            // One role lookup per district code, awaited in turn.
            foreach (var code in roleCodes)
            {
                var role = await _roleRepository.FindByCodeAsync(applicationId, code);
                if (role != null)
                {
                    var aclItem = new ACLItemEntity
                    {
                        ObjectCode = code,
                        ObjectId = role.Id.ToString(),
                        ObjectName = role.Name
                    };
                    aclItems.Add(aclItem);
                }
            }

            updatedNodeEntity.ACLObject ??= new ACLObject();
            // Assigned even when empty, so an actor whose roles match no district clears the
            // node's existing ACL items.
            updatedNodeEntity.ACLObject.ACLItems = aclItems;
        }
        else
        {
            // Nodes of other types with no actor roles keep their ACL unchanged.
            if (updatedNodeEntity.Type == "enterprise")
            {
                var roleCode = string.Empty;
                if (updatedNodeEntity?.MetadataObj != null)
                {
                    var districtMetadata = updatedNodeEntity.MetadataObj.FirstOrDefault(x => x.FieldName == "DistrictId");
                    if (districtMetadata != null && districtMetadata.FieldValues != null)
                        roleCode = districtMetadata.FieldValues;
                }
                // With no "DistrictId" field or a null or empty value, the ACL is left as it was.
                if (!string.IsNullOrEmpty(roleCode))
                {
                    var roleLookup = _roleRepository.FindByCodeAsync(applicationId, roleCode);
                    var aclItems = new List<ACLItem>();
                    if (roleLookup?.Result != null)
                    {
                        var aclItem = new ACLItemEntity
                        {
                            ObjectCode = roleCode,
                            ObjectId = roleLookup.Result.Id.ToString(),
                            ObjectName = roleLookup.Result.Name
                        };
                        aclItems.Add(aclItem);
                    }
                    // ACLItems ends up holding at most the single district role; an unknown role
                    // code leaves it empty.
                    updatedNodeEntity.ACLObject ??= new ACLObject();
                    updatedNodeEntity.ACLObject.ACLItems ??= new List<ACLItem>();
                    updatedNodeEntity.ACLObject.ACLItems = aclItems;
                }
            }
        }
    }

    public async Task<List<string>> CheckRoleCodeDistrictAsync(List<string> codes) {
        // Contains inside Where becomes an SQL IN filter. The returned codes are the table's own
        // MaQuanHuyen values, one per matching row.
        var roleCodes = await _dataContext.Districts.Where(x=>codes.Contains(x.MaQuanHuyen)).ToListAsync();
        return roleCodes.Select(x => x.MaQuanHuyen).ToList();
    }
}
