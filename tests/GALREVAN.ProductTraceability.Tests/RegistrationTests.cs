/*
 * Drives registration approval and decline, portal self-registration and the farm dashboard
 * through their services. It then checks the identity, partner and farm databases and the mails
 * written to the configured pickup directory. Approvals and declines run as a user of an
 * application created under the root one, so new applications become its children. Helpers build
 * the requests, save pre-existing partners and read back the mails.
 */
using System.Net;
using GALREVAN.ApplicationMng.Business.Models;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.DB;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Identity.DB.Entities;
using Microsoft.AspNetCore.Identity;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Mussurana.DB;
using GALREVAN.Mussurana.Entities;
using GALREVAN.Musurana.Models.Statistics;
using GALREVAN.ProductTraceability.Business.ApproveRegistration;
using GALREVAN.ProductTraceability.Business.ApproveRegistration.Model;
using GALREVAN.ProductTraceability.Business.FarmStatisticsDashboard;
using GALREVAN.ProductTraceability.Business.Register;
using GALREVAN.ProductTraceability.Entities.Model;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.ProductTraceability.Tests;

public class RegistrationTests
{
    /// <summary>
    /// Coop is the partner type the approval and portal flows create. RootName is the parent
    /// application's name, which every mail is expected to include.
    /// </summary>
    private const string Coop = "cooperative-infomation", RootName = "Truy xuất nông sản";
    private const string Placeholder = @"@(Enterprise|App|User|Password|ApplicationRoot|Model)\b";

    /// <summary>
    /// Creates the parent application as a root-application user and returns a user acting in that
    /// new application.
    /// </summary>
    private static async Task<RequestUser> ParentAsync(TestHost host) => TestHost.Actor((await host.Get<IApplicationService>()
        .CreateAsync(new ApplicationCreateModel { Code = "PTRAC", Name = RootName }, TestHost.Actor(TestHost.RootApplicationId))).Id);

    private static ApproveRegistrationRequestModel Request(int i) => new()
    {
        Code = $"HTX{i}", Name = $"Hợp tác xã {i}", Email = $"htx{i}@example.org", PhoneNumber = $"090000000{i}", Ward = "W1", Reason = $"Thiếu giấy phép {i}",
    };

    private static RegisterRequestModel Portal(int i) => new()
    {
        FullName = $"Nguyễn Văn {i}", UserName = $"portal{i}", Password = "P@ssw0rd!", Email = $"p{i}@example.org", IsActive = true,
        Code = $"HTX{i}", Name = $"Hợp tác xã {i}", ResPartnerType = Coop, IsActiveRespartner = true, IsActiveResContact = true,
    };

    /// <summary>
    /// Uses ASP.NET Core Identity's hasher on the stored hash; SuccessRehashNeeded also counts as
    /// signing in.
    /// </summary>
    private static bool SignsIn(IdmUser user, string password) =>
        new PasswordHasher<IdmUser>().VerifyHashedPassword(user, user.PasswordHash, password) != PasswordVerificationResult.Failed;

    private static string[] Mails(TestHost host)
    {
        var dir = host.Configuration["EmailServiceSettings:PickupDirectory"]!;
        // Each file in the pickup directory is one mail. Bodies are HTML-decoded so Vietnamese
        // text compares as plain characters, and a missing directory means no mail was written.
        return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(f => WebUtility.HtmlDecode(File.ReadAllText(f))).ToArray() : [];
    }

    /// <summary>
    /// The "Cũ " name prefix marks partners that existed before the call under test, so tests can
    /// tell kept data from new data.
    /// </summary>
    private static Task<ResPartnerEntity> PartnerAsync(TestHost host, Guid app, string code, string type = Coop, string? email = null) =>
        host.Get<IResPartnerService>().SaveAsync(app, new ResPartnerEntity { Code = code, Name = "Cũ " + code, Email = email, Type = type }, TestHost.Actor(app));

