using Sysato.AspNetCore.WebConsole;
using Sysato.AspNetCore.WebConsole.Authorization;
using Sysato.AspNetCore.WebConsole.DynamicMenu;
using Sysato.Module.WeixinMP.WebConsole.SysatoImpl;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;

namespace Sysato.Module.WeixinMP.WebConsole.Extensions
{
    public static class ServiceDependencyExtensions
    {
        /// <summary>
        /// Registers the search database, repository, client factory, permissions and navigation
        /// for this module against the given DbContext type, and returns the original builder so
        /// calls can chain.
        /// </summary>
        public static ISysatoWebConsoleBuilder AddWeixinMPWebConsoleModule<TDbContext>(this ISysatoWebConsoleBuilder builder,
            Action<ISysatoWebConsoleWeixinMPBuilder>? build = null)
            where TDbContext : DbContext
        {
            var weixinMPBuilder = new SysatoWebConsoleWeixinMpBuilder(builder);
            // The optional callback runs before the defaults, so anything it registers comes
            // first.
            if (build != null)
            {
                build(weixinMPBuilder);
            }

            var services = weixinMPBuilder.Services;

            // TryAdd keeps a search db, repository or client factory that the callback or host
            // already registered; the other two use Add because several providers from different
            // modules coexist.
            services.TryAddScoped(typeof(IWeixinMPSearchDb), typeof(WeixinMpSearchDb<TDbContext>));
            services.TryAddScoped(typeof(IWeixinMPRepository), typeof(WeixinMPRepository<TDbContext>));
            services.TryAddScoped<IWeixinMPClientFactory, WeixinMPClientFactory>();

            services.AddScoped<IPermissionProvider, WeixinMPPermissionProvider>();
            services.AddScoped<IDynamicMenuBuilder, WeixinMPDynamicMenuBuilder>();
            return builder;
        }
    }
}
