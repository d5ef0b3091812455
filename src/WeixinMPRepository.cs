/*
 * This is a generic repository over whichever DbContext the host chooses. Query, Add and Delete
 * all go through Set<T>, so each entity type must be in that context's model. Add and Delete only
 * mark changes in the change tracker until the context is saved.
 */
using Sysato.Module.WeixinMP.Domain;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace Sysato.Module.WeixinMP
{
    /// <summary>
    /// Tracks the module's entities in whichever DbContext the host registers.
    /// </summary>
    public class WeixinMPRepository<TDbContext> : IWeixinMPRepository
        where TDbContext : DbContext
    {
        private readonly TDbContext _db;

        public WeixinMPRepository(TDbContext db)
        {
            _db = db;
        }

        public IQueryable<T> Query<T>() where T : WeixinMPAggregateRoot
        {
            // The returned set is queried lazily, so nothing reaches the database until the caller
            // enumerates it.
            return _db.Set<T>();
        }

        public void Add<T>(T entity) where T : WeixinMPAggregateRoot
        {
            _db.Set<T>().Add(entity);
        }

        public void Delete<T>(T entity) where T : WeixinMPAggregateRoot
        {
            _db.Set<T>().Remove(entity);
        }
    }
}
