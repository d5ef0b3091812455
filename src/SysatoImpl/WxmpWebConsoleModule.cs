using Sysato.AspNetCore.WebConsole;

namespace Sysato.Module.WeixinMP.WebConsole.SysatoImpl
{
      //  WebConsole下的Module，包括GraphQL
    public class WxmpWebConsoleModule : ISysatoModule, IGraphQLModule
    {
    }
}
