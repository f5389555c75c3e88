/*
 * Checks the side effects attached to application creation, sign-in, node saves, product template
 * saves and partner saves. These are the rights, admin role mappings and meta classes given to a
 * new application, the log events in LoggingDbContext, the ACL put on a saved node, and a company
 * flag kept in step with its product templates. Each test starts its own TestHost. Most use a
 * fresh random application id, so the events and rows they read come only from that test.
 */
using GALREVAN.ApplicationMng.Business.Interceptors;
using GALREVAN.ApplicationMng.Business.Models;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.Dictionary.DbSqlServer;
using GALREVAN.Dictionary.Entities;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.Identity.Authentication.Interceptors;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models.Models;
using GALREVAN.Identity.Models.UserModels;
using GALREVAN.Metadata.Business;
using GALREVAN.Metadata.DbSqlServer;
using GALREVAN.Metadata.Entities;
using GALREVAN.PIM.Business;
using GALREVAN.PIM.Entities;
using GALREVAN.ProductTraceability.Business.Constants.RightEnums;
using Microsoft.EntityFrameworkCore;
using Constants = GALREVAN.Framework.Constants.Constants;

namespace GALREVAN.ProductTraceability.Tests;

public class HookTests
{
    /// <summary>
    /// Flattens each event of the application to "feature|action|message" and sorts the list, so
    /// the tests compare against sorted expectations whatever order the events were written in.
    /// </summary>
    internal static List<string> Messages(TestHost host, Guid appId) =>
        host.Get<LoggingDbContext>().Events.Where(x => x.ApplicationId == appId)
            .AsEnumerable().Select(x => $"{x.FeatureName}|{x.Action}|{x.Message}").Order().ToList();

    /// <summary>
    /// Creates a real user named "Tester" with a random six-hex-digit user name, then returns an
    /// actor carrying that user's Id. Tests use it where the logged FullName must come from a
    /// stored user.
    /// </summary>
    private static async Task<RequestUser> UserAsync(TestHost host, Guid appId)
    {
        var user = await host.Get<IUserService>().CreateAsync(appId, new UserCreateModel { UserName = "u" + Guid.NewGuid().ToString("N")[..6], Name = "Tester", Password = "p@ss", IsActive = true }, TestHost.Actor(appId));
        return TestHost.Actor(appId, user.Id);
    }

    /// <summary>
    /// Returns the application's right count, the number of rights mapped to its "admin" role, and
    /// its meta class codes sorted. SingleAsync throws unless exactly one admin role exists.
    /// </summary>
    private static async Task<(int Rights, int RoleRights, List<string?> Classes)> AppRowsAsync(TestHost host, Guid appId)
    {
        var identity = host.Get<IdentityDataContext>();
        var role = await identity.Roles.SingleAsync(x => x.ApplicationId == appId && x.Code == "admin");
        return (await identity.Rights.CountAsync(x => x.ApplicationId == appId),
            await identity.RoleMapRights.CountAsync(x => x.RoleId == role.Id),
            await host.Get<MetadataSqlServerDbContext>().MetaClasses.Where(x => x.ApplicationId == appId).OrderBy(x => x.Code).Select(x => x.Code).ToListAsync());
    }

    /// <summary>
    /// The two meta classes are saved under the root application before the new application is
    /// created, because the test expects them copied into it.
    /// </summary>
    private static async Task<Guid> NewApplicationAsync(TestHost host)
    {
        await host.Get<IMetaClassService>().SaveAsync(TestHost.RootApplicationId, new[]
        {
            new MetaClass { ApplicationId = TestHost.RootApplicationId, Code = "farm", Type = "node", MetaFields = new() { new MetaField("Area", "") } },
            new MetaClass { ApplicationId = TestHost.RootApplicationId, Code = "lot", Type = "product" },
        });
        var app = await host.Get<IApplicationService>().CreateAsync(new ApplicationCreateModel { Code = "coop-1", Name = "Coop 1" }, TestHost.Actor(TestHost.RootApplicationId));
        return app.Id;
    }

