/*
 * Builder contract exposing the service collection that module registrations extend.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Sysato.Module.WeixinMP.WebConsole
{
    public interface ISysatoWebConsoleWeixinMPBuilder
    {
        IServiceCollection Services { get; }
    }
}
