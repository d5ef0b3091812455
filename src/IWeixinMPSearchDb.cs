/*
 * This gives read-only queries over the module's entities, which the GraphQL list fields use.
 */
using Sysato.Module.WeixinMP.Domain;
using System.Linq;

namespace Sysato.Module.WeixinMP.WebConsole
{
    public interface IWeixinMPSearchDb
    {
        IQueryable<T> GetQuery<T>() where T : WeixinMPAggregateRoot;
    }
}