    [Fact]
    public async Task Approve_creates_application_admin_user_partner_and_mails_credentials()
    {
        await using var host = await TestHost.StartAsync();
        var actor = await ParentAsync(host);
        var results = new List<ApproveRegistrationResponsive>();
        foreach (var i in new[] { 1, 2 }) results.Add(await host.Get<IApproveRegistrationService>().ApproveAsync(Request(i), actor));

        var idm = host.Get<IdentityDataContext>();
        var mails = Mails(host);
        for (var i = 1; i <= 2; i++)
        {
            var res = results[i - 1];
            // The user name is the lower-cased code (HTX1 gives htx1), and the generated password
            // is 12 characters long.
            Assert.Equal(($"HTX{i}", $"Hợp tác xã {i}", $"htx{i}@example.org", $"htx{i}", 12), (res.Code, res.Name, res.Email, res.UserName, res.Password.Length));
            var app = await idm.Applications.SingleAsync(x => x.Code == res.Code);
            // The new application is a child of the approving user's application.
            Assert.Equal(actor.ApplicationId, app.ParentId);
            var user = await idm.Users.SingleAsync(x => x.ApplicationId == app.Id);
            var admin = await idm.Roles.SingleAsync(x => x.ApplicationId == app.Id && x.Code == "admin");
            Assert.True(await idm.UserMapRoles.AnyAsync(x => x.UserId == user.Id && x.RoleId == admin.Id));
            Assert.True(SignsIn(user, res.Password));
            var partner = await host.Get<BaseServiceDbContext>().ResPartners.SingleAsync(x => x.ApplicationId == app.Id);
            Assert.Equal((res.Code, res.Name, Coop, user.Id), (partner.Code, partner.Name, partner.Type, partner.UserId));
            // Matching "To: address" up to the line break pins down one recipient, so a shorter
            // address cannot match inside a longer one.
            var mail = Assert.Single(mails, m => m.Contains($"To: {res.Email}\r\n"));
            // The mail carries the partner, the credentials, the parent application name and the
            // admin URL.
            Assert.All(new[] { res.Name, res.Code, res.UserName, res.Password, RootName, "http://127.0.0.1/admin" }, s => Assert.Contains(s, mail));
            Assert.DoesNotMatch(Placeholder, mail);
        }
    }

    [Fact]
    public async Task Approve_moves_an_existing_partner_into_the_new_application()
    {
        await using var host = await TestHost.StartAsync();
        var actor = await ParentAsync(host);
        // A partner with code HTX1 already sits in the parent application, with its own name and
        // email.
        await PartnerAsync(host, actor.ApplicationId, "HTX1", email: "cu@example.org");

        var res = await host.Get<IApproveRegistrationService>().ApproveAsync(Request(1), actor);

        var app = await host.Get<IdentityDataContext>().Applications.SingleAsync(x => x.Code == "HTX1");
        var moved = await host.Get<BaseServiceDbContext>().ResPartners.SingleAsync(x => x.Code == "HTX1");
        // The partner is moved, not duplicated, and keeps its old name and email instead of the
        // request's.
        Assert.Equal((app.Id, "Cũ HTX1", "cu@example.org"), (moved.ApplicationId, moved.Name, moved.Email));
        Assert.Equal(("Cũ HTX1", "cu@example.org"), (res.Name, res.Email));
        // The credentials mail goes to the stored email and names the stored partner.
        Assert.Contains("Cũ HTX1", Assert.Single(Mails(host), m => m.Contains("To: cu@example.org\r\n")));
    }

    [Fact]
    public async Task Decline_mails_the_reason_and_changes_no_data()
    {
        await using var host = await TestHost.StartAsync();
        var actor = await ParentAsync(host);
        await PartnerAsync(host, actor.ApplicationId, "HTX1");
        // Counts applications, users, roles and the parent application's partners, to show that a
        // decline writes nothing.
        async Task<(int, int, int, int)> CountsAsync()
        {
            var idm = host.Get<IdentityDataContext>();
            return (await idm.Applications.CountAsync(), await idm.Users.CountAsync(), await idm.Roles.CountAsync(),
                await host.Get<BaseServiceDbContext>().ResPartners.CountAsync(x => x.ApplicationId == actor.ApplicationId));
        }
        var before = await CountsAsync();

        foreach (var i in new[] { 1, 2 })
        {
            var res = await host.Get<IApproveRegistrationService>().SendEmailDecine(Request(i), actor);
            // The response echoes the request's name, email, phone number and reason.
            Assert.Equal((Request(i).Name, Request(i).Email, Request(i).PhoneNumber, Request(i).Reason), (res.Name, res.Email, res.PhoneNumber, res.Reason));
        }

        Assert.Equal(before, await CountsAsync());
        var mails = Mails(host);
        // One mail per decline, each sent to its own address with its own name and reason plus the
        // parent application name.
        Assert.Equal(2, mails.Length);
        for (var i = 1; i <= 2; i++)
            Assert.Single(mails, m => m.Contains($"To: htx{i}@example.org\r\n") && m.Contains($"Hợp tác xã {i}") && m.Contains($"Thiếu giấy phép {i}") && m.Contains(RootName));
        Assert.All(mails, m => Assert.DoesNotMatch(Placeholder, m));
    }

