/*
 * The factory finds the account by id through the repository and builds a WeChat client from its
 * AppId. An account with no AppId is passed on as an empty string.
 */
using Sysato.Module.WeixinMP.Domain;
using Moonlit.Data;
using Moonlit.WeixinMP;

namespace Sysato.Module.WeixinMP
{
    /// <summary>
    /// Makes the WeChat client for a stored account's AppId.
    /// </summary>
    public class WeixinMPClientFactory : IWeixinMPClientFactory
    {
        private readonly IWeixinMPRepository _repo;

        public WeixinMPClientFactory(IWeixinMPRepository repo)
        {
            _repo = repo;
        }

        public WeixinMPClient GetByAccountId(long wxmpAccountId)
        {
            var account = _repo.Query<WxmpAccount>().ById(wxmpAccountId);
            return new WeixinMPClient(account.AppId ?? string.Empty);
        }
    }
}
