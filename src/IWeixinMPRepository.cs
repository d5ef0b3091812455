using Sysato.Module.WeixinMP.Domain;
using System.Linq;

namespace Sysato.Module.WeixinMP
{
    /// <summary>
    /// Reads and changes the module's entities; changes are saved by the unit of work's commit.
    /// </summary>
    public interface IWeixinMPRepository
    {
        IQueryable<T> Query<T>() where T : WeixinMPAggregateRoot;
        void Add<T>(T entity) where T : WeixinMPAggregateRoot;
        void Delete<T>(T entity) where T : WeixinMPAggregateRoot;
    }
}