    [Fact]
    public async Task Portal_register_creates_user_partner_and_contact()
    {
        await using var host = await TestHost.StartAsync();
        // A bare application id is enough here; no application is created first.
        var app = Guid.NewGuid();
        foreach (var i in new[] { 1, 2 })
        {
            var res = await host.Get<IRegisterPortalService>().Register(app, Portal(i));
            Assert.Equal(($"portal{i}", $"HTX{i}", $"Nguyễn Văn {i}"), (res.UserName, res.Code, res.FullName));
        }

        var users = await host.Get<IdentityDataContext>().Users.Where(x => x.ApplicationId == app).OrderBy(x => x.UserName).ToListAsync();
        var db = host.Get<BaseServiceDbContext>();
        var partners = await db.ResPartners.Where(x => x.ApplicationId == app).OrderBy(x => x.Code).ToListAsync();
        Assert.Equal(new[] { "portal1", "portal2" }, users.Select(x => x.UserName));
        Assert.All(users, u => Assert.Equal(UserTypeEnum.ApplicationPortal, u.Type));
        // Users are ordered by UserName and partners by Code, so portal1 pairs with HTX1. Each
        // partner's Ref holds its user's id as text.
        Assert.Equal(users.Select(u => u.Id.ToString()), partners.Select(p => p.Ref));
        Assert.All(partners, p => Assert.Equal(Coop, p.Type));
        // One contact per registration, named after the partner.
        Assert.Equal(new[] { "Hợp tác xã 1", "Hợp tác xã 2" }, (await db.ResContacts.Where(x => x.ApplicationId == app).ToListAsync()).Select(x => x.Name).Order());
        Assert.True(SignsIn(users[1], "P@ssw0rd!"));
    }

    [Fact]
    public async Task Portal_register_whose_partner_step_fails_leaves_no_user_behind()
    {
        await using var host = await TestHost.StartAsync();
        var app = Guid.NewGuid();
        // A partner with code HTX1 already exists, so the partner step for Portal(1) fails.
        await PartnerAsync(host, app, "HTX1");

        var ex = await Assert.ThrowsAsync<Exception>(() => host.Get<IRegisterPortalService>().Register(app, Portal(1)));

        // The exception carries the code-exists message. No user or contact remains, and the
        // existing partner keeps its name.
        Assert.Equal("ResPartnerCodeExisted", ex.Message);
        Assert.False(await host.Get<IdentityDataContext>().Users.AnyAsync());
        Assert.False(await host.Get<BaseServiceDbContext>().ResContacts.AnyAsync());
        Assert.Equal("Cũ HTX1", (await host.Get<BaseServiceDbContext>().ResPartners.SingleAsync()).Name);
    }

    [Fact]
    public async Task Dashboard_totals_the_farms_of_the_cooperatives_of_the_given_applications()
    {
        await using var host = await TestHost.StartAsync();
        Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid(), farmer = Guid.NewGuid();
        // Cooperatives A in a, B in b and C in c, plus G in a, which has the group type and is not
        // a cooperative.
        var (coopA, coopB) = ((await PartnerAsync(host, a, "A")).Id, (await PartnerAsync(host, b, "B")).Id);
        var (group, coopC) = ((await PartnerAsync(host, a, "G", "cooperation-group-information")).Id, (await PartnerAsync(host, c, "C")).Id);
        var db = host.Get<MussuranaDbContext>();
        // Farms: two for A (1.5 and 2), one for B (3) whose farmer is the same as on A's first
        // farm, one for G (10) and one for C (20).
        db.Farms.AddRange(new[] { (a, coopA, farmer, 1.5), (a, coopA, Guid.NewGuid(), 2), (b, coopB, farmer, 3), (a, group, Guid.NewGuid(), 10), (c, coopC, Guid.NewGuid(), 20) }
            .Select(f => new FarmEntity { Id = Guid.NewGuid(), ApplicationId = f.Item1, OrganizationId = f.Item2, FarmerId = f.Item3, Area = f.Item4 }));
        await db.SaveChangesAsync();

        // Only applications a and b are requested, so C's farm is left out; G's farm is left out
        // because of its type.
        var result = await host.Get<IFarmStatisticsDashboardService>().GetCountAllByAllOrganizationAsync(a, new StatisticsCountAllQueryModel { AppIds = [a, b] });

        // The expected totals are two cooperatives (A and B) and three farms. There are two
        // farmers, since the shared farmer counts once, and the area is 1.5 + 2 + 3 = 6.5.
        Assert.Equal((2, 3, 2, 6.5), (result.TotalOrganization, result.TotalFarm, result.TotalFarmer, result.TotalArea));
    }

    [Fact]
    public async Task Dashboard_with_no_cooperatives_gives_no_totals()
    {
        await using var host = await TestHost.StartAsync();
        var a = Guid.NewGuid();
        var group = await PartnerAsync(host, a, "G", "cooperation-group-information");
        var db = host.Get<MussuranaDbContext>();
        db.Farms.Add(new FarmEntity { Id = Guid.NewGuid(), ApplicationId = a, OrganizationId = group.Id, FarmerId = Guid.NewGuid(), Area = 4 });
        await db.SaveChangesAsync();

        // The only farm belongs to a group partner, so no cooperative matches and the service
        // returns null rather than zero totals.
        Assert.Null(await host.Get<IFarmStatisticsDashboardService>().GetCountAllByAllOrganizationAsync(a, new StatisticsCountAllQueryModel { AppIds = [a] }));
    }
}
