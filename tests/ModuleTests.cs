/*
 * These integration tests boot the example host in memory, drive the module's console controllers
 * with JSON posts, and read results back. The results come through the data-option, permission and
 * menu endpoints, the GraphQL list fields, and the menu files that the WeChat client writes. Each
 * test gets a new SQLite file, so ids start at 1 and a test can name rows by the order it created
 * them. A last test builds a service collection by hand to check which search db registration
 * survives.
 */
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Sysato.AspNetCore.Authorization;
using Sysato.AspNetCore.WebConsole;
using Sysato.Module.WeixinMP.WebConsole;
using Sysato.Module.WeixinMP.WebConsole.Extensions;
using Sysato.Module.WeixinMP.WebConsole.SysatoImpl;
using Xunit;

/// <summary>
/// Calls the example host over HTTP as the console does, each test on a database of its own.
/// </summary>
public class ModuleTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own file name from a fresh
    /// Guid.
    /// </summary>
    private readonly string _dbFile = Path.Combine(Path.GetTempPath(), $"wxmp-{Guid.NewGuid():N}.db");
    private readonly WebApplicationFactory<Program> _factory;
    private readonly HttpClient _client;

    public ModuleTests()
    {
        // This setting replaces the host's fallback example.db with this test's file.
        _factory = new WebApplicationFactory<Program>()
            .WithWebHostBuilder(builder => builder.UseSetting("ConnectionStrings:Default", $"Data Source={_dbFile}"));
        _client = _factory.CreateClient();
    }

    public void Dispose()
    {
        // The host is disposed before the file is deleted, so the database is no longer in use
        // when it goes.
        _factory.Dispose();
        File.Delete(_dbFile);
    }

    private async Task<string> Post(string path, object? body = null, HttpStatusCode status = HttpStatusCode.OK)
    {
        // A call without a body sends an empty JSON object.
        var response = await _client.PostAsJsonAsync("api/webconsole/" + path, body ?? new { });
        var text = await response.Content.ReadAsStringAsync();
        // The response text is the assertion message, so an unexpected 400 shows its validation
        // message in the test output.
        Assert.True(status == response.StatusCode, text);
        return text;
    }

    private async Task<JsonNode> Get(string path)
    {
        return JsonNode.Parse(await _client.GetStringAsync("api/webconsole/" + path))!;
    }

    private async Task<string> Options(string alias)
    {
        // The option texts are joined with commas, so "A2,B" means two options in that order and
        // "" means none.
        return string.Join(",", (await Get("dataoption/" + alias)).AsArray().Select(x => x!["text"]));
    }

    private async Task<string> Query(string query)
    {
        var response = await _client.PostAsJsonAsync("graphql", new { query });
        // Only the data member is kept, as compact JSON, so assertions depend on field order. A
        // response without data fails here with a NullReferenceException.
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!["data"]!.ToJsonString();
    }

    [Fact]
    public async Task Accounts_AreCreatedEditedDisabledAndEnabled()
    {
        // Accounts 1 (A, enabled) and 2 (B, disabled) are made, and 1 is renamed A2. The full
        // option list shows both, the enabled list only A2, and after swapping their states only
        // B.
        await Post("WxmpAccount/Create", new { name = "A", appId = "wxa", isEnabled = true });
        await Post("WxmpAccount/Create", new { name = "B", appId = "wxb", isEnabled = false });
        await Post("WxmpAccount/Edit/1", new { name = "A2", appId = "wxa", isEnabled = true });
        Assert.Equal("A2,B", await Options("WxmpAccountDataOption"));
        Assert.Equal("A2", await Options("WxmpAccountEnabledDataOption"));
        await Post("WxmpAccount/Disable/1");
        await Post("WxmpAccount/Enable/2");
        Assert.Equal("B", await Options("WxmpAccountEnabledDataOption"));
    }

    [Fact]
    public async Task MenuItems_AreCreatedEditedDisabledAndDeleted_AChildInItsParentsAccount()
    {
        // The route number on Create is the account id. Child is posted under account 2 but has
        // parent 1, and the lists expect it in account 1 with Top2, while account 2 has none. Item
        // 3 is made and then deleted, and a non-numeric args gives an empty list.
        await Post("WxmpMenuItem/Create/1", new { text = "Top", type = 1, isEnabled = true });
        await Post("WxmpMenuItem/Create/2", new { text = "Child", type = 1, parentId = 1, isEnabled = true });
        await Post("WxmpMenuItem/Create/1", new { text = "Gone", type = 1 });
        await Post("WxmpMenuItem/Edit/1", new { text = "Top2", type = 2, isEnabled = true });
        await Post("WxmpMenuItem/Disable/2");
        await Post("WxmpMenuItem/Delete/3");
        Assert.Equal("Top2,Child", await Options("WxmpMenuItemDataOption?args=1"));
        Assert.Equal("", await Options("WxmpMenuItemDataOption?args=2"));
        Assert.Equal("", await Options("WxmpMenuItemDataOption?args=x"));
        // GraphQL shows item 1 changed to type 2 by the edit, and item 2 disabled.
        Assert.Equal("""{"wxmpMenuItems":[{"type":2,"isEnabled":true},{"type":1,"isEnabled":false}]}""",
            await Query("{ wxmpMenuItems { type isEnabled } }"));
    }

    [Fact]
    public async Task MenuItems_RefuseNoTypeOwnParentAndUnknownParent()
    {
        // A create with no type is refused with a 400.
        Assert.Contains("请选择菜单类型", await Post("WxmpMenuItem/Create/1", new { text = "A" }, HttpStatusCode.BadRequest));
        await Post("WxmpMenuItem/Create/1", new { text = "A", type = 1 });
        // An item is refused as its own parent, and a parent id that doesn't exist, 9, is refused.
        // Both messages are compared whole.
        Assert.Equal("不能成为自己的上级菜单", await Post("WxmpMenuItem/Edit/1", new { text = "A", type = 1, parentId = 1 }, HttpStatusCode.BadRequest));
        Assert.Equal("父节点不存在", await Post("WxmpMenuItem/Create/1", new { text = "B", type = 1, parentId = 9 }, HttpStatusCode.BadRequest));
    }

    [Fact]
    public async Task RefreshMenu_HandsTheEnabledItemsToWeixinAsATwoLevelMenu()
    {
        // The menu file lies under the working directory and Dispose does not remove it, so a
        // unique AppId keeps this test from reading a file left by an earlier run.
        var appId = $"wx{Guid.NewGuid():N}";
        await Post("WxmpAccount/Create", new { name = "A", appId, isEnabled = true });
        // The trace is as follows. The enabled top-level items are Click (sort 3) and Parent (sort
        // 1). Off is not enabled and is left out. Under Parent, View (sort 1) comes before Mini
        // (sort 2). So the expected menu has Parent then Click, and View then Mini. Each keeps
        // only its type's fields, and Parent shows just name and sub_button.
        await Post("WxmpMenuItem/Create/1", new { text = "Click", type = 1, key = "k", url = "u", sortIndex = 3, isEnabled = true });
        await Post("WxmpMenuItem/Create/1", new { text = "Parent", type = 1, key = "pk", sortIndex = 1, isEnabled = true });
        await Post("WxmpMenuItem/Create/1", new { text = "Mini", type = 3, key = "k", url = "u", appId = "mini", path = "p", parentId = 2, sortIndex = 2, isEnabled = true });
        await Post("WxmpMenuItem/Create/1", new { text = "View", type = 2, key = "k", url = "v", parentId = 2, sortIndex = 1, isEnabled = true });
        await Post("WxmpMenuItem/Create/1", new { text = "Off", type = 1, key = "off", sortIndex = 2 });
        await Post("WxmpMenuItem/RefreshMenu/1");
        // The relative path resolves against the current directory, where the client writes its
        // files.
        var menu = JsonNode.Parse(File.ReadAllText(Path.Combine("weixinmp-menus", appId + ".json")));
        var expected = JsonNode.Parse("""
            {"button":[{"name":"Parent","sub_button":[{"type":"view","name":"View","url":"v"},
            {"type":"miniprogram","name":"Mini","url":"u","appid":"mini","pagepath":"p"}]},{"type":"click","name":"Click","key":"k"}]}
            """);
        Assert.True(JsonNode.DeepEquals(expected, menu), menu!.ToJsonString());
    }

    [Fact]
    public async Task SubscriptionEvents_AreCreatedEditedDisabledAndEnabled()
    {
        // Event 1 is edited onto account 2 and then disabled, and event 2 is disabled and enabled
        // again. GraphQL returns both in id order with those final values.
        await Post("WxmpSubscriptionEvent/Create", new { accountId = 1, parameter = "p", type = 3, replyContent = "r", isEnabled = true });
        await Post("WxmpSubscriptionEvent/Create", new { accountId = 1, parameter = "q", type = 1, replyContent = "s", isEnabled = true });
        await Post("WxmpSubscriptionEvent/Edit/1", new { accountId = 2, parameter = "p2", type = 2, replyContent = "r2", isEnabled = true });
        await Post("WxmpSubscriptionEvent/Disable/1");
        await Post("WxmpSubscriptionEvent/Disable/2");
        await Post("WxmpSubscriptionEvent/Enable/2");
        Assert.Equal("""{"wxmpSubscriptionEvents":[{"accountId":2,"parameter":"p2","type":2,"replyContent":"r2","isEnabled":false},"""
            + """{"accountId":1,"parameter":"q","type":1,"replyContent":"s","isEnabled":true}]}""",
            await Query("{ wxmpSubscriptionEvents { accountId parameter type replyContent isEnabled } }"));
    }

    [Fact]
    public async Task GraphQL_ListsWhatWasStored()
    {
        await Post("WxmpAccount/Create", new { name = "A", appId = "wxa", isEnabled = true });
        await Post("WxmpMenuItem/Create/1", new { text = "M", type = 2 });
        await Post("WxmpSubscriptionEvent/Create", new { accountId = 1, parameter = "p", type = 1, replyContent = "r" });
        // A top-level item created with no parent shows parentId 0.
        Assert.Equal("""{"wxmpAccounts":[{"id":1,"name":"A","appId":"wxa","isEnabled":true}],"wxmpMenuItems":[{"text":"M","type":2,"parentId":0}]"""
            + ""","wxmpSubscriptionEvents":[{"parameter":"p","type":1,"replyContent":"r"}]}""",
            await Query("{ wxmpAccounts { id name appId isEnabled } wxmpMenuItems { text type parentId } wxmpSubscriptionEvents { parameter type replyContent } }"));
    }

    [Fact]
    public async Task Console_PermissionsCoverEveryControllerAndTheMenuListsThePages()
    {
        // Every permission becomes a "groupKey:name" string.
        var permissions = (await Get("permissions")).AsArray()
            .SelectMany(group => group!["permissions"]!.AsArray().Select(x => $"{group["key"]}:{x!["name"]}")).ToList();
        // The module must have exactly three controllers. Each controller's SysatoAuthorize policy
        // is the group key, and each action's SysatoActionAuthorize name must be listed under it.
        var controllers = typeof(WxmpWebConsoleModule).Assembly.GetTypes().Where(x => x.IsSubclassOf(typeof(ControllerBase))).ToList();
        Assert.Equal(3, controllers.Count);
        foreach (var controller in controllers)
        {
            var key = controller.GetCustomAttribute<SysatoAuthorizeAttribute>()!.Policy;
            foreach (var action in controller.GetMethods().Select(x => x.GetCustomAttribute<SysatoActionAuthorizeAttribute>()).OfType<SysatoActionAuthorizeAttribute>())
            {
                Assert.Contains($"{key}:{action.Name}", permissions);
            }
        }
        // The pages are the children of the first console menu, in this order.
        var pages = (await Get("menus"))[0]!["menuChildren"]!.AsArray().Select(x => (string?)x!["path"]);
        Assert.Equal(new[] { "/weixinmp/account", "/weixinmp/subscriptionevent", "/weixinmp/menuitem" }, pages);
    }
}

public class RegistrationTests
{
    [Fact]
    public void AddWeixinMPWebConsoleModule_KeepsTheSearchDbTheCallbackRegisters()
    {
        var services = new ServiceCollection();
        // The services are never built, so the DbContext type argument is not resolved. Single
        // requires that the module adds no second search db next to the one the callback
        // registers.
        new SysatoWebConsoleBuilder(services).AddWeixinMPWebConsoleModule<DbContext>(
            builder => builder.Services.AddScoped<IWeixinMPSearchDb, WeixinMpSearchDb<ExampleDbContext>>());
        Assert.Equal(typeof(WeixinMpSearchDb<ExampleDbContext>), services.Single(x => x.ServiceType == typeof(IWeixinMPSearchDb)).ImplementationType);
    }
}