    [Fact]
    public async Task New_application_gets_a_right_per_enum_member_the_admin_role_and_the_root_meta_classes()
    {
        await using var host = await TestHost.StartAsync();
        var appId = await NewApplicationAsync(host);

        // Counts the members of every enum in StampRights' namespace and assembly. The test
        // expects one right per member and the admin role mapped to every one of them.
        var members = typeof(StampRights).Assembly.GetTypes().Where(t => t.IsEnum && t.Namespace == typeof(StampRights).Namespace).Sum(t => Enum.GetNames(t).Length);
        var (rights, roleRights, classes) = await AppRowsAsync(host, appId);
        Assert.Equal(members, rights);
        Assert.Equal(rights, roleRights);
        Assert.Equal(new[] { "farm", "lot" }, classes);
        var farm = await host.Get<MetadataSqlServerDbContext>().MetaClasses.SingleAsync(x => x.ApplicationId == appId && x.Code == "farm");
        // The copied "farm" class keeps its single meta field.
        Assert.Equal("Area", Assert.Single(farm.MetaFields!).FieldName);
    }

    [Fact]
    public async Task Existing_application_is_left_alone()
    {
        await using var host = await TestHost.StartAsync();
        var appId = await NewApplicationAsync(host);
        var before = await AppRowsAsync(host, appId);

        var app = (await host.Get<IApplicationService>().FindAsync(appId))!;
        // Reruns every after-saved interceptor in Order, with the existing application as both
        // arguments. The unchanged snapshot that follows shows they add no duplicate rights,
        // mappings or classes.
        foreach (var interceptor in host.Get<IEnumerable<IApplicationAfterSavedInterceptor>>().OrderBy(x => x.Order))
            await interceptor.Intercept(app, app, TestHost.Actor(appId));

        var after = await AppRowsAsync(host, appId);
        Assert.Equal((before.Rights, before.RoleRights), (after.Rights, after.RoleRights));
        Assert.Equal(before.Classes, after.Classes);
    }

    [Theory]
    [InlineData(false, "Đăng nhập thành công [alice]")]
    [InlineData(true, "Đăng nhập thất bại-IncorrectPassword [alice]")]
    public async Task Sign_in_is_logged_under_the_anonymous_user(bool failed, string message)
    {
        await using var host = await TestHost.StartAsync();
        var appId = Guid.NewGuid();
        // The user exists only in memory; the interceptors are called directly, so no identity row
        // is needed.
        var user = new IdmUser { Id = Guid.NewGuid(), ApplicationId = appId, UserName = "alice" };
        foreach (var interceptor in host.Get<IEnumerable<IUserAfterSignInInterceptor>>().OrderBy(x => x.Order))
            await interceptor.Intercept(appId, user, "127.0.0.1", "tests", "pc", failed);

        var e = Assert.Single(host.Get<LoggingDbContext>().Events.Where(x => x.ApplicationId == appId));
        // The event is stored under the anonymous user id, not the signing-in user, who appears
        // only as ObjectId. A failed sign-in adds "-IncorrectPassword" before the bracketed user
        // name.
        Assert.Equal((Constants.UserConstants.AnonymousUserId, ActionEvent.Login, user.Id.ToString(), message), (e.UserId, e.Action, e.ObjectId, e.Message));
    }

    [Fact]
    public async Task Node_save_and_delete_are_logged()
    {
        await using var host = await TestHost.StartAsync();
        var appId = Guid.NewGuid();
        var actor = TestHost.Actor(appId);
        var nodes = host.Get<INodeService>();
        var village = await nodes.SaveAsync(appId, new NodeEntity { Name = "Bat Trang", Type = "craft-village-information" }, actor);
        await nodes.SaveAsync(appId, new NodeEntity { Name = "Dong Ky", Type = "craft-village-information" }, actor);
        village.Name = "Bat Trang 2";
        // Saving the entity that already has an Id is logged as an update, under the name at that
        // moment.
        await host.Get<INodeService>().SaveAsync(appId, village, actor);
        await host.Get<INodeService>().DeleteAsync(appId, village.Id, actor);

        Assert.Equal(new[]
        {
            "Quản lý làng nghề|Save|Thêm mới [Bat Trang]", "Quản lý làng nghề|Save|Thêm mới [Dong Ky]",
            "Quản lý làng nghề|Save|Cập nhật [Bat Trang 2]", "Quản lý làng nghề|XoaDuLieu|Xóa [Bat Trang 2]",
        }.Order(), Messages(host, appId));
    }

