/*
 * Select-list provider for one account's menu items, giving id/text options. The ParentId picker
 * in the menu-item form refers to it by this alias.
 */
using Sysato.Module.WeixinMP.Domain;
using Sysato.Module.WeixinMP.Enumerations;
using Sysato.SelectOptions;
using Moonlit;
using Moonlit.DependencyInjection;
using Moonlit.Domain;
using System.Collections.Generic;
using System.Linq;

namespace Sysato.Module.WeixinMP.WebConsole.DataOptions
{
    [TypeAlias("WxmpMenuItemDataOption")]
    public class WxmpMenuItemDataOption : IDataOptionProvider, ITransientDependency
    {
        private readonly IWeixinMPSearchDb _searchDb;
        public WxmpMenuItemDataOption(IWeixinMPSearchDb searchDb)
        {
            _searchDb = searchDb;
        }
        public List<DataOptionDto> GetData(string args)
        {
            List<WxmpMenuItem> list = _searchDb.GetQuery<WxmpMenuItem>().ToList();
            // args must parse as a long account id; empty or non-numeric args give an empty list.
            // All items are loaded first, then filtered in memory.
            if (long.TryParse(args, out long wxmpAccountId))
            {
                list = list.Where(x => x.WxmpAccountId == wxmpAccountId).ToList();
            }
            else
            {
                list = new List<WxmpMenuItem>();
            }
            return list
                .Select(x => new DataOptionDto(x.Id, x.Text))
                .ToList();
        }
    }
}
