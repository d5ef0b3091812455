// Stand-in for the Moonlit core, dependency-injection, domain and data libraries, which no
// registry serves: only the members this module calls.
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace Moonlit
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TypeAliasAttribute : Attribute
    {
        public TypeAliasAttribute(string alias)
        {
            Alias = alias;
        }

        public string Alias { get; }
    }

    /// <summary>
    /// A rule the user's input breaks; the message is meant for the user.
    /// </summary>
    public class MoonlitValidationException : Exception
    {
        public MoonlitValidationException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An enum-like class whose values are its public static fields.
    /// </summary>
    public abstract class Enumeration
    {
        protected Enumeration(int value, string displayName)
        {
            Value = value;
            DisplayName = displayName;
        }

        public int Value { get; }
        public string DisplayName { get; }

        public static T FromValue<T>(int value) where T : Enumeration
        {
            return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(x => x.GetValue(null)).OfType<T>()
                .FirstOrDefault(x => x.Value == value)
                ?? throw new MoonlitValidationException($"{value} is not a valid {typeof(T).Name}");
        }
    }
}

namespace Moonlit.DependencyInjection
{
    /// <summary>
    /// Marks a class that the host registers as transient for its other interfaces.
    /// </summary>
    public interface ITransientDependency
    {
    }
}

namespace Moonlit.Domain
{
    public interface IEntity
    {
        long Id { get; }
    }
}

namespace Moonlit.Data
{
    public interface IUnitOfWork
    {
        Task CommitAsync();
    }

    public class EfUnitOfWork<TDbContext> : IUnitOfWork
        where TDbContext : DbContext
    {
        private readonly TDbContext _db;

        public EfUnitOfWork(TDbContext db)
        {
            _db = db;
        }

        public Task CommitAsync()
        {
            return _db.SaveChangesAsync();
        }
    }

    public static class QueryableExtensions
    {
        public static T ById<T>(this IQueryable<T> query, long id)
            where T : class, Domain.IEntity
        {
            return query.FirstOrDefault(x => x.Id == id)
                ?? throw new MoonlitValidationException($"{typeof(T).Name} {id} does not exist");
        }
    }
}
