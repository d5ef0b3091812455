// The example host: does the console host's part for the WeixinMP web-console module, and no
// more. The real console host is not rebuilt.
using System.Reflection;
using GraphQL;
using GraphQL.Types;
using Microsoft.EntityFrameworkCore;
using Moonlit;
using Moonlit.AspNetCore.GraphQL;
using Moonlit.Data;
using Moonlit.DependencyInjection;
using Sysato.AspNetCore.WebConsole;
using Sysato.AspNetCore.WebConsole.Authorization;
using Sysato.AspNetCore.WebConsole.DynamicMenu;
using Sysato.Module.WeixinMP.Domain;
using Sysato.Module.WeixinMP.WebConsole;
using Sysato.Module.WeixinMP.WebConsole.Extensions;
using Sysato.Module.WeixinMP.WebConsole.GraphQL;
using Sysato.Module.WeixinMP.WebConsole.SysatoImpl;
using Sysato.SelectOptions;

var builder = WebApplication.CreateBuilder(args);
var services = builder.Services;
// The module's assembly serves three purposes below: it is the source of controllers, of classes
// scanned for transient registration, and of GraphQL graph types.
var module = typeof(WxmpWebConsoleModule).Assembly;

// Without a "Default" connection string the host uses example.db in the working directory. The
// tests set that string to a temp file for each test.
services.AddDbContext<ExampleDbContext>(options =>
    options.UseSqlite(builder.Configuration.GetConnectionString("Default") ?? "Data Source=example.db"));
// EfUnitOfWork takes the request's scoped ExampleDbContext, so its commit saves whatever else in
// that request changed the same context.
services.AddScoped<IUnitOfWork, EfUnitOfWork<ExampleDbContext>>();
services.AddControllers().AddApplicationPart(module);
// Each concrete class marked with ITransientDependency is registered once for every other
// interface it implements, including inherited ones. Several classes for one interface are all
// kept, and an IEnumerable of that interface resolves to all of them.
foreach (var type in module.GetTypes().Where(x => x.IsClass && !x.IsAbstract && typeof(ITransientDependency).IsAssignableFrom(x)))
{
    foreach (var contract in type.GetInterfaces().Where(x => x != typeof(ITransientDependency)))
    {
        services.AddTransient(contract, type);
    }
}
// This comes after the scan, so if it registers an interface the scan also found, a request for a
// single service gets this later registration.
new SysatoWebConsoleBuilder(services).AddWeixinMPWebConsoleModule<ExampleDbContext>();
// The module's graph types that derive from AutoObjectGraphType take this builder in their
// constructors.
services.AddSingleton<ObjectGraphTypeBuilder>();
services.AddGraphQL(graphQL => graphQL.AddSchema<ExampleSchema>().AddGraphTypes(module).AddSystemTextJson());

var app = builder.Build();
// The DbContext is scoped, so it is taken from a scope of its own. EnsureCreated builds the tables
// only when the database does not exist yet, and it does not change an existing one.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<ExampleDbContext>().Database.EnsureCreated();
}

// This middleware turns a validation failure from anything later in the pipeline into a 400 whose
// body is the bare message. The tests compare that text exactly. Other exceptions pass through.
app.Use(async (context, next) =>
{
    try
    {
        await next();
    }
    catch (MoonlitValidationException e)
    {
        context.Response.StatusCode = StatusCodes.Status400BadRequest;
        await context.Response.WriteAsync(e.Message);
    }
});
app.MapControllers();
// This finds the provider whose TypeAlias equals the route value, for example
// dataoption/WxmpMenuItemDataOption?args=1. A missing args is passed as an empty string, and an
// unknown alias makes First throw.
app.MapGet("api/webconsole/dataoption/{alias}", (string alias, string? args, IEnumerable<IDataOptionProvider> providers) =>
    providers.First(x => x.GetType().GetCustomAttribute<TypeAliasAttribute>()?.Alias == alias).GetData(args ?? string.Empty));
// Every provider's groups are flattened into one list.
app.MapGet("api/webconsole/permissions", (IEnumerable<IPermissionProvider> providers) =>
    providers.SelectMany(x => x.GetPermissionGroups()));
// Each builder adds its menus to one shared context, in registration order, and the combined list
// is returned.
app.MapGet("api/webconsole/menus", (IEnumerable<IDynamicMenuBuilder> menuBuilders) =>
{
    var context = new BuildDynamicMenuDataContext();
    foreach (var menuBuilder in menuBuilders)
    {
        menuBuilder.BuildDynamicMenu(context);
    }
    return context.Menus;
});
app.UseGraphQL("/graphql");
app.Run();

public partial class Program
{
}

public class ExampleDbContext : DbContext
{
    public ExampleDbContext(DbContextOptions<ExampleDbContext> options) : base(options)
    {
    }

    public DbSet<WxmpAccount> WxmpAccounts => Set<WxmpAccount>();
    public DbSet<WxmpMenuItem> WxmpMenuItems => Set<WxmpMenuItem>();
    public DbSet<WxmpSubscriptionEvent> WxmpSubscriptionEvents => Set<WxmpSubscriptionEvent>();
}

public class ExampleSchema : Schema
{
    public ExampleSchema(IServiceProvider services) : base(services)
    {
        var query = new ObjectGraphType { Name = "Query" };
        // On each query this resolves the search db from the request's services and returns every
        // row of T, with no filter or paging.
        void AddList<TGraphType, T>(string name) where TGraphType : IGraphType where T : WeixinMPAggregateRoot
        {
            query.Field<ListGraphType<TGraphType>>(name)
                .Resolve(context => context.RequestServices!.GetRequiredService<IWeixinMPSearchDb>().GetQuery<T>().ToList());
        }
        AddList<WxmpAccountGraphType, WxmpAccount>("wxmpAccounts");
        AddList<WxmpMenuItemGraphType, WxmpMenuItem>("wxmpMenuItems");
        AddList<WxmpSubscriptionEventGraphType, WxmpSubscriptionEvent>("wxmpSubscriptionEvents");
        Query = query;
    }
}
