/*
 * This gives the WeChat client for a stored account, found by its id.
 */
using Moonlit.WeixinMP;

namespace Sysato.Module.WeixinMP
{
    public interface IWeixinMPClientFactory
    {
        WeixinMPClient GetByAccountId(long wxmpAccountId);
    }
}
