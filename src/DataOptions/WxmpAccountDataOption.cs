/*
 * Two select-list providers over the same search db. Each turns WxmpAccount rows into id/name
 * options under its TypeAlias, and neither uses args.
 */
using Sysato.Module.WeixinMP.Domain;
using Sysato.SelectOptions;
using Moonlit;
using Moonlit.DependencyInjection;
using System.Collections.Generic;
using System.Linq;

namespace Sysato.Module.WeixinMP.WebConsole.DataOptions
{
    [TypeAlias("WxmpAccountDataOption")]
    public class WxmpAccountDataOption : IDataOptionProvider, ITransientDependency
    {
        private readonly IWeixinMPSearchDb _searchDb;
        public WxmpAccountDataOption(IWeixinMPSearchDb searchDb)
        {
            _searchDb = searchDb;
        }
        public List<DataOptionDto> GetData(string args)
        {
            // Lists every account, whether enabled or not.
            return _searchDb.GetQuery<WxmpAccount>().ToList()
                .Select(x => new DataOptionDto(x.Id, x.Name))
                .ToList();
        }
    }

    [TypeAlias("WxmpAccountEnabledDataOption")]
    public class WxmpAccountEnabledDataOption : IDataOptionProvider, ITransientDependency
    {
        private readonly IWeixinMPSearchDb _searchDb;

        public WxmpAccountEnabledDataOption(IWeixinMPSearchDb searchDb)
        {
            _searchDb = searchDb;
        }

        public List<DataOptionDto> GetData(string args)
        {
            // The IsEnabled filter runs in the query before ToList, so disabled accounts are never
            // loaded.
            return _searchDb.GetQuery<WxmpAccount>().Where(x => x.IsEnabled).ToList()
                .Select(x => new DataOptionDto(x.Id, x.Name))
                .ToList();
        }
    }
}
