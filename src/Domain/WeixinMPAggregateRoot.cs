using Moonlit.Domain;

namespace Sysato.Module.WeixinMP.Domain
{
    /// <summary>
    /// Base of the module's entities, each stored in a table of its own with a generated id.
    /// </summary>
    public abstract class WeixinMPAggregateRoot : IEntity
    {
        public long Id { get; set; }
    }
}
