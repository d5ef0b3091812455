/*
 * Module name used as the prefix of the controllers' permission group keys.
 */
namespace Sysato.Module.WeixinMP.WebConsole
{
    public class WeixinMPConstants
    {
        public const string ModuleName = "weixinmp";
    }
}
