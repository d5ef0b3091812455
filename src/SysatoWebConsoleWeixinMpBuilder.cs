/*
 * Wraps the console builder given to AddWeixinMPWebConsoleModule and exposes its service
 * collection. Registrations made in the module callback therefore land in the host container.
 */
using Sysato.AspNetCore.WebConsole;
using Microsoft.Extensions.DependencyInjection;

namespace Sysato.Module.WeixinMP.WebConsole
{
    class SysatoWebConsoleWeixinMpBuilder : ISysatoWebConsoleWeixinMPBuilder
    {
        readonly ISysatoWebConsoleBuilder _sysatoWebConsoleBuilder;

        public SysatoWebConsoleWeixinMpBuilder(ISysatoWebConsoleBuilder sysatoWebConsoleBuilder)
        {
            _sysatoWebConsoleBuilder = sysatoWebConsoleBuilder;
        }

        public IServiceCollection Services => _sysatoWebConsoleBuilder.Services;
    }
}