    /// <summary>
    /// Traced cases: roles "D01,X,D02" give D01 and D02, because X is a role but no district. No
    /// roles on an "enterprise" node fall back to its DistrictId metadata D03. No roles on a
    /// craft-village node give an empty ACL, although DistrictId is set.
    /// </summary>
    [Theory]
    [InlineData("D01,X,D02", "enterprise", "D01,D02")]
    [InlineData("", "enterprise", "D03")]
    [InlineData("", "craft-village-information", "")]
    public async Task Node_ACL_comes_from_the_actors_district_roles_else_from_an_enterprises_DistrictId(string roles, string type, string expected)
    {
        await using var host = await TestHost.StartAsync();
        var appId = Guid.NewGuid();
        var dictionary = host.Get<DictionarySqlDbContext>();
        dictionary.Districts.AddRange(new District { MaQuanHuyen = "D01" }, new District { MaQuanHuyen = "D02" }, new District { MaQuanHuyen = "D03" });
        await dictionary.SaveChangesAsync();
        // X is created as a role so that its absence from the ACL comes from its missing district,
        // not from an unknown role.
        await host.Get<IRoleService>().CreateAsync(appId, new[] { "D01", "D02", "D03", "X" }.Select(c => new RoleCreateModel { Code = c, Name = "Role " + c }), TestHost.Actor(appId));
        var actor = TestHost.Actor(appId);
        // RemoveEmptyEntries turns "" into an empty role list rather than one empty code.
        actor.ListRoles = roles.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();

        var node = await host.Get<INodeService>().SaveAsync(appId, new NodeEntity { Name = "Farm", Type = type, MetadataObj = new() { new MetaField("DistrictId", "D03") } }, actor);

        var stored = (await host.Get<INodeService>().FindAsync(node.Id))!.ACLObject!.ACLItems;
        Assert.Equal(expected, string.Join(",", stored.Select(x => x.ObjectCode).Order()));
        // Each ACL item takes the matching role's Name, the fallback D03 included.
        Assert.All(stored, x => Assert.Equal("Role " + x.ObjectCode, x.ObjectName));
    }

    private static ProductTemplate Template(string name, Guid companyId, string isWeltefen) =>
        new() { Name = name, CompanyId = companyId, MetadataContentObjs = new() { new MetaField("IsWeltefen", isWeltefen) } };

    [Fact]
    public async Task Product_template_save_and_delete_are_logged()
    {
        await using var host = await TestHost.StartAsync();
        var appId = Guid.NewGuid();
        // A stored user is needed because the events must carry the full name "Tester".
        var actor = await UserAsync(host, appId);
        var company = await host.Get<IResPartnerService>().SaveAsync(appId, new ResPartnerEntity { Name = "Company" }, actor);
        var templates = host.Get<IProductTemplateV2Service>();
        var tea = await templates.SaveAsync(appId, "product", Template("Tea", company.Id, "false"), actor);
        var rice = await templates.SaveAsync(appId, "product", Template("Rice", company.Id, "false"), actor);
        tea.Name = "Green tea";
        await host.Get<IProductTemplateV2Service>().SaveAsync(appId, "product", tea, actor);
        // Both templates are deleted in one call, which the test expects to yield a single event
        // naming both, in either order.
        await host.Get<IProductTemplateV2Service>().DeleteAsync(appId, "product", new() { tea.Id, rice.Id }, actor);

        var events = host.Get<LoggingDbContext>().Events.Where(x => x.ApplicationId == appId && x.FeatureName == "Quản lý sản phẩm").ToList();
        // The delete event is told apart by its ObjectId "ProductTemplateId", so the remaining
        // messages are the two adds and the update.
        Assert.Equal(new[] { "Thêm mới [Tea]", "Thêm mới [Rice]", "Cập nhật [Green tea]" }.Order(), events.Where(x => x.ObjectId != "ProductTemplateId").Select(x => x.Message).Order());
        var deleted = Assert.Single(events, x => x.ObjectId == "ProductTemplateId");
        Assert.Contains(deleted.Message, new[] { "Xóa [Green tea, Rice]", "Xóa [Rice, Green tea]" });
        Assert.Equal(ActionEvent.XoaDuLieu, deleted.Action);
        Assert.All(events, x => Assert.Equal(("Tester", actor.UserId), (x.FullName, x.UserId)));
    }

