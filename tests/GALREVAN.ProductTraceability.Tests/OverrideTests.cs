/*
 * Checks that the host resolves the product-traceability replacements for node deletion, flat node
 * listing, file lookup, meta-class saving and the ledger store, and that each behaves as these
 * tests expect. Every test starts its own TestHost and works through the services it resolves. The
 * ledger test also swaps the traceability DbContext for a temporary SQLite file.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.DB;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Entities.Enums;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Common.Extension;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Metadata.Business;
using GALREVAN.Metadata.DbSqlServer;
using GALREVAN.Metadata.Entities;
using GALREVAN.NodeMng.Business;
using GALREVAN.ProductTraceability.Business;
using GALREVAN.ProductTraceability.Business.BlockchainAPI;
using GALREVAN.ProductTraceability.Business.Models;
using GALREVAN.ProductTraceability.Business.Repositories;
using GALREVAN.ProductTraceability.DB;
using GALREVAN.Weltefen.Business.Nodes;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace GALREVAN.ProductTraceability.Tests;

public class OverrideTests
{
    [Fact]
    public async Task Node_delete_removes_the_node_and_its_stored_file()
    {
        await using var host = await TestHost.StartAsync();
        var appId = Guid.NewGuid();
        var actor = TestHost.Actor(appId);
        // The delete must go through the traceability override, not the base node service.
        Assert.IsType<ProductTraceabilityNodeBaseService>(host.Get<INodeBaseService>());
        // The root folder may not exist yet; Seed writes real files into it so the delete can be
        // seen removing them from disk.
        var root = Directory.CreateDirectory(host.Get<FileSettings>().RootFolder).FullName;
        // Writes a text file, records it as a FileEntity pointing at that path, and saves a
        // file-type node linked to it through RelatedFileId.
        async Task<NodeEntity> Seed(string name)
        {
            var path = Path.Combine(root, Guid.NewGuid() + ".txt");
            await File.WriteAllTextAsync(path, name);
            var file = await host.Get<IFileRepository>().SaveAsync(appId, new FileEntity { FileName = name, PhysicalPath = path });
            return await host.Get<INodeService>().SaveAsync(appId, new NodeEntity { Name = name, NodeTypeObj = NodeTypeEnum.F, RelatedFileId = file.Id }, actor);
        }
        var a = await Seed("a.txt");
        var b = await Seed("b.txt");
        // The path is read before the delete, because the file record is gone afterwards.
        var pathA = (await host.Get<IFileRepository>().FindAsync(appId, a.RelatedFileId!.Value))!.PhysicalPath!;

        var deleted = await host.Get<INodeBaseService>().DeleteAsync(appId, a.Id, actor);

        Assert.Equal("a.txt", deleted!.Name);
        Assert.Null(await host.Get<INodeService>().FindAsync(a.Id));
        // After deleting a, its node, its file record and its file on disk are gone, while b's
        // file record stays.
        Assert.Null(await host.Get<IFileRepository>().FindAsync(appId, a.RelatedFileId.Value));
        Assert.False(File.Exists(pathA));
        Assert.NotNull(await host.Get<IFileRepository>().FindAsync(appId, b.RelatedFileId!.Value));
        // A second delete of the same id throws the NotFoundException type from SendGrid's helpers
        // instead of returning null.
        await Assert.ThrowsAsync<SendGrid.Helpers.Errors.Model.NotFoundException>(() => host.Get<INodeBaseService>().DeleteAsync(appId, a.Id, actor));
    }

    [Fact]
    public async Task Flat_node_listing_pages_nodes_of_the_given_applications_with_metadata_and_ACL()
    {
        await using var host = await TestHost.StartAsync();
        Guid appA = Guid.NewGuid(), appB = Guid.NewGuid();
        // Three nodes in appA, one in appB and one in another application. The names are saved out
        // of order so that the sort is exercised.
        foreach (var (app, name) in new[] { (appA, "n3"), (appB, "n1"), (appA, "n2"), (Guid.NewGuid(), "n0"), (appA, "n4") })
        {
            var node = new NodeEntity { Name = name, Type = "farm", MetadataObj = new() { new MetaField("Code", "c-" + name) },
                ACLObject = new ACLObject { ACLItems = new() { new ACLItem { ObjectCode = "r-" + name } } } };
            await host.Get<INodeService>().SaveAsync(app, node, TestHost.Actor(app));
        }
        var repository = Assert.IsType<ProductTraceabilityFlatNodeV2Repository>(host.Get<IFlatNodeRepository>());

        // Sorted by Name over appA and appB, this gives n1, n2 and n3 on page 1 and n4 on page 2.
        // n0 is left out because its application is not requested.
        var page1 = await repository.GetAllAsync(new[] { appA, appB }, new FlatNodeQueryModel { PageSize = 3, Sort = "+Name" });
        var page2 = await host.Get<IFlatNodeRepository>().GetAllAsync(new[] { appA, appB }, new FlatNodeQueryModel { PageSize = 3, CurrentPage = 2, Sort = "+Name" });

        // TotalRecords counts all four matches on every page, not the length of the page.
        Assert.Equal((4, 4), (page1.TotalRecords, page2.TotalRecords));
        Assert.Equal(new[] { "n1", "n2", "n3" }, page1.Content.Select(x => x.Name));
        Assert.Equal("n4", Assert.Single(page2.Content).Name);
        Assert.All(page1.Content.Concat(page2.Content), x =>
        {
            Assert.Equal("c-" + x.Name, Assert.Single(x.MetadataObj!).FieldValues);
            Assert.Equal("r-" + x.Name, Assert.Single(x.ACLObject!.ACLItems).ObjectCode);
        });
        // n1 belongs to appB, so each row carries its own node's application rather than the first
        // id requested.
        Assert.Equal(appB, page1.Content.First().ApplicationId);
    }

    [Fact]
    public async Task File_lookup_is_cached_until_the_file_is_saved_again()
    {
        await using var host = await TestHost.StartAsync();
        var appId = Guid.NewGuid();
        Assert.IsType<ProductTraceabilitySqlFileRepository>(host.Get<IFileRepository>());
        var file = await host.Get<IFileRepository>().SaveAsync(appId, new FileEntity { FileName = "a.pdf" });
        await host.Get<IFileRepository>().SaveAsync(appId, new FileEntity { FileName = "b.pdf" });
        Assert.Null(await host.Get<IFileRepository>().FindAsync(appId, Guid.NewGuid()));
        Assert.Equal("a.pdf", (await host.Get<IFileRepository>().FindAsync(appId, file.Id))!.FileName);

        // Changes the row directly through the DbContext, bypassing the repository, so a fresh
        // database read would now return "changed.pdf".
        await host.Get<FileMngDataContext>().FileEntities.Where(x => x.Id == file.Id).ExecuteUpdateAsync(s => s.SetProperty(x => x.FileName, "changed.pdf"));
        // It is still "a.pdf" because the lookup is served from the cached entry.
        Assert.Equal("a.pdf", (await host.Get<IFileRepository>().FindAsync(appId, file.Id))!.FileName);

        file.FileName = "saved.pdf";
        // Saving through the repository replaces the cached entry, so the next lookup returns the
        // new name.
        await host.Get<IFileRepository>().SaveAsync(appId, file);
        Assert.Equal("saved.pdf", (await host.Get<IFileRepository>().FindAsync(appId, file.Id))!.FileName);
    }

    /// <summary>
    /// Case 1 sends a's id with code b; the id match wins and row a is updated. Case 2 sends an
    /// unknown id with code b; the save falls back to the code and updates b. Case 3 sends an
    /// unknown id with a new code, so a third row is inserted under an id derived from code and
    /// application, not the id sent.
    /// </summary>
    [Theory]
    [InlineData("a", "b", "a")]
    [InlineData(null, "b", "b")]
    [InlineData(null, "c", null)]
    public async Task Meta_class_save_matches_by_id_then_by_code(string? sendIdOf, string code, string? expectedIdOf)
    {
        await using var host = await TestHost.StartAsync();
        var appId = Guid.NewGuid();
        Assert.IsType<CustomSqlMetaClassRepository>(host.Get<IMetaClassRepository>());
        // Maps each code to its saved id so the cases can pick which id to send.
        var stored = (await host.Get<IMetaClassService>().SaveAsync(appId, new[] { "a", "b" }.Select(c => new MetaClass { ApplicationId = appId, Code = c, FriendlyName = c }))).ToDictionary(x => x.Code!, x => x.Id);

        Assert.Equal(2, (await host.Get<IMetaClassService>().GetAllAsync(appId, new MetaClassQueryModel())).TotalRecords);
        await host.Get<IMetaClassService>().SaveAsync(appId, new[]
        {
            new MetaClass { Id = sendIdOf == null ? Guid.NewGuid() : stored[sendIdOf], ApplicationId = appId, Code = code, FriendlyName = "updated" }
        });

        var rows = await host.Get<MetadataSqlServerDbContext>().MetaClasses.Where(x => x.ApplicationId == appId).ToListAsync();
        // For an insert, the expected id is GenerateGuidFromString of the code followed by the
        // application id, for example "c" + appId.
        var expectedId = expectedIdOf == null ? GuidUtils.GenerateGuidFromString(code + appId) : stored[expectedIdOf];
        Assert.Equal((code, "updated"), rows.Where(x => x.Id == expectedId).Select(x => (x.Code, x.FriendlyName)).Single());
        // Updates keep two rows; only the insert adds a third.
        Assert.Equal(expectedIdOf == null ? 3 : 2, rows.Count);
        var page = await host.Get<IMetaClassService>().GetAllAsync(appId, new MetaClassQueryModel());
        // The listing must show the updated FriendlyName as well, not an earlier copy.
        Assert.Contains(page.Content, x => x.Id == expectedId && x.FriendlyName == "updated");
    }

    [Fact]
    public async Task Meta_class_without_an_application_id_gets_an_id_of_its_own_in_each_application()
    {
        await using var host = await TestHost.StartAsync();
        foreach (var appId in new[] { Guid.NewGuid(), Guid.NewGuid() })
        {
            // The same code "farm" is saved with ApplicationId left unset in two applications. The
            // id comes from the code plus the appId argument, so the two ids differ.
            var saved = await host.Get<IMetaClassService>().SaveAsync(appId, new[] { new MetaClass { Code = "farm", FriendlyName = "Farm" } });
            Assert.Equal(GuidUtils.GenerateGuidFromString("farm" + appId), Assert.Single(saved).Id);
        }
    }

    /// <summary>
    /// Minimal payload type the ledger store keeps as Info.
    /// </summary>
    private class Work
    {
        public string? Name { get; set; }
    }

    /// <summary>
    /// Builds a ledger record with a fixed Type so the test can check that it comes back unchanged.
    /// </summary>
    private static TransactionsArgsModel<Work> Record(Guid id, string name) => new() { Id = id, Type = 7, Info = new Work { Name = name } };

    [Fact]
    public async Task Database_store_keeps_ledger_records_in_the_traceability_database()
    {
        // A file name unique to each run, so no two runs share a database.
        var dbFile = Path.Combine(Path.GetTempPath(), $"traceability-store-{Guid.NewGuid():N}.db");
        try
        {
            await using var host = await TestHost.StartAsync(s =>
            {
                // All three registrations are removed so that only the SQLite setup below applies.
                // EF Core keeps every IDbContextOptionsConfiguration registered for a context, so
                // leaving the old one would also apply the original provider setup.
                s.RemoveAll<ProductTraceabilityDbContext>();
                s.RemoveAll<DbContextOptions<ProductTraceabilityDbContext>>();
                s.RemoveAll<IDbContextOptionsConfiguration<ProductTraceabilityDbContext>>();
                s.AddDbContext<ProductTraceabilityDbContext>(o => o.UseSqlite($"Data Source={dbFile}"));
            });
            // The SQLite file starts empty, so the schema is created from the model.
            host.Get<ProductTraceabilityDbContext>().Database.EnsureCreated();
            Assert.IsType<BlockchainClientApiService>(host.Get<IBlockchainService>());
            Assert.IsType<BlockchainRepository>(host.Get<IBlockchainRepository>());
            Guid appId = Guid.NewGuid(), actorId = Guid.NewGuid();
            var ids = Enumerable.Range(0, 3).Select(_ => Guid.NewGuid()).ToList();

            // Saves three records, edits the second and deletes the third. Editing a record under
            // a different application id throws DbUpdateException.
            await host.Get<BlockchainDbService>().SaveDataAsync(appId, ids.Select((id, i) => Record(id, "work " + i)), actorId);
            await host.Get<BlockchainDbService>().EditAsync(appId, new[] { Record(ids[1], "edited") }, actorId);
            await host.Get<BlockchainDbService>().DeleteAsync(appId, new[] { ids[2] });
            await Assert.ThrowsAsync<DbUpdateException>(() => host.Get<BlockchainDbService>().EditAsync(Guid.NewGuid(), new[] { Record(ids[0], "other app") }, actorId));

            var store = host.Get<BlockchainDbService>();
            var found = (await store.GetDataAsync<Work>(appId, ids[1])).Result.Data!;
            Assert.Equal((ids[1], 7, "edited"), (found.Id, found.Type, found.Info!.Name));
            // The failed edit from another application left record 0 unchanged.
            Assert.Equal("work 0", (await store.GetDataAsync<Work>(appId, ids[0])).Result.Data!.Info!.Name);
            // A deleted id, or one asked for under another application, still returns Data, with
            // Info null, rather than null Data.
            Assert.Null((await store.GetDataAsync<Work>(appId, ids[2])).Result.Data!.Info);
            Assert.Null((await store.GetDataAsync<Work>(Guid.NewGuid(), ids[0])).Result.Data!.Info);
            var page = await host.Get<IBlockchainRepository>().GetAllAsync(appId, new BlockchainQueryModel { PageSize = 1 });
            // Two records remain after the delete, and PageSize 1 returns just one of them.
            Assert.Equal((2, 1), (page.TotalRecords, page.Content.Count()));
            Assert.Equal(actorId, page.Content.Single().CreatedByUserId);
            // An empty id list throws rather than returning an empty result.
            await Assert.ThrowsAsync<Exception>(() => store.GetListDataAsync<Work>(appId, new List<string>()));
        }
        finally
        {
            // The host was disposed at the end of the try block, before this deletes the database
            // file.
            File.Delete(dbFile);
        }
    }
}
