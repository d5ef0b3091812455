/*
 * Read-side query source over an EF Core DbContext. GetQuery limits T to the module's aggregate
 * roots and returns the context's DbSet through CreateQuery, which a subclass may override to
 * shape every query.
 */
using Sysato.Module.WeixinMP.Domain;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace Sysato.Module.WeixinMP.WebConsole
{
    public class WeixinMpSearchDb<TDbContext> : IWeixinMPSearchDb
        where TDbContext : DbContext
    {
        private readonly TDbContext _db;

        public WeixinMpSearchDb(TDbContext db)
        {
            _db = db;
        }

        public IQueryable<T> GetQuery<T>()
          where T : WeixinMPAggregateRoot
        {
            return CreateQuery<T>();
        }

        protected virtual IQueryable<T> CreateQuery<T>()
            where T : class
            => _db.Set<T>();
    }
}