    [Fact]
    public async Task Product_template_save_sets_the_companys_IsWeltefenEnterprise_flag()
    {
        await using var host = await TestHost.StartAsync();
        var appId = Guid.NewGuid();
        var actor = await UserAsync(host, appId);
        var partners = host.Get<IResPartnerService>();
        var company = await partners.SaveAsync(appId, new ResPartnerEntity { Name = "Company" }, actor);
        var other = await partners.SaveAsync(appId, new ResPartnerEntity { Name = "Other", MetadataObj = new() { new MetaField("IsWeltefenEnterprise", "false") } }, actor);
        // Reads the company back through a newly resolved service; Single throws unless exactly
        // one IsWeltefenEnterprise field exists, although "Company" was saved without it.
        async Task<string?> Flag(Guid id) => (await host.Get<IResPartnerService>().FindAsync(id))!.MetadataObj.Single(m => m.FieldName == "IsWeltefenEnterprise").FieldValues;

        var tea = await host.Get<IProductTemplateV2Service>().SaveAsync(appId, "product", Template("Tea", company.Id, "true"), actor);
        await host.Get<IProductTemplateV2Service>().SaveAsync(appId, "product", Template("Rice", company.Id, "false"), actor);
        await host.Get<IProductTemplateV2Service>().SaveAsync(appId, "product", Template("Salt", other.Id, "true"), actor);
        // Company is "true" because Tea is flagged, even though Rice was saved later with "false".
        // Other turns from its stored "false" to "true" through Salt.
        Assert.Equal(("true", "true"), (await Flag(company.Id), await Flag(other.Id)));

        tea.MetadataContentObjs = new() { new MetaField("IsWeltefen", "false") };
        await host.Get<IProductTemplateV2Service>().SaveAsync(appId, "product", tea, actor);
        // With Tea unflagged, Company has no flagged template left and turns "false"; Other's flag
        // is untouched.
        Assert.Equal(("false", "true"), (await Flag(company.Id), await Flag(other.Id)));
    }

    [Fact]
    public async Task Res_partner_save_and_delete_are_logged()
    {
        await using var host = await TestHost.StartAsync();
        var appId = Guid.NewGuid();
        var actor = TestHost.Actor(appId);
        // The partner Type decides the feature name of its events: the two types log under two
        // different features, as the expected messages show.
        var coop = await host.Get<IResPartnerService>().SaveAsync(appId, new ResPartnerEntity { Name = "Coop A", Type = "cooperative-infomation" }, actor);
        await host.Get<IResPartnerService>().SaveAsync(appId, new ResPartnerEntity { Name = "Group B", Type = "cooperation-group-information" }, actor);
        coop.Name = "Coop A2";
        await host.Get<IResPartnerService>().SaveAsync(appId, coop, actor);
        await host.Get<IResPartnerService>().DeleteAsync(appId, coop.Id, actor);

        Assert.Equal(new[]
        {
            "Quản lý hợp tác xã|Save|Thêm mới [Coop A]", "Quản lý tổ hợp tác xã|Save|Thêm mới [Group B]",
            "Quản lý hợp tác xã|Save|Cập nhật [Coop A2]", "Quản lý hợp tác xã|XoaDuLieu|Xóa [Coop A2]",
        }.Order(), Messages(host, appId));
    }
}
